/*
 * Carries the state of the AL_GW dialog: header text and icon paths filled from SystemPrameters, a
 * title, a unit and an enable label, and Value, the number the user types as text. Every property
 * notifies through RaisePropertyChanged with its own name.
 */
namespace TorraDor.subInterface
{
    class AL_GViewModel : ObeservableObject
    {
        public string Version { get => version; set { version = value; RaisePropertyChanged("Version"); } }
        private string version;

        public string SofwareName { get => sofwareName; set { sofwareName = value; RaisePropertyChanged("SofwareName"); } }
        private string sofwareName;

        public string SoftwareIconPath { get => softWareIconPath; set { softWareIconPath = value; RaisePropertyChanged("SoftwareIconPath"); } }
        private string softWareIconPath;

        public string OpenFileImagePath { get => openFileImagePath; set { openFileImagePath = value; RaisePropertyChanged("OpenFileImagePath"); } }
        private string openFileImagePath;

        public string Message { get => message; set { message = value; RaisePropertyChanged("Message"); } }
        private string message;

        public string Color { get => color; set { color = value; RaisePropertyChanged("Color"); } }
        private string color;

        /// <summary>
        /// The setter needs this.value because the backing field shares its name with the setter's
        /// implicit value parameter; without this, the assignment would write the parameter to
        /// itself and the field would stay null.
        /// </summary>
        public string Value { get => value; set { this.value = value; RaisePropertyChanged("Value"); } }
        private string value;
        public string UnitContent { get => unitContent; set { unitContent = value; RaisePropertyChanged("UnitContent"); } }
        private string unitContent;
        public string TitleContent { get => titleContent; set { titleContent = value; RaisePropertyChanged("TitleContent"); } }
        private string titleContent;
        public string EnableContent { get => enableContent; set { enableContent = value; RaisePropertyChanged("EnableContent"); } }
        private string enableContent;

    }


}
