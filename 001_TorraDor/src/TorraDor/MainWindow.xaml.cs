/*
 * Main connection window for an EMC device: the user picks a USB serial port or a LAN address,
 * probes the device, and on success opens the WorkSpace window while this one hides. The
 * constructor fills the ViewModel with defaults and wires the ErrorDeal events to an MWindow
 * instance. The radio buttons switch the static SignalProcesser.Usb flag, and every later query
 * uses that flag to choose the serial or TCP path. The connect button runs a background work item
 * that reads the device-information reply, checks its fields, and then calls queryAlarm,
 * searchFunction and getOutputRange in that order. Results are stored in the static
 * SystemPrameters, EMCWorkParameters and SignalProcesser members that other windows read, and UI
 * changes from the worker go through Dispatcher.Invoke.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using TorraDor.acquireData;
using TorraDor.subInterface;

namespace TorraDor
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Status window whose handlers receive the ErrorDeal error and success events; created
        /// once and kept for the life of this window.
        /// </summary>
        MWindow mw;
        ViewModel vm;
        /// <summary>
        /// Checked after getOutputRange returns to decide whether to open WorkSpace; getOutputRange
        /// sets it to true on entry.
        /// </summary>
        bool rangeVaild = false;
        public MainWindow()
        {
            // Timestamp is only written to the console as a startup trace, in month/day/year
            // 24-hour form.
            string nowTime = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            Console.WriteLine("EMC Control Panel started at " + nowTime);
            InitializeComponent();
            this.Title = SystemPrameters.SoftName;
            this.vm = new ViewModel();
            this.DataContext = vm;
            this.vm.LogoPath = SystemPrameters.LogoPath;
            this.vm.DeviceImagePath = SystemPrameters.DeviceImagePath;
            this.vm.SetttingImagePath = SystemPrameters.SettingImagePath;
            this.vm.SoftIcoPath = SystemPrameters.SoftIconPath;
            this.vm.Version = SystemPrameters.Version;
            this.vm.DeviceInfo1 = "No Device Connected!";
            this.vm.TargetIpPort = "5100";
            this.vm.TargetIpAddress = "192.168.1.225";
            this.vm.ContinueBtnEnable = true;
            this.vm.Baudrate = "115200";
            this.vm.FileImagePath = SystemPrameters.FileImagePath;
            this.vm.WindowImagePath = SystemPrameters.WindowImagePath;
            // Index 1 is the USB tab and index 0 the LAN tab, matching what the two radio-button
            // handlers select.
            this.communicationTypeTabControl.SelectedIndex = 1;
            this.lanSettingBtn.Visibility = Visibility.Collapsed;

            // Seeds the shared window geometry; only Left and Top are kept current afterwards,
            // through MainWindow_LocationChanged.
            SystemPrameters.CurrentWindowWidth = this.Width;
            SystemPrameters.CurrentWindowHeight = this.Height;
            SystemPrameters.CurrentWindowLeft = this.Left;
            SystemPrameters.CurrentWindowTop = this.Top;
            this.LocationChanged += MainWindow_LocationChanged;

            foreach (var item in SystemPrameters.Baudrates)
            {
                vm.Baudrates.Add(item);
            }
            mw = new MWindow();
            // Aligns the MWindow's right and bottom edges with this window's, e.g. Left 100, Width
            // 800, mw.Width 300 gives mw.Left 600.
            mw.Left = this.Left + (this.Width - mw.Width);
            mw.Top = this.Top + (this.Height - mw.Height);
            ErrorDeal.errorChanged += new ErrorDeal.ErrorEventHandler(mw.ErrorHandEvent);
            ErrorDeal.errorChangedShow += new ErrorDeal.ErrorEventHandler(mw.ErrorHandEvent2);
            ErrorDeal.successChanged += new ErrorDeal.SuccessEventHandler(mw.SuccessHandEvent);

           
            // Fills the port list before the USB radio button is checked, so the USB path starts
            // with the first found port already selected.
            refreshCOMs();
            // Setting IsChecked raises usbRadioButton_Checked, which sets SignalProcesser.Usb to
            // true and shows the USB settings button.
            this.usbRadioButton.IsChecked = true;
        }

        /// <summary>
        /// Subscribed to WorkSpace.BackEvent; resets the status text and shows this window again
        /// after it was hidden for the workspace.
        /// </summary>
        void backEvent()
        {
            setConnectStatus(false, "No Device Connected!", "", "");
            this.Show();
        }

        /// <summary>
        /// Rebuilds the local-address list from SignalProcesser and selects the first entry; with
        /// no addresses the previous selection is left as it was.
        /// </summary>
        void refreshLocalIP()
        {
            vm.LoaclIpAddresses.Clear();
            foreach (var item in SignalProcesser.refreshLocalIPs())
            {
                vm.LoaclIpAddresses.Add(item);
            }
            if (vm.LoaclIpAddresses.Count > 0) vm.LoaclIpAddress = vm.LoaclIpAddresses[0];
        }
        /// <summary>
        /// Rebuilds the serial port list each time the combo box opens; an empty result sets
        /// SerielPort to "", which connect_btn_clicked rejects with "Select Port First!".
        /// </summary>
        void refreshCOMs()
        {
            vm.SerielPorts.Clear();
            string[] sps = SignalProcesser.refreshComs(true);
            Console.WriteLine(sps.Length.ToString() + " COM ports found!");
            if (sps == null || sps.Count() == 0)
            {
                vm.SerielPort = "";
            }
            else
            {
                foreach (var item in sps)
                {
                    Console.WriteLine(item);
                    vm.SerielPorts.Add(item);
                }
                vm.SerielPort = sps[0];   
                vm.ContinueBtnEnable = true;
            }
        }

        /// <summary>
        /// The dialog windows below are centred over this window: Left + (Width - child Width) / 2,
        /// e.g. Left 100, Width 800, child 400 gives 300.
        /// </summary>
        private void fileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            DownloadFiles downloadFiles = new DownloadFiles();
            downloadFiles.Owner = this;
            downloadFiles.Left = this.Left + (this.Width - downloadFiles.Width) / 2;
            downloadFiles.Top = this.Top + (this.Height - downloadFiles.Height) / 2;
            downloadFiles.ShowDialog();
        }
        private void download_menu_clicked(object sender, RoutedEventArgs e)
        {
            UpgradeHexWindow uhw = new UpgradeHexWindow();
            uhw.Owner = this;
            uhw.Left = this.Left + (this.Width - uhw.Width) / 2;
            uhw.Top = this.Top + (this.Height - uhw.Height) / 2;
            uhw.ShowDialog();
        }
        /// <summary>
        /// Runs the same path as the continue button, passing null sender and arguments.
        /// </summary>
        private void quit_btn_clicked(object sender, RoutedEventArgs e)
        {
            continue_btn_clicked(null, null);
        }

        /// <summary>
        /// Opens WorkSpace without probing a device, after a 500 ms pause on the UI thread; this
        /// window stays hidden until BackEvent calls backEvent.
        /// </summary>
        private void continue_btn_clicked(object sender, RoutedEventArgs e)
        {
            Thread.Sleep(500);
            WorkSpace work = new WorkSpace();
            work.Left = this.Left;
            work.Top = this.Top;
            work.BackEvent += backEvent;
            this.Hide();
            work.ShowDialog();
        }


        private void communicationTypeTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Probes the selected link on a pool thread; every failure path ends in setConnectStatus,
        /// which re-enables the connect button disabled here.
        /// </summary>
        private void connect_btn_clicked(object sender, RoutedEventArgs e)
        {
           
           // Called on the UI thread, so this disables the button at once, before the background
           // work is queued.
           this.Dispatcher.Invoke(()=> {

               this.connect_btn.IsEnabled = false;

           });
            ThreadPool.QueueUserWorkItem(_ =>
            {
                vm.DeviceInfo1 = "Searching Device...";
                this.Dispatcher.Invoke(() => {

                    this.connect_btn.IsEnabled = false;

                });

                string recStr = "";
                if (SignalProcesser.Usb)
                {
                    if (vm.SerielPort == "" || vm.SerielPort == null)
                    {
                        ErrorDeal.Error = "Select Port First!";
                        setConnectStatus(false, "No Device Find! ", "", "");
                        vm.DeviceInfo1 = "No Device Find!";
                        return;
                    }
                    // Up to three tries: a case-insensitive "Failure" reply or a reply longer than
                    // 10 characters stops the loop, anything shorter is retried.
                    for (int i = 0; i < 3; i++)
                    {
                        recStr = SignalProcesser.sendOrderUSB(vm.SerielPort, Convert.ToInt32(vm.Baudrate), "Get52Device46Information;").TrimEnd('\0');
                        if (string.Compare(recStr, "Failure", true) == 0)
                        {
                            break;
                        }
                        else if (recStr.Length > 10)
                        {
                            break;
                        }
                    }
                    // The port, baud rate and connected flag are stored whatever the reply was;
                    // the field checks below call setConnectStatus(false) if the reply is
                    // unusable.
                    SignalProcesser.CurrentBaudrate = vm.Baudrate;
                    SignalProcesser.CurrentSerielPortName = vm.SerielPort;
                    SignalProcesser.ConnectStatus = true;
                }
                else
                {
                    try
                    {
                        // Any exception from the TCP exchange, such as an unreachable address or a
                        // non-numeric port, is reported as a wrong IP or port.
                        recStr = SignalProcesser.sendOrderTCP(vm.LoaclIpAddress, vm.TargetIpAddress, Convert.ToInt32(vm.TargetIpPort), "Get52Device46Information;");
                        SignalProcesser.ConnectStatus = true;
                        SignalProcesser.CurrentLocalIP = vm.LoaclIpAddress;
                        SignalProcesser.CurrentProductIP = vm.TargetIpAddress;
                        SignalProcesser.CurrentProductPort = vm.TargetIpPort;
                    }
                    catch (Exception)
                    {
                        ErrorDeal.Error = "The IP address or port is not correct!";
                        setConnectStatus(false, "No Device Find! ", "", "");
                        return;
                    }
                }
                // Keeps only the text before the first ';' when it is not at position 0, e.g.
                // "REMC,a,b;" becomes "REMC,a,b" before splitting on commas.
                int idx = recStr.IndexOf(';');
                if (idx > 0)
                {
                    recStr = recStr.Substring(0, idx);
                }
                SystemPrameters.CurrentDeviceInfos = recStr.Split(',');
                foreach (var item in SystemPrameters.CurrentDeviceInfos)
                {
                    Console.Write(item + " ");
                }
                // A reply with fewer than 12 comma-separated fields counts as no device, before
                // any index into the array is made.
                if (SystemPrameters.CurrentDeviceInfos.Length < 12)
                {

                    setConnectStatus(false, "No Device Find! ", "", "");
                    return;
                }

                try
                {
                    if (!SystemPrameters.CurrentDeviceInfos[0].Equals("REMC", StringComparison.OrdinalIgnoreCase))
                    {
                        setConnectStatus(false, "No Device Find!", "", "");
                        ErrorDeal.Error = "Please Select EMC Device!";
                        return;
                    }

                    // Field 4 must equal SystemPrameters.Manufacture and field 0 must equal
                    // SystemPrameters.DeviceStr, both compared ignoring case; otherwise the status
                    // is reset to no device.
                    if (string.Compare(SystemPrameters.CurrentDeviceInfos[4], SystemPrameters.Manufacture, true)==0)
                    {
                       

                        if (string.Compare(SystemPrameters.CurrentDeviceInfos[0], SystemPrameters.DeviceStr, true) == 0)
                        {                                              
                            // These three queries run in this order on the same link settings and
                            // fill the static EMCWorkParameters that WorkSpace reads.
                            queryAlarm();
                            searchFunction(SignalProcesser.Usb);
                            getOutputRange(SignalProcesser.Usb);
                            vm.ContinueBtnEnable = true;
                            Thread.Sleep(10);
                            if(rangeVaild)
                            {
                                // WorkSpace has to be created on the UI thread; Invoke is
                                // synchronous, so this pool thread waits here until the modal
                                // WorkSpace is closed.
                                this.Dispatcher.Invoke(() => {
                                    WorkSpace work = new WorkSpace();
                                    work.Left = this.Left;
                                    work.Top = this.Top;
                                    work.BackEvent += backEvent;
                                    this.Hide();
                                    setConnectStatus(true, "Connect...", "", "");
                                    work.ShowDialog();
                                });
                            }
                            else
                            {
                                setConnectStatus(false, "No Device Find!", "", "");
                            }

                        }
                        else
                        {
                            string str = SystemPrameters.CurrentDeviceInfos[0];
                            ErrorDeal.Error = "Connect device failed!\r\n, Please check serial port or net setting is right";
                            setConnectStatus(false, "No Device Find! ", "", "");
                        }
                    }
                    else setConnectStatus(false, "No Device Find!", "", "");
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    setConnectStatus(false, "No Device Find!", "", "");
                }
            });
         
        }

        /// <summary>
        /// Reads six alarm flags from a comma-separated reply, e.g. "0,1,0,0,1,0" reports the
        /// current imbalance and output VSWR alarms on two lines; a reply with fewer than six
        /// fields reports nothing.
        /// </summary>
        void queryAlarm()
        {
            // Both paths strip trailing NUL characters so the last flag compares equal to "1".
            string recStr = SignalProcesser.Usb ? SignalProcesser.sendOrderUSB(vm.SerielPort, Convert.ToInt32(vm.Baudrate), "EMC:GetAlarm?;").TrimEnd('\0') :
                SignalProcesser.sendOrderTCP(vm.LoaclIpAddress, vm.TargetIpAddress, Convert.ToInt32(vm.TargetIpPort), "EMC:GetAlarm?;").TrimEnd('\0');
            string[] strs = recStr.Split(',');
            if (strs.Length < 6)
            {
                return;
            }
            string str = "";
            bool haveAlarm = false;
            //quary Error
            if (strs[0] == "1")
            {
                str += "Over Current Alarm\r\n";
                haveAlarm = true;
            }
            if (strs[1] == "1")
            {
                str += "Current Imbalance  Alarm\r\n";
                haveAlarm = true;
            }
            if (strs[2] == "1")
            {
                str += "Over Temperature Alarm\r\n";
                haveAlarm = true;
            }
            if (strs[3] == "1")
            {
                str += "Input Power Over Alarm\r\n";
                haveAlarm = true;
            }
            if (strs[4] == "1")
            {
                str += "Output VSWR  Over Alarm\r\n";
                haveAlarm = true;
            }
            if (strs[5] == "1")
            {
                str += "General Alarms\r\n";
                haveAlarm = true;
            }
            // The message is only raised when at least one flag was exactly "1".
            if (haveAlarm)
            {
                ErrorDeal.Error = str;
            }
        }

        /// <summary>
        /// Reads the device's feature bitmask and clears the matching EMCWorkParameters enable
        /// flags; returns false when the reply cannot be read or parsed.
        /// </summary>
        bool searchFunction(bool state)
        {
           string recStr="";
            if(state)
            {
                recStr = SignalProcesser.sendOrderUSB(vm.SerielPort, Convert.ToInt32(vm.Baudrate), "GetFunctionModules?;");

            }
            else
            {
                // The TCP path opens its own connection for this single query instead of going
                // through SignalProcesser.sendOrderTCP.
                string CMD = "GetFunctionModules?;";
                byte[] recBuf = new byte[1024];
                var tc = new System.Net.Sockets.TcpClient();
                tc.Connect(System.Net.IPAddress.Parse(vm.TargetIpAddress), Convert.ToInt32(vm.TargetIpPort));
                System.Net.Sockets.NetworkStream ns = tc.GetStream();
                try
                {
                    if (tc.Connected)
                    {
                        ns.ReadTimeout = 200;
                        //TCP
                        ns.Write(Encoding.UTF8.GetBytes(CMD), 0, CMD.Length);
                        // Polls DataAvailable up to 150 times with 10 ms sleeps, about 1.5 s in
                        // all, then takes whatever one Read returns in a single call.
                        for (int i = 0; i < 150; i++)     //1.5s  第一次查询  过慢
                        {
                            if (ns.DataAvailable)
                            {
                                ns.Read(recBuf, 0, recBuf.Length);
                                break;
                            }
                            Thread.Sleep(10);
                        }
                        // The buffer starts zero-filled, so trimming NUL characters leaves just
                        // the received text.
                        recStr = Encoding.UTF8.GetString(recBuf).TrimEnd('\0');
                        ns.Close();
                        tc.Close();
                    }
                }
                catch
                {
                    ErrorDeal.Error = " Get function modules error!\r\nPlease RESTART this program";
                    return false;
                }
            }

            try
            {
                // An "E2" reply is treated as old firmware: VSWR, AGC and input-power features are
                // turned off and the bitmask is not parsed.
                if (recStr == "E2")//get old version
                {
                    EMCWorkParameters.VSWR_ENABLE = false;
                    EMCWorkParameters.AGC_BTN_ENABLE = false;
                    EMCWorkParameters.INPOWER_ENABLE = false;
                    return true;
                }
                byte modules;
                // The reply must be a decimal number from 0 to 255; anything else, including a
                // reply with trailing characters, is reported as an error.
                var success = byte.TryParse(recStr, out modules);
                if (!success)
                {
                    ErrorDeal.Error = "Get device function modules error!";
                    return false;
                }
                // Each bit only clears a flag and never sets one, e.g. reply "5" keeps VSWR (bit
                // 0) and AGC (bit 2) and clears ALC, LOG, input power and signal source.
                if ((modules & 0x0001) == 0)
                {
                    EMCWorkParameters.VSWR_ENABLE = false;
                }
                if ((modules & 0x0002) == 0)
                {
                    EMCWorkParameters.ALC_BTN_ENABLE = false;
                }
                if ((modules & 0x0004) == 0)
                {
                    EMCWorkParameters.AGC_BTN_ENABLE = false;
                    Console.WriteLine("AGC btn is disable");
                }
                if ((modules & 0x0008) == 0)
                {
                    EMCWorkParameters.LOG_ENABLE = false;
                }
                if ((modules & 0x0010) == 0)
                {
                    EMCWorkParameters.INPOWER_ENABLE = false;
                }
                if ((modules & 0x0020) == 0)
                {
                    EMCWorkParameters.SignalSource_ENABLE = false;
                }              
            }
            catch
            {
                ErrorDeal.Error = "Get device function modules error!";
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Reads the displayable output and input power ranges into EMCWorkParameters, falling back
        /// to fixed defaults for old firmware or parse failures.
        /// </summary>
        void getOutputRange(bool state)
        {
            rangeVaild = true;
            string recPoutRange = "";
            string recPinRange = "";
            if(state)
            {
                // On USB the two range queries are sent one after the other through
                // SignalProcesser.
                recPoutRange = SignalProcesser.sendOrderUSB(vm.SerielPort, Convert.ToInt32(vm.Baudrate), "GetDisplayPoutRange?;");
                recPinRange = SignalProcesser.sendOrderUSB(vm.SerielPort, Convert.ToInt32(vm.Baudrate), "GetDisplayPinRange?;");
            }
            else
            {            
                // On TCP both queries share one connection and one 1024-byte buffer.
                byte[] recBuf = new byte[1024];
                var tc = new System.Net.Sockets.TcpClient();
                tc.Connect(System.Net.IPAddress.Parse(vm.TargetIpAddress), Convert.ToInt32(vm.TargetIpPort));
                System.Net.Sockets.NetworkStream ns = tc.GetStream();
                try
                {
                    if (tc.Connected)
                    {
                        ns.ReadTimeout = 200;
                        //TCP
                        ns.Write(Encoding.UTF8.GetBytes("GetDisplayPoutRange?;"), 0, "GetDisplayPoutRange?;".Length);
                        for (int i = 0; i < 150; i++)     //1.5s  第一次查询  过慢
                        {
                            if (ns.DataAvailable)
                            {
                                ns.Read(recBuf, 0, recBuf.Length);
                                break;
                            }
                            Thread.Sleep(10);
                        }
                        recPoutRange = Encoding.UTF8.GetString(recBuf).TrimEnd('\0');
                        Thread.Sleep(10);
                        // Clearing the buffer keeps leftover bytes of the output-range reply out
                        // of the input-range reply read next.
                        Array.Clear(recBuf, 0, recBuf.Length);

                        //TCP
                        ns.Write(Encoding.UTF8.GetBytes("GetDisplayPinRange?;"), 0, "GetDisplayPinRange?;".Length);
                        for (int i = 0; i < 150; i++)     //1.5s  第一次查询  过慢
                        {
                            if (ns.DataAvailable)
                            {
                                ns.Read(recBuf, 0, recBuf.Length);
                                break;
                            }
                            Thread.Sleep(10);
                        }
                        recPinRange = Encoding.UTF8.GetString(recBuf).TrimEnd('\0');
                    }
                }
                catch
                {
                    // Reports the read failure on the UI thread; the range strings keep whatever
                    // was received before the exception.
                    this.Dispatcher.Invoke(() => {
                        ErrorDeal.Error = "Get power range error!";
                    });
                }
                tc.Close();
            }
            // Trims NUL characters on both sides, which also cleans the USB replies that were not
            // trimmed when received.
            recPoutRange = recPoutRange.Trim('\0');
            try
            {
                if (recPoutRange != "E2")
                {
                    string[] strPoutRange = recPoutRange.Split(',');
                    // Needs at least "min,max"; with fewer fields the current limits stay
                    // unchanged, and each bound is only replaced if it parses.
                    if (strPoutRange.Length >= 2)
                    {
                        decimal min;
                        decimal max;
                        // Invariant culture makes "30.5" parse as 30.5 whatever the machine's
                        // locale, e.g. "30.5,60" sets MinPowerout 30.5 and MaxPowerout 60.
                        bool state1 = decimal.TryParse(strPoutRange[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out min);
                        bool state2 = decimal.TryParse(strPoutRange[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out max);
                        if (state1)
                        {
                            EMCWorkParameters.MinPowerout = min;
                        }
                        if (state2)
                        {
                            EMCWorkParameters.MaxPowerout = max;
                        }
                    }
                }
                else//old fw
                {
                    // Old firmware, signalled by "E2", gets a fixed 30 to 60 output range, the
                    // same values used when parsing throws.
                    EMCWorkParameters.MinPowerout = 30;
                    EMCWorkParameters.MaxPowerout = 60;
                }
            }
            catch
            {
                EMCWorkParameters.MinPowerout = 30;
                EMCWorkParameters.MaxPowerout = 60;
                ErrorDeal.Error = "Get device output range error!";
            }

            recPinRange = recPinRange.Trim('\0');
            try
            {
                // Same parsing rules as the output range; "E2" or an exception gives fixed input
                // limits of -20 and 5.
                if (recPinRange != "E2")//pin range
                {
                    string[] strPinRange = recPinRange.Split(',');
                    if (strPinRange.Length >= 2)
                    {
                        decimal min;
                        decimal max;
                        bool state1 = decimal.TryParse(strPinRange[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out min);
                        bool state2 = decimal.TryParse(strPinRange[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out max);
                        if (state1)
                        {
                            EMCWorkParameters.MinInpower = min;
                        }
                        if (state2)
                        {
                            EMCWorkParameters.MaxInpower = max;
                        }
                    }
                }
                else
                {
                    EMCWorkParameters.MinInpower = -20;
                    EMCWorkParameters.MaxInpower = 5;
                }
            }
            catch
            {
                EMCWorkParameters.MinInpower = -20;
                EMCWorkParameters.MaxInpower = 5;
                ErrorDeal.Error = "Get device input power range error!";
            }
        }


        /// <summary>
        /// Resets the status text only when switching over from LAN, then shows the USB tab and
        /// settings button and marks the link as USB.
        /// </summary>
        private void usbRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (SignalProcesser.Usb==false)
            {
                setConnectStatus(false, "No Device Connected!", "", "");
            }
            this.communicationTypeTabControl.SelectedIndex = 1;
            this.lanSettingBtn.Visibility = Visibility.Collapsed;
            this.usbSettingBtn.Visibility = Visibility.Visible;
            SignalProcesser.Usb = true;
        }

        /// <summary>
        /// Mirror of the USB handler; it also refreshes the local addresses so a LAN source address
        /// is selected before connecting.
        /// </summary>
        private void lanRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (SignalProcesser.Usb == true)
            {
                setConnectStatus(false, "No Device Connected!", "", "");
            }
            this.usbSettingBtn.Visibility = Visibility.Collapsed;
            this.lanSettingBtn.Visibility = Visibility.Visible;
            this.communicationTypeTabControl.SelectedIndex = 0;
            SignalProcesser.Usb = false;
            refreshLocalIP();
        }

        private void lanSettingBtn_Click(object sender, RoutedEventArgs e)
        {
            LanWindow lowindow = new LanWindow();
            lowindow.Owner = this;
            lowindow.Left = this.Left + (this.Width - lowindow.Width) / 2;
            lowindow.Top = this.Top + (this.Height - lowindow.Height) / 2;
            lowindow.ShowDialog();
        }
        private void usbSettingBtn_Click(object sender, RoutedEventArgs e)
        {
            SWindow sWindow = new SWindow();
            sWindow.Owner = this;
            sWindow.Left = this.Left + (this.Width - sWindow.Width) / 2;
            sWindow.Top = this.Top + (this.Height - sWindow.Height) / 2;
            sWindow.ShowDialog();
        }

        private void Remote_menu_click(object sender, RoutedEventArgs e)
        {
            string pdfile = "Remote Manual.pdf";
            // The handbook is opened by file name through FileProcesser; a failure is only written
            // to the console.
            if (!FileProcesser.openPdf(pdfile))
            {
                Console.WriteLine("Open " + pdfile + " Failed!");
            }
        }

        private void operation_menu_click(object sender, RoutedEventArgs e)
        {
            string pdfile = "Operation Manual-main.pdf";
            if (!FileProcesser.openPdf(pdfile))
            {
                Console.WriteLine("Open " + pdfile + " Failed!");
            }
        }
        private void cw_menu_click(object sender, RoutedEventArgs e)
        {
            CommandWindow CommandWindow = new CommandWindow();
            CommandWindow.Owner = this;
            CommandWindow.Left = this.Left + (this.Width - CommandWindow.Width) / 2;
            CommandWindow.Top = this.Top + (this.Height - CommandWindow.Height) / 2;
            CommandWindow.ShowDialog();
        }

        private void com_combox_DropDownOpened(object sender, EventArgs e)
        {
            refreshCOMs();
        }

        /// <summary>
        /// Updates the three device-info lines and re-enables the connect button on the UI thread,
        /// then sets the shared connect flag on the calling thread; PN goes to DeviceInfo1,
        /// deviceSN to DeviceInfo2 and deviceIP to DeviceInfo3.
        /// </summary>
        void setConnectStatus(bool status, string PN, string deviceSN, string deviceIP)
        {
            this.Dispatcher.Invoke(() => {
                // The label colour is set to the same fixed value whether status is true or false.
                this.label1.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#d04e1c"));
                this.vm.DeviceInfo1 = PN;
                this.vm.DeviceInfo3 = deviceIP;
                this.vm.DeviceInfo2 = deviceSN;
                this.connect_btn.IsEnabled = true;
            });
            SignalProcesser.ConnectStatus = status;
        }

        private void lan_combox_DropDownOpened(object sender, EventArgs e)
        {
            refreshLocalIP();
        }

        /// <summary>
        /// Sets ErrorDeal.Error through the Dispatcher so it can be called from a pool thread.
        /// </summary>
        void reportError(string error)
        {
            this.Dispatcher.Invoke(() => {
                ErrorDeal.Error = error;
            });
        }
        private void log_menu_clicked(object sender, RoutedEventArgs e)
        {
            LogWindow logWindow = new LogWindow();
            logWindow.Owner = this;
            logWindow.Left = this.Left + this.Width / 2 - logWindow.Width / 2;
            logWindow.Top = this.Top + this.Height / 2 - logWindow.Height / 2;
            logWindow.ShowDialog();
        }

        /// <summary>
        /// Closing this window shuts down the whole application, including any WorkSpace or other
        /// windows still open.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }
        /// <summary>
        /// Keeps the shared position current so other windows can place themselves relative to this
        /// one.
        /// </summary>
        private void MainWindow_LocationChanged(object sender, EventArgs e)
        {
            SystemPrameters.CurrentWindowLeft = this.Left;
            SystemPrameters.CurrentWindowTop = this.Top;
        }

        private void inspection_menu_clicked(object sender, RoutedEventArgs e)
        {
            Inspection inspection = new Inspection();
            inspection.Owner = this;
            inspection.Left = Left + Width / 2 - inspection.Width / 2;
            inspection.Top = Top + Height / 2 - inspection.Height / 2;
            inspection.ShowDialog();
        }

        /// <summary>
        /// Unlike the dialogs above, these windows open modeless with Show, centred by WPF on their
        /// owner.
        /// </summary>
        private void License_clicked(object sender, RoutedEventArgs e)
        {
            License license = new License();
            license.Owner = this;
            license.WindowStartupLocation = WindowStartupLocation.CenterOwner;
           
            license.Show();
        }

        private void UpdateScreen_clicked(object sender, RoutedEventArgs e)
        {
            UpdateScreen updateScreen = new UpdateScreen();
            updateScreen.Owner = this;
            updateScreen.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            updateScreen.Show();
        }

        private void SignalSource_clicked(object sender, RoutedEventArgs e)
        {
            SignalSource signalSource = new SignalSource();
            signalSource.Owner = this;
            signalSource.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            signalSource.Show();
        }
    }
}
