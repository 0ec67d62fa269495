/*
 * Holds the bindable state of a main window: window and image text, a version, three
 * device-information strings, connection settings for a local IP, a target IP and port, a serial
 * port and a baud rate, and the lists those settings are chosen from. Each scalar property stores
 * its value in a private field and then calls RaisePropertyChanged from ObeservableObject with the
 * property's own name. A binding therefore sees every assignment, including one that repeats the
 * current value.
 */
using System.Collections.ObjectModel;

namespace TorraDor
{
    class ViewModel : ObeservableObject
    {
        /// <summary>
        /// The string passed to RaisePropertyChanged must equal the property name exactly, because
        /// bindings match on that text; renaming a property without its string leaves the view
        /// showing stale values.
        /// </summary>
        public string WindowName { get => windowName; set { windowName = value; RaisePropertyChanged("WindowName"); } }
        private string windowName;

        public string LogoPath { get => logoPath; set { logoPath = value; RaisePropertyChanged("LogoPath"); } }
        private string logoPath;

        public string DeviceImagePath { get => deviceImagePath; set { deviceImagePath = value; RaisePropertyChanged("DeviceImagePath"); } }
        private string deviceImagePath;

        public string SetttingImagePath { get => setttingImagePath; set { setttingImagePath = value; RaisePropertyChanged("SetttingImagePath"); } }
        private string setttingImagePath;

        public string SoftIcoPath { get => softIcoPath; set { softIcoPath = value; RaisePropertyChanged("SoftIcoPath"); } }
        private string softIcoPath;

        public string Version { get => version; set { version = value; RaisePropertyChanged("Version"); } }
        private string version;

        public string DeviceInfo1 { get => deviceInfo1; set { deviceInfo1 = value; RaisePropertyChanged("DeviceInfo1"); } }
        private string deviceInfo1;

        public string DeviceInfo2 { get => deviceInfo2; set { deviceInfo2 = value; RaisePropertyChanged("DeviceInfo2"); } }
        private string deviceInfo2;

        public string DeviceInfo3 { get => deviceInfo3; set { deviceInfo3 = value; RaisePropertyChanged("DeviceInfo3"); } }
        private string deviceInfo3;

        /// <summary>
        /// The raised name is the property name LoaclIpAddress, not the field name localIpAddress,
        /// and the property name is the one bindings follow.
        /// </summary>
        public string LoaclIpAddress { get => localIpAddress; set { localIpAddress = value; RaisePropertyChanged("LoaclIpAddress"); } }
        private string localIpAddress;

        public string TargetIpAddress { get => tagetIpAddress; set { tagetIpAddress = value; RaisePropertyChanged("TargetIpAddress"); } }
        private string tagetIpAddress;

        public string TargetIpPort { get => tagetIpPort; set { tagetIpPort = value; RaisePropertyChanged("TargetIpPort"); } }
        private string tagetIpPort;

        public string SerielPort { get => serielPort; set { serielPort = value; RaisePropertyChanged("SerielPort"); } }
        private string serielPort;

        public string Baudrate { get => baudrate; set { baudrate = value; RaisePropertyChanged("Baudrate"); } }
        private string baudrate;

        /// <summary>
        /// These lists notify on Add, Remove and Clear, but their setters raise nothing, so a view
        /// bound to one keeps the old instance if the property is reassigned; fill the existing
        /// collection instead.
        /// </summary>
        public ObservableCollection<string> LoaclIpAddresses { get; set; } = new ObservableCollection<string>() { };
        public ObservableCollection<string> SerielPorts { get; set; } = new ObservableCollection<string>() { };
        public ObservableCollection<string> Baudrates { get; set; } = new ObservableCollection<string>() { };
        

        public string FileImagePath { get => fileImagePath; set { fileImagePath = value; RaisePropertyChanged("FileImagePath"); } }
        private string fileImagePath;

        public string WindowImagePath { get => windowImagePath; set { windowImagePath = value; RaisePropertyChanged("WindowImagePath"); } }
        private string windowImagePath;

        /// <summary>
        /// Starts false, the default of its field, until code assigns it.
        /// </summary>
        public bool ContinueBtnEnable { get => continueBtnEnable; set { continueBtnEnable = value; RaisePropertyChanged("ContinueBtnEnable"); } }
        private bool continueBtnEnable;
    }
}
