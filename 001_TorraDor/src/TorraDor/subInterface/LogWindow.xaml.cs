/*
 * Lets the user pick a serial port, connect to a log device at 115200 baud, read its log files for
 * a chosen date range into a table, and export that table to a text file. LogWindow owns the open
 * port and an isQuerying flag, and both are shared between the UI thread and the background
 * threads it starts. LogViewModel is the binding source, and every change to its bound collections
 * is routed back through the Dispatcher. The Query and Export buttons stay disabled until a
 * connect succeeds, so a query always runs against the port that connect_btn_clicked opened.
 */
using System;
using System.Linq;
using System.Windows;
using TorraDor.acquireData;
using System.Threading;
using System.IO.Ports;
using System.Collections.ObjectModel;
using usbLan;
using System.Windows.Media;

namespace TorraDor.subInterface
{
    /// <summary>
    /// code-behind file of window LogWindow.xaml.
    /// </summary>
    public partial class LogWindow : Window
    {
        /// <summary>
        /// Replaced by the port that openConnectUSB returns on connect; the query thread, the
        /// disconnect branch and OnClosing all use whatever instance this field holds at that
        /// moment.
        /// </summary>
        SerialPort cuLogPort = new SerialPort();
        private LogViewModel vm;
        /// <summary>
        /// Written by the query thread and read by connect_btn_clicked, which refuses to connect or
        /// disconnect while a query is running so the port is not closed under the reader.
        /// </summary>
        bool isQuerying = false;//is quering messages form log-device
        public LogWindow()
        {
            InitializeComponent();
            vm = new LogViewModel();
            this.DataContext = vm;
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            vm.SoftwareIconPath = "." + SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "." + SystemPrameters.OpenFileImagePath;
            vm.RefreshImgaePath = "." + SystemPrameters.RefreshImgaePath;

            // "Connect" doubles as the disconnected-state marker: refreshCOMs, connect_btn_clicked
            // and OnClosing compare this text case-insensitively to decide whether a port is open.
            vm.ConnectText = "Connect";
            // Both pickers start at the current day, so a first query covers only files whose name
            // carries today's date.
            vm.StartDateTime = DateTime.Now;
            vm.StopDateTime = DateTime.Now;
            vm.HelpImagePath = "." + SystemPrameters.HelpImagePath;
            refreshCOMs();
            // Query and Export stay disabled until a connection is made.
            setControlsStatus(false);
        }


