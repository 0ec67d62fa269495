/*
 * Holds the header of the DownloadFiles window: a version, a software name and two icon paths,
 * each raising RaisePropertyChanged with its own name when set.
 */
namespace TorraDor.subInterface
{
    class DownLoadFileViewModel : ObeservableObject
    {
        public string Version { get => version; set { version = value; RaisePropertyChanged("Version"); } }
        private string version;

        public string SofwareName { get => sofwareName; set { sofwareName = value; RaisePropertyChanged("SofwareName"); } }
        private string sofwareName;

        /// <summary>
        /// The backing field is softWareIconPath, but the raised name matches the property,
        /// SoftwareIconPath.
        /// </summary>
        public string SoftwareIconPath { get => softWareIconPath; set { softWareIconPath = value; RaisePropertyChanged("SoftwareIconPath"); } }
        private string softWareIconPath;

        public string OpenFileImagePath { get => openFileImagePath; set { openFileImagePath = value; RaisePropertyChanged("OpenFileImagePath"); } }
        private string openFileImagePath;

    }
}
