/*
 * Drives a small serial setup window. Construction binds an SViewModel, copies version and path
 * values into it, starts a port scan and fills the baud-rate list. The scan runs on a background
 * thread and updates the bound collections through the dispatcher. Connect queries the device
 * identity with the chosen port and rate, and a reply with at least two fields enables the set
 * button. The set button then asks the device to switch to 9600 or 115200 baud and judges the
 * reply by its prefix.
 */
using TorraDor.acquireData;
using System;
using System.Linq;
using System.Threading;
using System.Windows;


namespace TorraDor.subInterface
{
    /// <summary>
    /// SWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SWindow : Window
    {
        SViewModel vm;
        public SWindow()
        {
            InitializeComponent();
			// The view model must be created and set as DataContext before any property below is
			// assigned, so the bindings pick up these first values.
			vm = new SViewModel();
            DataContext = vm;
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            // The configured path gets a leading "." so it is read relative to the current folder.
            vm.SoftwareIconPath = "." + SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "." + SystemPrameters.OpenFileImagePath;
            // Starts the port scan asynchronously, so the port list may still be empty when the
            // constructor returns.
            refreshCOMs();
            foreach (var rate in SignalProcesser.Baudrates)
            {
                vm.Baudrates.Add(rate);
            }
            
            // Sets the baud rate shown by default; Convert.ToInt32 later parses this string, so it
            // must stay numeric.
            vm.Baudrate ="115200";
        }
        
        /// <summary>
        /// Scans for ports off the UI thread and then replaces the bound port list on the UI
        /// thread; the first port found becomes the selection.
        /// </summary>
        private void refreshCOMs()
        {
            Thread serielPortsThread = new Thread(new ThreadStart(() =>
            {
                string[] coms = SignalProcesser.refreshComs(true);
                // When the scan finds nothing, the previous port list and selection are left
                // unchanged.
                if (coms == null || coms.Count() == 0)
                {
                    return;
                }
                else
                {
                    // The ObservableCollection is bound to a WPF control, so it has to be changed
                    // on the dispatcher thread, not on the scanning thread.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        vm.SerielPorts.Clear();
                        foreach (var com in coms)
                        {
                            vm.SerielPorts.Add(com);
                        }
                       
                        vm.SerielPort = coms[0];
                    }));
                }
            }));
            // As a background thread it does not keep the process alive if the window closes
            // during a scan.
            serielPortsThread.IsBackground = true;
            serielPortsThread.Start();
        }

        /// <summary>
        /// Sends "*IDN?;" at the chosen port and rate. Trailing NULs are stripped from the reply
        /// and it is split on commas: for example "AB12,0042\0\0" gives PN "AB12" and SN "0042".
        /// Any exception is shown through ErrorDeal.Error.
        /// </summary>
        private void connect_btn_clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.SerielPort == "" || vm.SerielPort == null)
                {
                    ErrorDeal.Error = "Please Select COM Port!";
                    return;
                }
                string staus = SignalProcesser.sendOrderUSB(vm.SerielPort, Convert.ToInt32(vm.Baudrate), "*IDN?;");
                // A reply under two characters cannot hold two fields, so the method returns
                // silently.
                if (staus.Length < 2)
                    return;
                string[] msg = staus.TrimEnd('\0').Split(',');
                if (msg.Length >= 2)
                {
                    vm.PN = msg[0];
                    vm.SN = msg[1];
                    set_btn.IsEnabled = true;
                }

            }
            catch (Exception ex)
            {
                ErrorDeal.Error = ex.Message;
            }
        }

        /// <summary>
        /// Rescans every time the port drop-down opens, so devices plugged in after startup appear.
        /// </summary>
        private void com_DropDownOpened(object sender, EventArgs e)
        {
            refreshCOMs();
        }

        /// <summary>
        /// Sends "SetBaudrate 0;" for the 9600 option or "SetBaudrate 1;" for 115200, at the baud
        /// rate currently selected. If neither radio button is checked, nothing is sent.
        /// </summary>
        private void set_btn_clicked(object sender, RoutedEventArgs e)
        {
            string str = "";
            if (_9600RadioButton.IsChecked.Value)
            {
                string order = "SetBaudrate 0;";

                str = SignalProcesser.sendOrderUSB(vm.SerielPort, Convert.ToInt32(vm.Baudrate), order).TrimEnd('\0');
            }
            else if (_115200RadioButton.IsChecked.Value)
            {
                string order = "SetBaudrate 1;";

                str = SignalProcesser.sendOrderUSB(vm.SerielPort, Convert.ToInt32(vm.Baudrate), order).TrimEnd('\0');
            }
            else
            {
                return;
            }

            bool result = false;
            if (str == "E2")
            {
                ErrorDeal.Error = " This Not Exist The Function!";
            }
            else
            {
                // Success needs at least six characters whose first five are "Baud:" (any case) or
                // "Succe". For example "Baud:9600" passes, but a five-character "Baud:" fails the
                // length check.
                if (str.Length >= 6)
                {
                    string Msgstr = str.Substring(0, 5);
                    result = string.Compare(Msgstr, "Baud:", true) == 0|| Msgstr.Equals("Succe", StringComparison.OrdinalIgnoreCase);
                }

                if (result)
                {
                    ErrorDeal.Success = "Set Bauderate Successful!";
                }
                else
                {
                    ErrorDeal.Error = "Set Bauderate Failed!";
                }
            }
        }

    }
}
