/*
 * Holds the bindable state of CommandWindow: header text and icons, the serial and network
 * settings with the lists they are picked from, the PN and SN read back from a device, the text of
 * the connect button, and the send and receive text boxes. Each scalar property notifies through
 * RaisePropertyChanged with its own name. The three lists are ObservableCollections that
 * CommandWindow refills on the UI thread.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace TorraDor.subInterface
{
    class CWViewModel : ObeservableObject
    {
        public string Version { get => version; set { version = value; RaisePropertyChanged("Version"); } }
        private string version;

        public string SofwareName { get => sofwareName; set { sofwareName = value; RaisePropertyChanged("SofwareName"); } }
        private string sofwareName;

        public string SoftwareIconPath { get => softWareIconPath; set { softWareIconPath = value; RaisePropertyChanged("SoftwareIconPath"); } }
        private string softWareIconPath;

        public string OpenFileImagePath { get => openFileImagePath; set { openFileImagePath = value; RaisePropertyChanged("OpenFileImagePath"); } }
        private string openFileImagePath;

        public string SerielPort { get => serielPort; set { serielPort = value; RaisePropertyChanged("SerielPort"); } }
        private string serielPort;

        public string Baudrate { get => baudrate; set { baudrate = value; RaisePropertyChanged("Baudrate"); } }
        private string baudrate;

        public string LoaclIpAddress { get => localIpAddress; set { localIpAddress = value; RaisePropertyChanged("LoaclIpAddress"); } }
        private string localIpAddress;

        public string TargetIpPort { get => tagetIpPort; set { tagetIpPort = value; RaisePropertyChanged("TargetIpPort"); } }
        private string tagetIpPort;

        public string TargetIpAddress { get => tagetIpAddress; set { tagetIpAddress = value; RaisePropertyChanged("TargetIpAddress"); } }
        private string tagetIpAddress;

        public string PN { get => pn; set { pn = value; RaisePropertyChanged("PN"); } }
        private string pn;

        public string SN { get => sn; set { sn = value; RaisePropertyChanged("SN"); } }
        private string sn;

        /// <summary>
        /// CommandWindow also reads this text as the connection state: "Close" means connected,
        /// while "Open" (serial) and "Connect" (network) mean not connected, so the exact strings
        /// matter.
        /// </summary>
        public string ConbtnText { get => conbtnText; set { conbtnText = value; RaisePropertyChanged("ConbtnText"); } }
        private string conbtnText;

        public string SendBoxMessage { get => sendBoxMessage; set { sendBoxMessage = value; RaisePropertyChanged("SendBoxMessage"); } }
        private string sendBoxMessage;

        /// <summary>
        /// Worker threads in CommandWindow append to this under lock(vm); each append replaces the
        /// whole string and raises one notification.
        /// </summary>
        public string ReceiveBoxMessage { get => receiveBoxMessage; set { receiveBoxMessage = value; RaisePropertyChanged("ReceiveBoxMessage"); } }
        private string receiveBoxMessage;

        /// <summary>
        /// CommandWindow sets this to Hidden when serial is chosen and to Visible when the network
        /// is chosen.
        /// </summary>
        public Visibility Visibility { get => visibility; set { visibility = value; RaisePropertyChanged("Visibility"); } }
        private Visibility visibility;


        public ObservableCollection<string> SerielPorts { get; set; } = new ObservableCollection<string>() { };
        public ObservableCollection<string> Baudrates { get; set; } = new ObservableCollection<string>() { };
        public ObservableCollection<string> LoaclIpAddresses { get; set; } = new ObservableCollection<string>() { };
    }
}
