/*
 * Holds the bindable state of a download screen: display strings such as version, software name
 * and image paths, the chosen serial port and baud rate along with lists to pick them from, and
 * progress values. Each scalar property stores its value in a private field and then calls
 * RaisePropertyChanged from ObeservableObject with its own name, so a bound view can refresh. The
 * two collections are created once when the object is built. Adding or removing their items
 * changes them in place, while replacing a whole collection through its setter sends no
 * notification.
 */
using System.Collections.ObjectModel;

namespace TorraDor.subInterface
{
    class DownLoadHexViewModel : ObeservableObject
    {
        /// <summary>
        /// Backing fields start as null until a setter runs, so a bound view shows nothing for any
        /// property that has not yet been set.
        /// </summary>
        private string version;
        private string sofwareName;
        private string softWareIconPath;
        private string openFileImagePath;
        private string downloadImagePath;
        private string serielPort;
        private string baudrate;
        private string progressBarvalue;
        private string progressBarMaxvalue;
        private string dn;
        private string cVersion;
        public string Version
        {
            get { return version; }
            set
            {
                version = value;
                // The string passed here must match the property name exactly, spelling included,
                // or a binding on Version gets no update. The same holds for every setter below,
                // such as "SofwareName" and "SerielPort".
                RaisePropertyChanged("Version");
            }
        }
        public string SofwareName
        {
            get { return sofwareName; }
            set
            {
                sofwareName = value;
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
        public string DownloadImagePath
        {
            get { return downloadImagePath; }
            set
            {
                downloadImagePath = value;
                RaisePropertyChanged("DownloadImagePath");
            }
        }
        public string SerielPort
        {
            get { return serielPort; }
            set
            {
                serielPort = value;
                RaisePropertyChanged("SerielPort");
            }
        }
        public string Baudrate
        {
            get { return baudrate; }
            set
            {
                baudrate = value;
                RaisePropertyChanged("Baudrate");
            }
        }
        public ObservableCollection<string> SerielPorts { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> Baudrates { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Progress values are kept as strings, not numbers, so a caller sets them as text, for
        /// example "256" rather than 256.
        /// </summary>
        public string ProgressBarvalue
        {
            get
            {
                return progressBarvalue;
            }
            set
            {
                progressBarvalue = value;
                RaisePropertyChanged("ProgressBarvalue");
            }
        }
        public string ProgressBarMaxvalue
        {
            get
            {
                return progressBarMaxvalue;
            }
            set
            {
                progressBarMaxvalue = value;
                RaisePropertyChanged("ProgressBarMaxvalue");
            }
        }
        /// <summary>
        /// Dn and CVersion store the string as given, with no check, and notify under their own
        /// names like the others.
        /// </summary>
        public string Dn
        {
            get
            {
                return dn;
            }
            set
            {
                dn = value;
                RaisePropertyChanged("Dn");
            }
        }
        public string CVersion
        {
            get
            {
                return cVersion;
            }
            set
            {
                cVersion = value;
                RaisePropertyChanged("CVersion");
            }
        }
    }
}
