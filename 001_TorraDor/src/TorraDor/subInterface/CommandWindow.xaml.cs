/*
 * A terminal window that sends typed text to a device over a serial port or over TCP and logs each
 * send and reply in ReceiveBoxMessage. The radio buttons pick the link and set the usb flag.
 * vm.ConbtnText doubles as the link state, with "Close" meaning connected, and sending is refused
 * in any other state. A serial link keeps one SerialPort open, and replies arrive through its
 * DataReceived event. Each TCP send opens a new connection, reads one reply and closes it, and
 * connecting over the network only queries the device to fill PN and SN.
 */
using TorraDor.acquireData;
using System;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace TorraDor.subInterface
{
    /// <summary>
    /// CommandWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CommandWindow : Window
    {
        CWViewModel vm;
        /// <summary>
        /// True for serial, false for network; set only by the two radio-button handlers, and read
        /// by send and connect to choose the link.
        /// </summary>
        bool usb;
        /// <summary>
        /// One SerialPort for the window's lifetime; it is reconfigured and reopened rather than
        /// replaced, so the DataReceived handler is attached once, in the constructor.
        /// </summary>
        SerialPort _sp;


        public CommandWindow()
        {
            InitializeComponent();

            vm = new CWViewModel();
            DataContext = vm;
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            vm.SoftwareIconPath = "." + SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "." + SystemPrameters.OpenFileImagePath;

            //通讯类型
            usbRadioButton.IsChecked = true;

            //COM口
            refreshCOMs();
            foreach (string str in SignalProcesser.Baudrates)
            {
                vm.Baudrates.Add(str);
            }
            vm.Baudrate = "115200";
            vm.ConbtnText = "Open";

            //网络
            vm.TargetIpAddress = SignalProcesser.CurrentProductIP;
            vm.TargetIpPort = SignalProcesser.CurrentProductPort;

            _sp = new SerialPort();
            _sp.DataReceived += new SerialDataReceivedEventHandler(SerialPortDataReceived);
        }

        public delegate void DataReadyEventHandler(object sender, EventArgs e);
        public event DataReadyEventHandler DataReady;

        /// <summary>
        /// Raised on a worker thread, so the scroll call is queued on the Dispatcher without waiting
        /// for it, and closing the port on the UI thread cannot deadlock with it. ReadExisting
        /// returns only the bytes that have arrived so far, so one reply may show as several
        /// [Receive] lines.
        /// </summary>
        void SerialPortDataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // The event can still run after the port is closed from the UI thread; returning early
            // avoids reading from a closed port, which throws.
            if (!_sp.IsOpen) return;
            string readOutStr = _sp.ReadExisting();
            // The send thread appends to the same log, so each append holds the lock.
            lock (vm) vm.ReceiveBoxMessage += "[Receive] " + readOutStr + "\r\n";
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ReceiveScrollViewer.ScrollToBottom();
            }));
        }
        private void refreshCOMs()
        {
            // The list is emptied at once on the UI thread, while the port scan runs on a
            // background thread so the window stays responsive.
            vm.SerielPorts.Clear();

            Thread thread = new Thread(() =>
            {
                string[] coms = SignalProcesser.refreshComs(true);

                if (coms == null || coms.Count() == 0) return;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Cleared again inside the dispatch because two refreshes can overlap, for
                    // example when the drop-down is opened during the constructor's scan; the last
                    // one to finish replaces the list instead of adding to it.
                    vm.SerielPorts.Clear();
                    foreach (string str in coms)
                    {
                        vm.SerielPorts.Add(str);
                    }
                    vm.SerielPort = coms[0];
                }));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs synchronously.
        /// </summary>
        private void refreshIPs()
        {
            vm.LoaclIpAddresses.Clear();
            foreach (string str in SignalProcesser.refreshLocalIPs())
            {
                vm.LoaclIpAddresses.Add(str);
            }
            if (vm.LoaclIpAddresses.Count > 0) vm.LoaclIpAddress = vm.LoaclIpAddresses[0];
        }


        private void usbRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            usb = true;
            communicationTypeTabControl.SelectedIndex = 1;
            vm.ConbtnText = "Open";
            vm.PN = "";
            vm.SN = "";
            refreshCOMs();
            hidePnSn(true);
        }

        private void lanRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            usb = false;
            communicationTypeTabControl.SelectedIndex = 0;
            vm.PN = "";
            vm.SN = "";
            vm.ConbtnText = "Connect";
            refreshIPs();
            hidePnSn(false);
            if (_sp.IsOpen) _sp.Close();
        }

        private void communicationTypeTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        private void send_btn_clicked(object sender, RoutedEventArgs e)
        {
            // Sending needs the connected state ("Close"), and an empty message is ignored.
            if (vm.ConbtnText != "Close") return;
            if (vm.SendBoxMessage == "")
            {
                return;
            }

            Thread thread = new Thread(() =>
            {

                string str = "";
                lock (vm) vm.ReceiveBoxMessage += "[Send] " + vm.SendBoxMessage + "\r\n";
                Dispatcher.Invoke(new Action(() =>
                {
                    ReceiveScrollViewer.ScrollToBottom();
                }));
                // Serial writes return at once; replies arrive through SerialPortDataReceived. A
                // port that is gone or closed is reported.
                if (usb)
                {
                    try { _sp.Write(vm.SendBoxMessage); }
                    catch (Exception) { ErrorDeal.Error = "Serial port is not open!"; }
                }
                else
                {
                    TcpClient tcpClient = new TcpClient();
                    try
                    {
                        byte[] readBuffer = new byte[1024];
                        string readOutStr = "";
                        // Connect throws on malformed IP or port text as well as on an unreachable
                        // device; the catch below handles both.
                        tcpClient.Connect(IPAddress.Parse(vm.TargetIpAddress), Convert.ToInt32(vm.TargetIpPort));
                        NetworkStream networkStream = tcpClient.GetStream();
                        networkStream.ReadTimeout = 200;
                        networkStream.Write(Encoding.UTF8.GetBytes(vm.SendBoxMessage), 0, Encoding.UTF8.GetByteCount(vm.SendBoxMessage));
                        // The 100 ms pause gives the device time to answer, and the single Read
                        // then waits at most 200 ms more; anything not in that first read, or
                        // beyond 1024 bytes, is not shown.
                        Thread.Sleep(100);
                        networkStream.Read(readBuffer, 0, 1024);
                        // The whole buffer is decoded and trailing zero bytes are trimmed: a
                        // 2-byte reply "OK" decodes to "OK" plus 1022 NUL characters, which
                        // TrimEnd reduces to "OK".
                        readOutStr = Encoding.UTF8.GetString(readBuffer).TrimEnd('\0');
                        
                        
                        str = readOutStr;

                        tcpClient.Close();
                        vm.ReceiveBoxMessage += "[Receive] " + str + "\r\n";
                        Dispatcher.Invoke(new Action(() =>
                        {
                            ReceiveScrollViewer.ScrollToBottom();
                        }));
                    }
                    catch (Exception)
                    {
                        // A refused connection or a read timeout also releases the socket.
                        tcpClient.Close();
                        Dispatcher.Invoke(new Action(() =>
                        {
                            ErrorDeal.Error = "Please check the network or device status!";
                        }));
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void connect_btn_clicked(object sender, RoutedEventArgs e)
        {
            string str = "";
            if (usb)
            {
                if (vm.SerielPort == "" || vm.SerielPort == null)
                {
                    ErrorDeal.Error = "Select Port First!";
                    return;
                }
                if (vm.ConbtnText == "Close")
                {
                    vm.PN = "";
                    vm.SN = "";
                    vm.ConbtnText = "Open";
                    _sp.Close();
                    return;
                }
                try
                {
                    _sp.PortName = vm.SerielPort;
                    _sp.BaudRate = Convert.ToInt32(vm.Baudrate);
                    _sp.Open();
                    // The state changes to "Close" only after Open succeeds; a failed Open leaves
                    // the button text as it was.
                    vm.ConbtnText = "Close";
                }
                catch
                {

                }
            }
            else
            {
                if (vm.TargetIpAddress == "" || vm.TargetIpAddress == null || vm.TargetIpPort == "" || vm.TargetIpPort == null)
                {
                    ErrorDeal.Error = " IP or Port is Empty!";
                    return;
                }
                // No socket is held for the network link, so disconnecting only resets the text
                // and PN/SN.
                if (vm.ConbtnText == "Close")
                {
                    vm.PN = "";
                    vm.SN = "";
                    vm.ConbtnText = "Connect";
                    return;
                }
                try
                {
                    // Up to three queries. A reply equal to "Failure", ignoring case, stops with
                    // the disconnected state, and a reply longer than 10 characters marks the link
                    // connected. Shorter replies are retried, and after three of them the state is
                    // left unchanged.
                    for (int i = 0; i < 3; i++)
                    {
                        str = SignalProcesser.sendOrderTCP(vm.LoaclIpAddress, vm.TargetIpAddress, Convert.ToInt32(vm.TargetIpPort), "Get52Device46Information;");

                        if (string.Compare(str, "Failure", true) == 0)
                        {
                            vm.ConbtnText = "Connect";
                            break;
                        }
                        else if (str.Length > 10)
                        {
                            vm.ConbtnText = "Close";
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception, such as non-numeric port text, leaves the method before PN
                    // and SN are parsed.
                    return;
                }
            }
            // After a serial open str is still empty, so the split yields one field and PN and SN
            // stay blank. For a network reply, the text before the first ';' is split on commas:
            // "a,b,P1,S1;x" gives PN "P1" and SN "S1".
            int index = str.IndexOf(';');
            if (index > 0)
            {
                str = str.Substring(0, index);
            }
            string[] strs = str.Split(',');
            if (strs.Length < 4) return;
            vm.PN = strs[2];
            vm.SN = strs[3];
        }

        private void comboBox_DropDownOpened(object sender, EventArgs e)
        {
            refreshCOMs();
        }

        /// <summary>
        /// 隐藏PN和SN
        /// </summary>
        /// <param name="isHide"></param>
        void hidePnSn(bool isHide)
        {
            vm.Visibility = isHide ? Visibility.Hidden : Visibility.Visible;
        }

        private void clear_btn_clicked(object sender, RoutedEventArgs e)
        {
            vm.ReceiveBoxMessage = "";
        }

        private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Console.WriteLine("Closing");
            // Releases the serial port when the window closes, so another window or program can
            // open it.
            if (_sp.IsOpen)
            {
                _sp.Close();
            }
        }
    }
}
