/*
 * Holds the strings shown in the serial setup window: software version, name, icon and image
 * paths, the selected port and baud rate, and the PN and SN fields read back from the device. Each
 * string setter stores the value and then raises a change notification, so bound controls refresh.
 * The two collections list the ports and baud rates offered for selection and are filled from
 * outside.
 */
using System.Collections.ObjectModel;

namespace TorraDor.subInterface
{
    class SViewModel : ObeservableObject
    {
        private string version;
        private string sofwareName;
        private string softWareIconPath;
        private string openFileImagePath;
        private string serielPort;
        private string baudrate;
        private string pn;
        private string sn;

        /// <summary>
        /// The name passed to RaisePropertyChanged must match the property name exactly, or
        /// bindings to that property will not see the update; the same holds for every setter
        /// below.
        /// </summary>
        public string Version
        {
            get { return version;}
            set { version = value;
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
        public  string PN
        {
            get { return pn; }
            set
            {
                pn = value;
                RaisePropertyChanged("PN");
            }
        }

        public string SN
        {
            get { return sn; }
            set
            {
                sn = value;
                RaisePropertyChanged("SN");
            }
        }
        /// <summary>
        /// Callers only clear and add items and never replace these collections; the auto setter
        /// raises no notification, so a bound list would not notice a replaced collection.
        /// </summary>
        public ObservableCollection<string> SerielPorts { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> Baudrates { get; set; } = new ObservableCollection<string>();
    }




}