        /// <summary>
        /// refresh available COMs
        /// </summary>
        private void refreshCOMs()
        {
            // Ports are re-enumerated only while disconnected, so the selection cannot change
            // under an open port.
            if (string.Equals(vm.ConnectText, "Connect", StringComparison.OrdinalIgnoreCase))
            {
                // Cleared right away on the UI thread; if the background scan finds no ports it
                // returns early, leaving the list empty while SerielPort keeps its previous value.
                vm.SerielPorts.Clear();
                //acquire all of available COMs
                Thread refreshComsThread = new Thread(new ThreadStart(() =>
                {
                    string[] coms = SignalProcesser.refreshComs(true);
                    if (coms == null || coms.Count() == 0)
                    {
                        return;
                    }
                    // A bound ObservableCollection must be changed on the UI thread, so the fill
                    // is marshalled through the Dispatcher.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        vm.SerielPorts.Clear();
                        foreach (string com in coms)
                        {
                            vm.SerielPorts.Add(com);
                        }
                        // The first port found becomes the selection.
                        vm.SerielPort = coms[0];
                    }));
                }));
                // A background thread does not keep the process alive after the windows close.
                refreshComsThread.IsBackground = true;
                refreshComsThread.Start();
            }
        }


        /// <summary>
        /// set button apparence, 1, after query操作；2，after USB连接操作
        /// </summary>


        private void setControlsStatus(bool isConnected)
        {
            // Marshalled so this can be called from the query thread as well as from the UI
            // thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                query_btn.IsEnabled = isConnected;
                export_btn.IsEnabled = isConnected;
            }));
            
        }

        #region events
        /// <summary>
        /// connect/unconnect with device
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event argument</param>
        private void connect_btn_clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Blocks both connect and disconnect while a query is running.
                if (isQuerying)
                {
                    ErrorDeal.Error = "Please wait for the query finish!";
                    return;
                }
                if (string.Equals(vm.ConnectText, "Connect", StringComparison.OrdinalIgnoreCase))
                {
                    if (vm.SerielPort != "" && vm.SerielPort != null)
                    {
                        // setControlsStatus below enables Query and Export only when a non-null
                        // port came back from this call.
                        cuLogPort = commonModule.openConnectUSB(vm.SerielPort, 115200);
                        vm.ConnectText = "Disconnect";
                        vm.ConnectBtnBKColor = "#00FFFF";
                        setControlsStatus(cuLogPort != null);
                    }
                    else
                    {
                        ErrorDeal.Error = "Select a port first!";
                    }
                }
                else
                {
                    // The label switches back first, so from here on refreshCOMs and OnClosing
                    // treat the window as disconnected.
                    vm.ConnectText = "Connect";
                    Thread.Sleep(200);
                    commonModule.closeConnectUSB(cuLogPort);
                    //control apeparance
                    setControlsStatus(false);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // A left-to-right gradient, StartPoint (0,0) to EndPoint (1,0), with stops
                        // at 0, 0.8 and 1.0, is set directly on the button rather than through
                        // ConnectBtnBKColor.
                        LinearGradientBrush brush = new LinearGradientBrush();
                        brush.StartPoint = new System.Windows.Point(0, 0);
                        brush.EndPoint = new System.Windows.Point(1, 0);
                        brush.GradientStops.Add(new GradientStop((System.Windows.Media.Color)ColorConverter.ConvertFromString("#8E9795"), 0));
                        brush.GradientStops.Add(new GradientStop((System.Windows.Media.Color)ColorConverter.ConvertFromString("#798784"), 0.8));
                        brush.GradientStops.Add(new GradientStop((System.Windows.Media.Color)ColorConverter.ConvertFromString("#698781"), 1.0));
                        connect_btn.Background = brush;
                    }));
                }
            }
            catch
            {
                // Any exception from opening or closing the port ends up here with the same
                // message.
                ErrorDeal.Error = "The Port is not available!";
            }
        }

        /// <summary>
        /// query
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event argument</param>
        private void query_btn_clicked(object sender, RoutedEventArgs e)
        {
            // Rows from the previous query are dropped on the UI thread before the worker starts.
            vm.Records.Clear();
            Thread queryLogMsgThread = new Thread(new ThreadStart(() =>
            {
                // Cleared again on each exit path: an empty listing, the normal end, and the outer
                // catch.
                isQuerying = true;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    query_btn.IsEnabled = false;
                }));
                try
                {
                    // The time request comes first; if it throws, the outer catch closes the port
                    // and resets the window.
                    string curTime = logOperation.getTime(cuLogPort);//get current time first
                    Thread.Sleep(10);
                    // Only the day part of each picker is kept; the two ParseExact calls below
                    // widen it to the whole day, for example 2021-04-30 becomes "210430", which
                    // gives 2021-04-30 00:00:00 as the start and 2021-04-30 23:59:59 as the stop.
                    string startDatetime = vm.StartDateTime.ToString("yyMMdd");
                    string stopDateTime = vm.StopDateTime.ToString("yyMMdd");
                    string[] returnMsg = null;
                    returnMsg = logOperation.listFiles(cuLogPort);//get files
                    // With no listing, the query ends and Query is enabled again; the connection
                    // is left open.
                    if (returnMsg == null || returnMsg.Length == 0)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            query_btn.IsEnabled = true;
                        }));
                        isQuerying = false;
                        return;
                    }

                    // Counts records across all files, so Ids run 1, 2, 3 and so on through the
                    // whole query rather than restarting for each file.
                    int num = 1;//nth message
                    DateTime dTime;//time of each file
                    dTime = new DateTime();
                    DateTime sTime = DateTime.ParseExact(startDatetime + "000000", "yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                    DateTime eTime = DateTime.ParseExact(stopDateTime + "235959", "yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

                    //if no file exits, return null.Filename: 21043012.937,size
                    for (int i = 0; i < returnMsg.Length; i++)
                    {
                        // Splitting on CRLF leaves empty entries, such as after a trailing line
                        // break.
                        if (returnMsg[i] == "")
                            continue;
                        // Only entries that begin with '2' are taken as log files, because their
                        // names start with a yyMMdd date; other entries skip both the parsing and
                        // the 100 ms pause.
                        if (returnMsg[i].Substring(0, 1) != "2")
                            continue;
                        if (i == returnMsg.Length - 4)
                            Console.WriteLine(123);
                        string[] files = null;
                        try
                        {
                            // For the listing entry "21043012.937,size", the first six characters
                            // "210430" parse to 2021-04-30 and the split gives files[0] =
                            // "21043012.937" and files[1] = the size. A bad date prefix or a
                            // missing comma throws, and the empty catch below moves on to the next
                            // entry.
                            dTime = DateTime.ParseExact(returnMsg[i].Substring(0, 6), "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                            files = returnMsg[i].Split(',');
                            // The range is inclusive at both ends; a file whose size field is "0"
                            // is not read.
                            if (dTime >= sTime && dTime <= eTime && files[1] != "0")
                            {
                                //inside time span and file size >0
                                string[] content = logOperation.readFile(cuLogPort, files[0]);// read out the file
                                //convert rawMsg to legal message
                                for (int n = 0; n < content.Length; n++)
                                {
                                    // Each line is parsed on its own, so a short line or a bad
                                    // timestamp drops only that line through the empty catch.
                                    try
                                    {
                                        //get rid of error info
                                        if (content[n].Substring(0, 1) != "A")
                                        {
                                            continue;
                                        }
                                        // For "A20210430123456:x:y", the first colon piece is
                                        // "A20210430123456" and Substring(1, 14) gives
                                        // "20210430123456", which becomes Time "A 2021-04-30
                                        // 12:34:56". The pieces after the first colon are joined
                                        // back into Content "x:y".
                                        string tempStr = content[n].Split(':')[0].Substring(1, 14);//acquire time string                                        
                                        DateTime tempTime = DateTime.ParseExact(tempStr, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                                        string timeStr = "A " + tempTime.ToString("yyyy-MM-dd HH:mm:ss");
                                        Record record = new Record();
                                        record.Id = num.ToString();
                                        record.Time = timeStr;
                                        string[] cs = content[n].Split(':');
                                        for (int m = 1; m < cs.Length; m++)
                                        {
                                            record.Content += cs[m] + ":";
                                        }
                                        // Removes the separator appended after the last piece, and
                                        // with it any colons the original line ended with.
                                        record.Content = record.Content.TrimEnd(':');
                                        // Rows appear one by one while files are still being read;
                                        // record is declared inside the loop, so each queued
                                        // action adds its own instance.
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            vm.Records.Add(record);
                                        }));
                                        num++;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        // Pause after each listing entry that reached the parse step, whether or
                        // not its file was read.
                        Thread.Sleep(100);
                    }
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        query_btn.IsEnabled = true;
                    }));
                    isQuerying = false;
                }
                catch
                {
                    // Any failure outside the per-file handling, such as the time request or the
                    // listing, closes the port, returns the window to its disconnected look and
                    // clears isQuerying.
                    ErrorDeal.Error = "The Port is not available!";
                    commonModule.closeConnectUSB(cuLogPort);
                    //control apperance
                    setControlsStatus(false);
                    //resume button
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // isQuerying is cleared on the UI thread here, after the connect button
                        // has been restored to its disconnected look.
                        vm.ConnectText = "Connect";
                        LinearGradientBrush brush = new LinearGradientBrush();
                        brush.StartPoint = new System.Windows.Point(0, 0);
                        brush.EndPoint = new System.Windows.Point(1, 0);
                        brush.GradientStops.Add(new GradientStop((System.Windows.Media.Color)ColorConverter.ConvertFromString("#8E9795"), 0));
                        brush.GradientStops.Add(new GradientStop((System.Windows.Media.Color)ColorConverter.ConvertFromString("#798784"), 0.8));
                        brush.GradientStops.Add(new GradientStop((System.Windows.Media.Color)ColorConverter.ConvertFromString("#698781"), 1.0));
                        connect_btn.Background = brush;
                        isQuerying = false;
                    }));
                }

            }));
            // Runs in the background so the serial exchanges do not block the window.
            queryLogMsgThread.IsBackground = true;
            queryLogMsgThread.Start();
        }

        /// <summary>
        /// export messages
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event argument</param>
        private void export_btn_clicked(object sender, RoutedEventArgs e)
        {
            string fileName = "";
            // The default name is the current time as "yyyy-MM-dd HH.mm.ss" plus " log"; dots
            // stand in for colons, which Windows file names do not allow.
            bool result = FileProcesser.saveFilePathName(DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss")+ " log", "Files (*.txt)|*.txt", "Save Log Information", out fileName);

            if (!result)
            {
                string mes = "";
                // Each record becomes one CRLF-ended line, for example "1 [A 2021-04-30 12:34:56]
                // x:y".
                for (int i = 0; i < vm.Records.Count; i++)
                {
                    mes = mes + vm.Records[i].Id + " [" + vm.Records[i].Time + "]  " + vm.Records[i].Content + "\r\n";
                }
                try
                {
                    //save file
                    System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(fileName);
                    // FileMode.Append adds to an existing file instead of replacing it and creates
                    // the file if it is missing.
                    System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Append);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(file, System.Text.Encoding.Default);
                    sw.Write(mes);
                    // The writer is closed before the stream; an exception from opening or writing
                    // goes to the catch below and is reported as a save failure.
                    sw.Close();
                    file.Close();
                    ErrorDeal.Success = "Save Successful!";
                }
                catch
                {
                    ErrorDeal.Error = "Save Failure!";
                }
            }
        }

        /// <summary>
        /// fresh available coms after the DropDown
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event argument</param>
        private void com_DropDownOpened(object sender, EventArgs e)
        {
            // Has no effect while connected, because refreshCOMs checks the connect label first.
            refreshCOMs();//fresh available coms once
        }


        /// <summary>
        /// open the help file
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event argument</param>
        private void help_btn_click(object sender, RoutedEventArgs e)
        {
            // Resolves to "Operation Manual-log.pdf".
            string pdfName = "Operation Manual-" + "log" + ".pdf";
            if (!FileProcesser.openPdf(pdfName))
            {
                // A failed open is written only to the console; no message is shown to the user.
                Console.WriteLine("Open " + pdfName + " Failed!");
            }
        }

        /// <summary>
        /// close the subwindow event
        /// </summary>
        /// <param name="e">event argument</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The port is closed only when the label shows a live connection; closing the window
            // is never cancelled.
            if (!string.Equals(vm.ConnectText, "Connect", StringComparison.OrdinalIgnoreCase))
            {
                commonModule.closeConnectUSB(cuLogPort);
            }
        }
        #endregion
    }

    /// <summary>
    /// DataContext of the LogWindow.xaml window
    /// </summary>
    class LogViewModel:ObeservableObject
    {
        /// <summary>
        /// Each property below stores its value and then raises RaisePropertyChanged with a name,
        /// so controls bound to that name refresh.
        /// </summary>
        private string version;
        /// <summary>
        /// version of software
        /// </summary>
        public string Version {
            get
            { return version; }
            set
            {
                version = value;
                RaisePropertyChanged("Version");
            }
        }
        private string sofwareName;
        /// <summary>
        /// name of software
        /// </summary>
        public string SofwareName {
            get
            { return sofwareName; }
            set
            {
                sofwareName = value;
                RaisePropertyChanged("SofwareName");
            }
        }
        private string softWareIconPath;
        /// <summary>
        /// path of window icon
        /// </summary>
        public string SoftwareIconPath {
            get
            { return softWareIconPath; }
            set
            {
                softWareIconPath = value;
                RaisePropertyChanged("SoftwareIconPath");
            }
        }
        private string openFileImagePath;
        /// <summary>
        /// path of image, "open file
        /// </summary>
        public string OpenFileImagePath {
            get
            { return openFileImagePath; }
            set
            {
                openFileImagePath = value;
                RaisePropertyChanged("OpenFileImagePath");
            }
        }
        /// <summary>
        /// path of image, "refresh"
        /// </summary>
        private string refreshImgaePath;
        public string RefreshImgaePath {
            get
            { return refreshImgaePath; }
            set
            {
                refreshImgaePath = value;
                RaisePropertyChanged("RefreshImgaePath");
            }
        }
        private Record record;
        /// <summary>
        /// record for log message
        /// </summary>
        public Record Record {
            get
            { return record; }
            set
            {
                record = value;
                RaisePropertyChanged("Device");
            }
        }
        /// <summary>
        /// all availbale COMs
        /// </summary>
        public ObservableCollection<string> SerielPorts { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// The selected port name; connect_btn_clicked opens this port and treats null or empty as
        /// no selection.
        /// </summary>
        private string serielPort;
        /// <summary>
        /// availble current COM
        /// </summary>
        public string SerielPort {
            get
            { return serielPort; }
            set
            {
                serielPort = value;
                RaisePropertyChanged("SerielPort");
            }
        }
        private string connectBtnBKColor;
        /// <summary>
        /// background color of connect button
        /// </summary>
        public string ConnectBtnBKColor {
            get
            { return connectBtnBKColor; }
            set
            {
                connectBtnBKColor = value;
                RaisePropertyChanged("ConnectBtnBKColor");
            }
        }
        /// <summary>
        /// Also read by the window as its connection state, so the text "Connect" must stay in step
        /// with the open or closed port.
        /// </summary>
        private string connectText;
        /// <summary>
        /// text of connect button
        /// </summary>
        public string ConnectText {
            get
            { return connectText; }
            set
            {
                connectText = value;
                RaisePropertyChanged("ConnectText");
            }
        }
        private string helpImagePath;
        /// <summary>
        /// image path of "?"
        /// </summary>
        public string HelpImagePath {
            get
            { return helpImagePath; }
            set
            {
                helpImagePath = value;
                RaisePropertyChanged("HelpImagePath");
            }
        }
        /// <summary>
        /// The query uses only the date part of this value and of StopDateTime; the time of day is
        /// ignored.
        /// </summary>
        private DateTime startDateTime;
        /// <summary>
        /// date of start
        /// </summary>
        public DateTime StartDateTime {
            get
            { return startDateTime; }
            set
            {
                startDateTime = value;
                RaisePropertyChanged("StartDateTime");
            }
        }
        private DateTime stopDateTime;
        /// <summary>
        /// date of stop
        /// </summary>
        public DateTime StopDateTime {
            get
            { return stopDateTime; }
            set
            {
                stopDateTime = value;
                RaisePropertyChanged("StopDateTime");
            }
        }
        /// <summary>
        /// Records
        /// </summary>
        public ObservableCollection<Record> Records { get; set; } = new ObservableCollection<Record>();
    }
}
