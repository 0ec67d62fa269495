/*
 * Holds display and selection state for an inspection screen: text labels, image paths, serial
 * port and baud rate choices, progress values and the enabled or visible state of some controls.
 * It has no methods of its own. Each scalar property is a backing field plus a setter that stores
 * the value and calls RaisePropertyChanged with the property's name, so whatever assigns these
 * properties drives the notifications. Nothing here checks values, so a selected port or baud rate
 * may be any string, including one absent from the lists.
 */
using TorraDor.acquireData;
using FTD2XX_NET;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

namespace TorraDor.subInterface
{
    class InspectionViewModel : ObeservableObject
    {
        /// <summary>
        /// The three collections are meant to be filled and cleared in place; their auto-property
        /// setters raise no notification, so replacing a collection instance is not announced the
        /// way the other properties are.
        /// </summary>
        public ObservableCollection<string> SerielPorts { set; get; } = new ObservableCollection<string>() { };
        /// <summary>
        /// A second, independent port list; adding to or clearing one leaves the other unchanged.
        /// </summary>
        public ObservableCollection<string> SerielPorts2 { set; get; } = new ObservableCollection<string>() { };
        public ObservableCollection<string> Baudrates { set; get; } = new ObservableCollection<string>() { };
        private string version;
        public string Version
        {
            get => version;
            set
            {
                version = value;
                // Each setter passes a literal name that must match its property; renaming a
                // property without updating the literal breaks the link between them.
                RaisePropertyChanged("Version");
            }
        }
        private string helpImagePath;
        public string HelpImagePath
        {
            get => helpImagePath;
            set
            {
                helpImagePath = value;
                RaisePropertyChanged("HelpImagePath");
            }
        }
        private string titleText;
        public string TitleText
        {
            get => titleText;
            set
            {
                titleText = value;
                RaisePropertyChanged("TitleText");
            }
        }
        private string infoText;
        public string InfoText
        {
            get => infoText;
            set
            {
                infoText = value;
                RaisePropertyChanged("InfoText");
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

        /// <summary>
        /// TargetSerielPort and LogSerielPort, like the two baud rate properties below, hold
        /// selections as plain strings, so any parsing to numbers is left to the code that reads
        /// them.
        /// </summary>
        private string targetSerielPort;
        public string TargetSerielPort
        {
            get => targetSerielPort;
            set
            {
                targetSerielPort = value;
                RaisePropertyChanged("TargetSerielPort");
            }
        }

        private string logSerielPort;
        public string LogSerielPort
        {
            get => logSerielPort;
            set
            {
                logSerielPort = value;
                RaisePropertyChanged("LogSerielPort");
            }
        }
        private string targetBaudrate;
        public string TargetBaudrate
        {
            get => targetBaudrate;
            set
            {
                targetBaudrate = value;
                RaisePropertyChanged("TargetBaudrate");
            }
        }
        private string logBaudrate;
        public string LogBaudrate
        {
            get => logBaudrate;
            set
            {
                logBaudrate = value;
                RaisePropertyChanged("LogBaudrate");
            }
        }
        /// <summary>
        /// Progress values are strings rather than numbers; a reader must convert them, and a
        /// non-numeric string is stored without complaint.
        /// </summary>
        private string progressBarvalue;
        public string ProgressBarvalue
        {
            get => progressBarvalue;
            set
            {
                progressBarvalue = value;
                RaisePropertyChanged("ProgressBarvalue");
            }
        }
        private string progressBarMaxvalue;
        public string ProgressBarMaxvalue
        {
            get => progressBarMaxvalue;
            set
            {
                progressBarMaxvalue = value;
                RaisePropertyChanged("ProgressBarMaxvalue");
            }
        }

        private bool startBtnEnable;
        public bool StartBtnEnable
        {
            get => startBtnEnable;
            set
            {
                startBtnEnable = value;
                RaisePropertyChanged("StartBtnEnable");
            }
        }
        /// <summary>
        /// Nullable, so this holds three states (true, false or null), and whatever reads it must
        /// handle null.
        /// </summary>
        private bool? usbAEnable;
        public bool? UsbAEnable
        {
            get => usbAEnable;
            set
            {
                usbAEnable = value;
                RaisePropertyChanged("UsbAEnable");
            }
        }
        /// <summary>
        /// Starts as the default Visibility value, Visible, until a caller assigns it.
        /// </summary>
        private Visibility usbAVisibility;
        public Visibility UsbAVisibility
        {
            get => usbAVisibility;
            set
            {
                usbAVisibility = value;
                RaisePropertyChanged("UsbAVisibility");
            }
        }

    }
}
