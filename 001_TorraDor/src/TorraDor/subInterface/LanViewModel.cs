/*
 * Holds the state of the LAN device window: the devices found by a search, the local IP addresses
 * to send from, the chosen local address, the selected device and display paths. Each scalar
 * property stores its value and calls RaisePropertyChanged with its name. LanWindow clears and
 * refills the two collections in place.
 */
using System;
using System.Collections.ObjectModel;

namespace TorraDor.subInterface
{
    class LanViewModel : ObeservableObject
    {
        public ObservableCollection<Device> Devices { set; get; } = new ObservableCollection<Device>() { };
        public ObservableCollection<string> LoaclIpAddresses { set; get; } = new ObservableCollection<string>() { };
        private string version;
        public string Version
        {
            get => version;
            set
            {
                version = value;
                RaisePropertyChanged("Version");
            }
        }
        private string sofwareName;
        public string SofwareName
        {
            get => sofwareName;
            set
            {
                sofwareName = value;
                RaisePropertyChanged("SofwareName");
            }
        }
        private string softWareIconPath;
        public string SoftwareIconPath
        {
            get => softWareIconPath;
            set
            {
                softWareIconPath = value;
                RaisePropertyChanged("SoftwareIconPath");
            }
        }
        private string openFileImagePath;
        public string OpenFileImagePath
        {
            get => openFileImagePath;
            set
            {
                openFileImagePath = value;
                RaisePropertyChanged("OpenFileImagePath");
            }
        }
        public string RefreshImgaePath
        {
            get => openFileImagePath;
            set
            {
                openFileImagePath = value;
                RaisePropertyChanged("RefreshImgaePath");
            }
        }
        /// <summary>
        /// The device whose fields set_btn_clicked validates and sends; it is null until a row is
        /// chosen, and LanWindow enables the Set button only while a row is selected.
        /// </summary>
        private Device device;
        public Device Device
        {
            get => device;
            set
            {
                device = value;
                RaisePropertyChanged("Device");
            }
        }

        /// <summary>
        /// LanWindow sends every UDP command from this address; refreshLocalIP sets it to the first
        /// address found and leaves it unchanged when none are found.
        /// </summary>
        private string localIpAddress;
        public string LoaclIpAddress
        {
            get => localIpAddress;
            set
            {
                localIpAddress = value;
                RaisePropertyChanged("LoaclIpAddress");
            }
        }
    }
}
