/*
 * Holds the bindable text and image paths of a warning dialog. Each property keeps its value in a
 * private field and calls RaisePropertyChanged from ObeservableObject with its own name, so a
 * bound view refreshes when WarningWindow or any other caller sets it.
 */
namespace TorraDor.subInterface
{
    internal class WarningViewModel:ObeservableObject
    {
        private string version;
        private string sofwareName;
        private string softWareIconPath;
        private string openFileImagePath;
        private string message;
        private string color;
        private string warningImagePath;

        public string Version
        {
            get { return version; }
            set
            {
                version = value;
                RaisePropertyChanged("Version");
            }
        }

        public string SofwareName
        {
            get { return sofwareName; }
            set
            {
                sofwareName = value;
                // The name string must equal the property name exactly, keeping the "Sofware"
                // spelling, or a binding on it will not see the change.
                RaisePropertyChanged("SofwareName");
            }
        }

        public string SoftwareIconPath
        {
            get { return softWareIconPath; }
            set
            {
                softWareIconPath = value;
                RaisePropertyChanged("SoftwareIconPath");
            }
        }

        public string OpenFileImagePath
        {
            get { return openFileImagePath; }
            set
            {
                openFileImagePath = value;
                RaisePropertyChanged("OpenFileImagePath");
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                RaisePropertyChanged("Message");
            }
        }
        /// <summary>
        /// Color is stored as given, with no check on its content. Like the other fields, it stays
        /// null until it is set.
        /// </summary>
        public string Color
        {
            get { return color; }
            set
            {
                color = value;
                RaisePropertyChanged("Color");
            }
        }
        public string WarningImagePath
        {
            get { return warningImagePath; }
            set
            {
                warningImagePath = value;
                RaisePropertyChanged("WarningImagePath");
            }
        }
    }
}
