/*
 * Runs a device self-inspection over serial ports and writes the replies to a CSV report that the
 * user names. The constructor fills the bound view model, and the Start button launches a
 * background worker that opens the target port, sends *IDN?, and passes the reply to
 * readSystemStatus, which walks a fixed list of queries and writes one row per recorded reply.
 * When the LOG check box has shown the USB-A controls, the worker also lists log files over the
 * log port first, and afterwards copies today's entries into a second section. One shared
 * SignalProcesser.SerialPort serves both ports, so it is closed, renamed and reopened at each
 * switch.
 */
using TorraDor.acquireData;
using TorraDor.subInterface;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace TorraDor.subInterface
{
    // Partial code of the class Inspection.xaml
    public partial class Inspection : Window
    {
        #region Private Member
        /// <summary>
        /// Holds the worker started by the most recent Start click. window_closing uses IsAlive on
        /// it to tell whether a run is still in progress and must be stopped.
        /// </summary>
        private Thread _temporaryThread = null;	// 启动进程
        private SelfInspectionFile _selfInspection = null;	// the running report, closed if the window closes mid-run
        /// <summary>
        /// Every value the window shows goes through this object, including the progress, title and
        /// info texts that the worker thread updates while a run is in progress.
        /// </summary>
        private InspectionViewModel vm;         // ViewModel
        #endregion
          
        // 构造函数
        public Inspection()
        {
            // Loads the XAML first, so the controls exist before the DataContext below connects
            // their bindings to the view model.
            InitializeComponent();

            // 绑定界面与数据
            vm = new InspectionViewModel();     // 创建实体
            // From here on, each view model property assigned below appears in the bound controls
            // without any further code.
            this.DataContext = vm;              // 绑定实体
            
            // 从参数类中 获取本软件的名字、版本和图标路径
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            // Each configured image path gets a leading dot, and the bound image controls load it
            // from the resulting string.
            vm.SoftwareIconPath = "." + SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "." + SystemPrameters.OpenFileImagePath;
            vm.HelpImagePath = "." + SystemPrameters.HelpImagePath;

            //数据初始化
            vm.TargetBaudrate = "115200";
            // Both baud rates start as text and are later turned into integers with int.Parse when
            // a port is configured, so the bound values must stay plain integer strings.
            vm.LogBaudrate = "115200";
            vm.InfoText = "";
            // The worker disables the Start button once the target port is open and enables it
            // again on its exit paths, so this sets the idle state.
            vm.StartBtnEnable = true;
            // Hidden means log mode is off. start_btn_clicked uses this visibility, not a separate
            // flag, to choose between the log-reading path and the status-only path.
            vm.UsbAVisibility = Visibility.Hidden;

            // 获取波特率数据
            foreach (var item in SystemPrameters.Baudrates) 
            {
                // Copies the configured baud rate choices into the bound list that both baud rate
                // selectors offer.
                vm.Baudrates.Add(item);
            }

            // 刷新串口列表
            refresComs();
        }

        // 下拉按钮打开
        private void com_DropDownOpened(object sender, EventArgs e)
        {
            // 刷新串口列表, 一次只打开一种串口设备
            vm.SerielPorts.Clear();
            // Asks for the current port names each time the drop-down opens, so devices plugged in
            // after the window opened still show up.
            string[] ComList = SignalProcesser.refreshComs(true);
            // With no ports found, the list stays empty and the target selection is cleared, and
            // the worker later stops with the USB-B configuration error.
            if (ComList == null || ComList.Count() == 0)
            {
                vm.TargetSerielPort = "";
                return;
            }
            foreach (string com in ComList)
            {
                vm.SerielPorts.Add(com);
            }
            // Each opening of the drop-down preselects the first port found, replacing whatever
            // was selected before.
            vm.TargetSerielPort = ComList[0];
        }

        // 系统自检按钮
        private void start_btn_clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The whole inspection runs on this thread so the window stays responsive during
            // hundreds of serial round trips. Work that needs the UI thread, such as the save
            // dialog, goes through Dispatcher.Invoke.
            Thread thread = new Thread(new ThreadStart(() =>
            {
                //使用USB-A读取的话
                if (this.vm.UsbAVisibility == Visibility.Visible)
                {
                    //defind是否存在
                    if (this.vm.TargetSerielPort == "" || this.vm.TargetSerielPort == null)
                    {
                        // Validation runs in a fixed order: the target port is checked first, then
                        // the log port, then whether the two are the same, and the first failure
                        // ends the run before any file or port is touched.
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = "Please Configure USB-B Port!"; }));
                        return;
                    }
                    if (this.vm.LogSerielPort == "" || this.vm.LogSerielPort == null)
                    {
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = "Please Configure USB-A Port!"; }));
                        return;
                    }
                    //port是否一样
                    if (this.vm.LogSerielPort == this.vm.TargetSerielPort)
                    {
                        // The two selections are compared as plain strings, so only identical port
                        // names are rejected here.
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = "USB-A And USB-B Cannot Be The Same Serial Port"; }));
                        return;
                    }
                    // The timestamp is taken once, before the dialog opens, so the suggested file
                    // name reflects the click rather than the moment the dialog closes.
                    string filePath = "";
                    DateTime nowTime = System.DateTime.Now;
                    //保存文件名
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // Dispatcher.Invoke blocks this worker until the dialog closes on the UI
                        // thread, so filePath already holds the chosen name, or is still empty,
                        // when the check below runs.
                        using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
                        {
                            // The suggested name is "self inspection" followed directly by the
                            // timestamp, with underscores between its date and time parts and no
                            // space before it, plus the .csv extension.
                            string fileNameRefer = "self inspection" + nowTime.ToString("yyyy_MM_dd_HH_mm_ss") + ".csv";
                            saveFileDialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                            saveFileDialog.FileName = fileNameRefer;
                            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                filePath = saveFileDialog.FileName;
                            }
                        }
                    }));
                    // Cancelling the dialog leaves filePath empty. That ends the run here, before
                    // any port is opened.
                    if (filePath == "")
                    {
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = "File Name is invalid!"; }));
                        return;
                    }

                    //打开LogPort口，获取文件列表
                    SignalProcesser.SerialPort.PortName = this.vm.LogSerielPort;
                    // int.Parse needs the bound baud text to be a whole number, for example
                    // "115200" gives 115200.
                    SignalProcesser.SerialPort.BaudRate = int.Parse(this.vm.LogBaudrate);
                    //打开串口
                    try
                    {
                        // The port is opened here only to list the log files. It is closed again
                        // right after, before the status pass begins.
                        SignalProcesser.SerialPort.Open();
                    }
                    catch (Exception ee)
                    {
                        // The exception itself is dropped. Only the port name appears in the error
                        // shown to the user.
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = SignalProcesser.SerialPort.PortName + " is not open!"; }));
                        return;
                    }
                    string[] logFiles;
                    // Each returned entry is used later as a comma-separated line: its first six
                    // characters are read as a yyMMdd date, its first field names the file to
                    // read, and its second field is compared with "0".
                    logFiles = logOperation.listFiles(SignalProcesser.SerialPort);

                    // The bar maximum is the fixed status budget of 812 steps, plus one step per
                    // log file (the listing loop below advances once per file), plus 100 steps of headroom. For
                    // example, with 5 log files the maximum is 812 + 5 + 100 = 917.
                    int commandCount = 812 + logFiles.Length + 100; // 需要获取的数据条数
                    Console.WriteLine("commandCount:" + commandCount.ToString());

                    // The shared port must be closed here, because SerialPort refuses a new
                    // PortName while it is open, and the next step points it at the target port.
                    SignalProcesser.SerialPort.Close();

                    //打开TargetPort口
                    string response = "";
                    // The same SerialPort object is reused, now renamed to the target port with
                    // the target baud rate.
                    SignalProcesser.SerialPort.PortName = this.vm.TargetSerielPort;
                    SignalProcesser.SerialPort.BaudRate = int.Parse(this.vm.TargetBaudrate);
                    //打开串口
                    try
                    {
                        SignalProcesser.SerialPort.Open();
                    }
                    catch (Exception ee)
                    {
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = SignalProcesser.SerialPort.PortName + " is not open!"; }));
                        return;
                    }
                    // This second check reports a port that did not throw on Open but still does
                    // not report itself open.
                    if (SignalProcesser.SerialPort.IsOpen == false)
                    {
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = "Serial port is not open!"; }));
                        return;
                    }

                    // 读取系统状态
                    vm.StartBtnEnable = false;

                    //create a stopwatch to record the time cost.
                    Stopwatch stopwatch = new Stopwatch();
                    //start the stopwatch
                    stopwatch.Start();

                    // The maximum is set before any command runs, so the bar's scale stays fixed
                    // while progressBarValue climbs toward it.
                    vm.ProgressBarMaxvalue = Convert.ToString(commandCount);
                    SelfInspectionFile selfInspection;
                    //创建文件
                    selfInspection = new SelfInspectionFile();
                    // The report is opened before any reply arrives. The instance is also stored
                    // in _selfInspection so window_closing can close it if the window closes
                    // during the run.
                    selfInspection.open(filePath);
                    _selfInspection = selfInspection;
                    // The first section is a title row followed by a four-column header. Every row
                    // that addSystemStatusRecord writes carries exactly these four fields in this
                    // order.
                    selfInspection.addFirstSegment("System Running Status");   //System Running Status信息段
                    selfInspection.addSecondSegment(new List<string>() { "ID", "DateTime", "Command", "Content" }); //数据信息

                    vm.TitleText = "Reading  System Status...";
                    vm.InfoText = "*IDN?;";
                    // iD numbers only rows actually written to the report, while progressBarValue
                    // counts steps, including steps skipped at once when a table query ends early,
                    // so the two counters drift apart.
                    int iD = 1;                 //记录系统状态命令的编码
                    int progressBarValue = 1;   //记录命令执行的位置
                    // *IDN? is sent here, outside readSystemStatus, so that a silent device is
                    // detected before the long pass starts. Its reply is handed in and written
                    // there as row 1.
                    response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "*IDN?;");  // 获取设备信息

                    // An empty or null reply is taken to mean the wrong port pair. The port and
                    // report are closed without calling save, and the Start button comes back.
                    if (response == "" || response == null)
                    {
                        vm.StartBtnEnable = true;
                        vm.ProgressBarvalue = "0";
                        ErrorDeal.Error = " USB-A Or USB-B Is Not Correct!"; //设备未连接上
                        SignalProcesser.SerialPort.Close();
                        selfInspection.close();
                        return;
                    }

                    // A false result means the port became unavailable partway through. Log
                    // reading is then skipped, and control goes straight to the shared save and
                    // close at the end.
                    if (readSystemStatus(selfInspection, response, ref iD, ref progressBarValue))
                    {
                        // Both counters are incremented after each use, so subtracting one prints
                        // the last value each one actually took.
                        Console.WriteLine(String.Format("iD : {0}", iD - 1));
                        Console.WriteLine(String.Format("progressBarValue : {0}", progressBarValue - 1));

                        // The target port is closed before it is renamed to the log port below,
                        // for the same reason as the earlier switch.
                        SignalProcesser.SerialPort.Close();
                        vm.TitleText = "Reading  System Status Finished";
                        vm.InfoText = "Done";

                        //stop the stopwatch
                        stopwatch.Stop();

                        //Show the time cost.
                        Console.WriteLine(String.Format("Elapsed Time: {0} ms", stopwatch.ElapsedMilliseconds));

                        //read logs
                        selfInspection.addFirstSegment("");
                        // A blank first-segment row separates the two sections. The second title
                        // is today's date in MM-dd-yyyy followed by " Log Info".
                        selfInspection.addFirstSegment(DateTime.Now.ToString("MM-dd-yyyy") + " Log Info");
                        // The log section has three columns, and addLogRecord writes rows with
                        // exactly these three fields.
                        selfInspection.addSecondSegment(new List<string> { "ID", "DateTime", "Content" }); //数据信息

                        // Today's date in yyMMdd form is the same six-character format as the
                        // start of each log entry, so the two compare directly once both are
                        // parsed.
                        string TimeSetting = System.DateTime.Now.ToString("yyMMdd");

                        //打开LogPort口
                        SignalProcesser.SerialPort.PortName = this.vm.LogSerielPort;
                        SignalProcesser.SerialPort.BaudRate = int.Parse(this.vm.LogBaudrate);
                        //打开串口
                        try
                        {
                            // If the log port fails to open here, the report is saved without the
                            // logs and closed, and the Start button is enabled again.
                            SignalProcesser.SerialPort.Open();
                        }
                        catch (Exception ee)
                        {
                            // Unlike the earlier opens, this one shows the exception message
                            // itself, because the status section is already complete and only the
                            // log part is lost.
                            Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = ee.Message; }));
                            vm.StartBtnEnable = true;
                            // The report is saved with the status section alone. The port failed
                            // to open, so it is not closed here.
                            selfInspection.save();
                            selfInspection.close();
                            return;
                        }

                        // The title and info texts change before the loop so the user sees the log
                        // phase start even if the first file takes a while to read.
                        vm.TitleText = "Reading Today's Log...";
                        vm.InfoText = "please wait a moment";
                        //获取日志，显示在最后
                        //根据时间判断是否为日志，如果为日志记录下来

                        if (!(logFiles.Length == 0) && logFiles != null)
                        {
                            // Log rows are numbered from 1, independently of the status iD, and
                            // the numbering continues across all files read in this run.
                            int logId = 1;
                            DateTime fileTime = new DateTime();
                            // earlyTime and latestTime set the inclusive bounds of today.
                            // File dates are parsed from yyMMdd, which gives midnight, so in
                            // practice only files stamped with today's date pass the date test
                            // in the loop below.
                            DateTime earlyTime = DateTime.ParseExact(TimeSetting + "000000", "yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                            DateTime latestTime = DateTime.ParseExact(TimeSetting + "235959", "yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                            // The loop walks every entry from the listing made before the status
                            // pass. The port was reopened since then, but the same names are used.
                            for (int iii = 0; iii < logFiles.Length; iii++)
                            {
                                // Progress continues from where the status pass stopped. For
                                // example, if progressBarValue ended at P, the third entry (iii =
                                // 2) shows P + 3, and the last entry reaches P plus the number of
                                // entries, still within the maximum set earlier.
                                vm.ProgressBarvalue = Convert.ToString(progressBarValue + iii + 1);
                                // Empty entries and any entry whose first character is not '2' are
                                // skipped before parsing. Skipped this way, they also skip the 100
                                // ms pause at the end of the loop body.
                                if (logFiles[iii] == "" || logFiles[iii].Substring(0, 1) != "2")
                                {
                                    continue;
                                }
                                string[] logLine = null;
                                try
                                {
                                    // ParseExact throws on a non-date prefix, and Substring throws
                                    // on entries shorter than six characters. The outer empty
                                    // catch swallows both, so such entries are simply ignored.
                                    fileTime = DateTime.ParseExact(logFiles[iii].Substring(0, 6), "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                                    // After the split, field 0 is the file name sent to readFile
                                    // and field 1 is the value compared with "0". An entry without
                                    // a comma throws on logLine[1] and is skipped by the same
                                    // catch.
                                    logLine = logFiles[iii].Split(',');
                                    // An entry is read only when its date is today and its second
                                    // field is not the text "0". Any other second field, including
                                    // text that is not a number, lets the file be read.
                                    if (fileTime >= earlyTime && fileTime <= latestTime && logLine[1] != "0")
                                    {
                                        // The whole file comes back as an array of lines over the
                                        // already open log port.
                                        string[] logs = logOperation.readFile(SignalProcesser.SerialPort, logLine[0]);

                                        for (int ii = 0; ii < logs.Length; ii++)
                                        {
                                            try
                                            {
                                                // Only lines whose first character is 'A' become
                                                // report rows. Any other line, and any line that
                                                // throws while being parsed, is dropped by the inner
                                                // empty catch.
                                                if (logs[ii].Substring(0, 1) == "A")
                                                {
                                                    // Characters 1 to 14 of the text before the first
                                                    // colon must be a yyyyMMddHHmmss stamp, and they are
                                                    // rewritten as "A " plus yyyy-MM-dd HH:mm:ss.
                                                    string logTime = "A " + DateTime.ParseExact(logs[ii].Split(':')[0].Substring(1, 14), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss");
                                                    //获取时间，时间戳，log
                                                    Record re = new Record();
                                                    re.Id = logId.ToString();
                                                    re.Time = logTime;
                                                    // The content is only the piece between the first
                                                    // and second colon, so any text after a second colon
                                                    // in the line is not written.
                                                    re.Content = logs[ii].Split(':')[1];
                                                    addLogRecord(selfInspection, re.Id, re.Time, re.Content);
                                                    // logId advances only after a row has been written,
                                                    // so rows stay numbered without gaps however many
                                                    // lines are dropped.
                                                    logId++;
                                                }
                                            }
                                            catch { }
                                        }

                                    }
                                }
                                catch { }

                                // Pauses 100 ms after each entry that passed the first check,
                                // whether or not its file was read.
                                Thread.Sleep(100);
                            }
                            // These texts are set only when the listing had at least one entry.
                            // With an empty listing, the title stays at "Reading Today's Log...".
                            vm.TitleText = "Reading Today's Log Finished";
                            vm.InfoText = "Done";
                        }
                    }

                    // 读取完毕 , 写完文件
                    Console.WriteLine("Self Inspection Finished!");
                    // Both branches above arrive here: after logs on the log port, or straight
                    // from a failed status pass on the target port. Closing the shared port covers
                    // either case.
                    SignalProcesser.SerialPort.Close();
                    vm.StartBtnEnable = true;

                    //save
                    selfInspection.save();
                    selfInspection.close();

                    // The final message depends only on whether the port still counts as
                    // available, not on how many rows or log entries were written.
                    if (SignalProcesser.IsSerialPortAvailable == true)
                        ErrorDeal.Success = "Self Inspection Finished! The Self Inspection Report Has Been Generated.";
                    else
                    {
                        ErrorDeal.Error = "Can not connect Device! Create Self Inspection  Report Failed.";
                    }
                }
                else
                {
                    //defind是否存在
                    if (this.vm.TargetSerielPort == "" || this.vm.TargetSerielPort == null)
                    {
                        // Without log mode only the target port has to be set, and no port
                        // comparison is needed.
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = "Please Configure USB-B Port!"; }));
                        return;
                    }
                    // This dialog and file-name handling repeat the log-mode branch, with the same
                    // timestamped suggestion and the same end on cancel.
                    string filePath = "";
                    DateTime nowTime = System.DateTime.Now;
                    //保存文件名
                    Dispatcher.Invoke(new Action(() =>
                    {
                        using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
                        {
                            string fileNameRefer = "self inspection" + nowTime.ToString("yyyy_MM_dd_HH_mm_ss") + ".csv";
                            saveFileDialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                            saveFileDialog.FileName = fileNameRefer;
                            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                filePath = saveFileDialog.FileName;
                            }
                        }
                    }));
                    if (filePath == "")
                    {
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = "File Name is invalid!"; }));
                        return;
                    }

                    // A fixed maximum is used because no log entries are read on this path. It
                    // equals the log-mode formula 812 + files + 100 with zero files.
                    int commandCount = 912; // 需要获取的数据条数

                    //打开TargetPort口
                    string response = "";
                    // Only the target port is opened in this branch, so the shared port needs no
                    // earlier rename.
                    SignalProcesser.SerialPort.PortName = this.vm.TargetSerielPort;
                    SignalProcesser.SerialPort.BaudRate = int.Parse(this.vm.TargetBaudrate);
                    //打开串口
                    try
                    {
                        SignalProcesser.SerialPort.Open();
                    }
                    catch (Exception ee)
                    {
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = SignalProcesser.SerialPort.PortName + " is not open!"; }));
                        return;
                    }
                    if (SignalProcesser.SerialPort.IsOpen == false)
                    {
                        Dispatcher.Invoke(new Action(() => { ErrorDeal.Error = "Serial port is not open!"; }));
                        return;
                    }

                    // 读取系统状态
                    vm.StartBtnEnable = false;

                    //create a stopwatch to record the time cost.
                    Stopwatch stopwatch = new Stopwatch();
                    //start the stopwatch
                    stopwatch.Start();

                    // As in log mode, the maximum is fixed before the first command, and
                    // progressBarValue later fills it.
                    vm.ProgressBarMaxvalue = Convert.ToString(commandCount);
                    SelfInspectionFile selfInspection;
                    //创建文件
                    selfInspection = new SelfInspectionFile();
                    selfInspection.open(filePath);
                    // Stored for window_closing exactly as in log mode, so closing the window
                    // mid-run can close this report too.
                    _selfInspection = selfInspection;
                    selfInspection.addFirstSegment("System Running Status");   //System Running Status信息段
                    selfInspection.addSecondSegment(new List<string>() { "ID", "DateTime", "Command", "Content" }); //数据信息

                    vm.TitleText = "Reading  System Status...";
                    vm.InfoText = "*IDN?;";
                    int iD = 1;                 //记录系统状态命令的编码
                    int progressBarValue = 1;   //记录命令执行的位置
                    // The same *IDN? probe decides whether the long pass starts at all.
                    response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "*IDN?;");  // 获取设备信息

                    // An empty reply ends the run without saving the report, exactly as in log
                    // mode.
                    if (response == "" || response == null)
                    {
                        vm.StartBtnEnable = true;
                        vm.ProgressBarvalue = "0";
                        ErrorDeal.Error = " USB-A Or USB-B Is Not Correct!"; //设备未连接上
                        SignalProcesser.SerialPort.Close();
                        selfInspection.close();
                        return;
                    }

                    // After the status pass, this branch goes straight to saving the report. There
                    // is no log section.
                    if (readSystemStatus(selfInspection, response, ref iD, ref progressBarValue))
                    {
                        SignalProcesser.SerialPort.Close();
                        vm.TitleText = "Reading  System Status Finished";
                        vm.InfoText = "Done";

                        //stop the stopwatch
                        stopwatch.Stop();

                        //Show the time cost.
                        Console.WriteLine(String.Format("Elapsed Time: {0} ms", stopwatch.ElapsedMilliseconds));
                    }

                    // 读取完毕 , 写完文件
                    SignalProcesser.SerialPort.Close();
                    // The Start button is enabled again before the save, and the final message
                    // follows after the report is closed.
                    vm.StartBtnEnable = true;

                    //save
                    selfInspection.save();
                    selfInspection.close();

                    // The message choice follows the same rule as in log mode.
                    if (SignalProcesser.IsSerialPortAvailable == true)
                        ErrorDeal.Success = "Self Inspection Finished! The Self Inspection Report Has Been Generated.";
                    else
                    {
                        ErrorDeal.Error = "Can not connect Device! Create Self Inspection  Report Failed.";
                    }
                }
            }));
            thread.IsBackground = true;
            thread.Start();
            _temporaryThread = thread;
        }

        // 读取系统状态, 串口不可用时返回false
        private bool readSystemStatus(SelfInspectionFile selfInspection, string idnResponse, ref int iD, ref int progressBarValue)
        {
            // Sends the status queries in a fixed order on the already open target port. Each step
            // sets InfoText, sends the command, checks SignalProcesser.IsSerialPortAvailable,
            // writes a row, updates the bar, and then advances iD and progressBarValue by
            // reference, so the caller sees the final counts. The first unavailable check returns
            // false at once and leaves later commands unsent.
            string response = idnResponse;
            // The *IDN? reply was fetched by the caller, so availability is checked here before
            // that reply becomes row 1.
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }

            //更新数据
            addSystemStatusRecord(selfInspection, iD, "*IDN?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetMAC?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetMAC?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetMAC?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "Get52Device46Information;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "Get52Device46Information;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "Get52Device46Information;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetHWver?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetHWver?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // The table queries k = 1 to 101 and stops at the first reply that is not a valid row.
            // Every path through the loop adds exactly 101 to progressBarValue. For example, valid
            // replies at k = 1, 2 and 3 add 3, and stopping at k = 4 adds 102 - 4 = 98, for a
            // total of 101.
            for (int k = 1; k < 102; k++)
            {
                //z Input Cal Parameter
                string command = "GetInputCalParameters(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                // Fields are split on commas. Only the second field, index 1, is checked.
                string[] responseSegment = response.Split(',');
                // With at most two fields, the reply is written as a row anyway and the table ends
                // there.
                if (responseSegment.Length > 2)
                {
                    // A reply counts as a valid table row only when its second comma-separated
                    // field is a number in (0, 200]. The first reply outside that range is taken
                    // as the end of the table, and the loop stops without writing it.
                    if (double.TryParse(responseSegment[1], out double calValue) && calValue > 0 && calValue <= 200) //命令正确
                    {
                        //更新数据
                        addSystemStatusRecord(selfInspection, iD, command, response);
                        progressBarValue++;
                    }
                    else
                    {
                        // An out-of-range reply is neither written nor counted in iD. Only the
                        // remaining steps are added to the progress count.
                        progressBarValue += 102 - k;
                        break;
                    }
                }
                else
                {
                    //更新数据 ERROR
                    addSystemStatusRecord(selfInspection, iD, command, response);
                    // A short reply gets its own iD, because it was written, and then the
                    // remaining steps are added.
                    iD++;
                    progressBarValue += 102 - k;
                    vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                    break;
                }
                // The bar is updated and iD advanced only after a valid row. The break paths above
                // handle their own updates.
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
            }

            // Same stop rule and same 101-step progress total as the input table, using the output
            // table command.
            for (int k = 1; k < 102; k++)
            {
                string command = "GetOutputCalParameters(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                string[] responseSegment = response.Split(',');
                if (responseSegment.Length > 2)
                {
                    if (double.TryParse(responseSegment[1], out double calValue) && calValue > 0 && calValue <= 200) //命令正确
                    {
                        //更新数据
                        addSystemStatusRecord(selfInspection, iD, command, response);
                        progressBarValue++;
                    }
                    else
                    {
                        progressBarValue += 102 - k;
                        break;
                    }
                }
                else
                {
                    //更新数据 ERROR
                    addSystemStatusRecord(selfInspection, iD, command, response);
                    iD++;
                    progressBarValue += 102 - k;
                    vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                    break;
                }
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
            }

            // Same scheme again, here for the reverse table command.
            for (int k = 1; k < 102; k++)
            {
                string command = "GetReverseCalParameters(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                string[] responseSegment = response.Split(',');
                if (responseSegment.Length > 2)
                {
                    if (double.TryParse(responseSegment[1], out double calValue) && calValue > 0 && calValue <= 200) //命令正确
                    {
                        //更新数据
                        addSystemStatusRecord(selfInspection, iD, command, response);
                        progressBarValue++;
                    }
                    else
                    {
                        progressBarValue += 102 - k;
                        break;
                    }
                }
                else
                {
                    //更新数据 ERROR
                    addSystemStatusRecord(selfInspection, iD, command, response);
                    iD++;
                    progressBarValue += 102 - k;
                    vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                    break;
                }
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
            }

            // The reply is trimmed at the end before splitting, so trailing whitespace or line
            // endings stay out of the last field and out of the written row.
            for (int k = 1; k < 102; k++)
            {
                string command = "GetAlcParameters(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command).TrimEnd();
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                string[] responseSegment = response.Split(',');
                if (responseSegment.Length > 2)
                {
                    if (double.TryParse(responseSegment[1], out double calValue) && calValue > 0 && calValue <= 200) //命令正确
                    {
                        //更新数据
                        addSystemStatusRecord(selfInspection, iD, command, response);
                        progressBarValue++;
                    }
                    else
                    {
                        progressBarValue += 102 - k;
                        break;
                    }
                }
                else
                {
                    //更新数据 ERROR
                    addSystemStatusRecord(selfInspection, iD, command, response);
                    iD++;
                    progressBarValue += 102 - k;
                    vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                    break;
                }
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
            }

            // This table starts at k = 0, so it can send 102 queries, and its fields are split on
            // underscores instead of commas. Stopping at k adds 102 - k to progress, so a stop
            // after only valid replies totals 102 steps.
            for (int k = 0; k < 102; k++)
            {
                string command = "GetPowerProtectValue(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command).TrimEnd();
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                // Trimming both ends lets a padded reply still match "E2" exactly.
                response = response.TrimStart();
                // An "E2" reply is written as a row and ends the table, and the remaining steps
                // are added to progress.
                if (response == "E2")
                {
                    //更新数据 ERROR
                    addSystemStatusRecord(selfInspection, iD, command, response);
                    iD++;
                    progressBarValue += 102 - k;
                    vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                    break;
                }
                string[] responseSegment = response.Split('_');
                if (responseSegment.Length > 1)
                {
                    if (double.TryParse(responseSegment[1], out double calValue) && calValue > 0 && calValue <= 200) //命令正确
                    {
                        //更新数据
                        addSystemStatusRecord(selfInspection, iD, command, response);
                        progressBarValue++;
                    }
                    else
                    {
                        // Here the bar shows the count before the remaining steps are added. The
                        // added steps appear on the next bar update.
                        vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                        progressBarValue += 102 - k;
                        break;
                    }
                }

                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
            }

            vm.InfoText = "GetVgRes ?";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetVgRes?;");
            //更新数据
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            // From here on, single queries are written without any check of their content.
            addSystemStatusRecord(selfInspection, iD, "GetVgRes?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetFixedAtt?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetFixedAtt?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetFixedAtt?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetDefaultALCdB?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetDefaultALCdB?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            // Updating the bar before or after writing the row makes no difference here. Both
            // happen before the counters advance.
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);//更新数据
            addSystemStatusRecord(selfInspection, iD, "GetDefaultALCdB?;", response);
            progressBarValue++;
            iD++;

            // Queries indexes 1 to 4 and writes every reply. TrimEnd('\0') strips only trailing
            // NUL characters, not spaces or line endings.
            for (int k = 1; k < 5; k++)
            {
                string command = "GetDefaultALCdB(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command).TrimEnd('\0');
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                addSystemStatusRecord(selfInspection, iD, command, response);//更新数据
                                                                            
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                progressBarValue++;
                iD++;
            }

            // The loop runs exactly once, with k = 0, so the command sent is GetAmp1(0)?;.
            for (int k = 0; k < 1; k++)
            {
                string command = "GetAmp1(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command, 200).TrimEnd();
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            // Also runs once, with k = 0, sending GetAmp2(0)?;.
            for (int k = 0; k < 1; k++)
            {
                string command = "GetAmp2(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command).TrimEnd();
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetAmpEnable?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetAmpEnable?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetAmpEnable?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // Indexes 1 to 4, each reply written as a row, with no early stop.
            for (int k = 1; k < 5; k++)
            {
                string command = "GetAmpEnable(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetIdImbalance?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetIdImbalance?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);//更新数据
            addSystemStatusRecord(selfInspection, iD, "GetIdImbalance?;", response);
            progressBarValue++;
            iD++;

            // Indexes 1 to 4 again, written without checks.
            for (int k = 1; k < 5; k++)
            {
                string command = "GetIdImbalance(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetTempSensor?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetTempSensor?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetTempSensor?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetTempAdjdB?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetTempAdjdB?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetTempAdjdB?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // Runs once, with k = 0.
            for (int k = 0; k < 1; k++)
            {
                string command = "GetVcaParameters(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetVcaDefaultVolt?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetVcaDefaultVolt?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetVcaDefaultVolt?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetTempAdjVg?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetTempAdjVg?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetTempAdjVg?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetFanParameters?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetFanParameters?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetFanParameters?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // Indexes 1 to 4, each written as its own row.
            for (int k = 1; k < 5; k++)
            {
                string command = "GetModule(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetAlcPID?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetAlcPID?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetAlcPID?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetDefaultFreq?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetDefaultFreq?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetDefaultFreq?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetFunctionModules?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetFunctionModules?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);//更新数据
            addSystemStatusRecord(selfInspection, iD, "GetFunctionModules?;", response);
            progressBarValue++;
            iD++;

            vm.InfoText = "GetDelayFanParams?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetDelayFanParams?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetDelayFanParams?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetScreensaverParams?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetScreensaverParams?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetScreensaverParams?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetVswrPout?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetVswrPout?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetVswrPout?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // Same stop rule and 101-step progress total as the other tables. The reply is trimmed
            // at both ends before splitting, and InfoText is left unchanged during this loop.
            for (int k = 1; k < 102; k++)
            {
                string command = "GetAgcParameters(" + k.ToString() + ")?;";
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command).TrimEnd();
                response = response.TrimStart();
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                string[] responseSegment = response.Split(',');
                if (responseSegment.Length > 2)
                {
                    if (double.TryParse(responseSegment[1], out double calValue) && calValue > 0 && calValue <= 200) //命令正确
                    {
                        //更新数据
                        addSystemStatusRecord(selfInspection, iD, command, response);
                        progressBarValue++;
                    }
                    else
                    {
                        progressBarValue += 102 - k;
                        break;
                    }
                }
                else
                {
                    //更新数据 ERROR
                    addSystemStatusRecord(selfInspection, iD, command, response);
                    iD++;
                    progressBarValue += 102 - k;
                    vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                    break;
                }
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
            }

            // Indexes 1 to 4, written without checks.
            for (int k = 1; k < 5; k++)
            {
                string command = "GetDMcurrentRange(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetAlcVcaRange?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetAlcVcaRange?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetAlcVcaRange?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetAttET1?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetAttET1?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);//更新数据
            addSystemStatusRecord(selfInspection, iD, "GetAttET1?;", response);
            progressBarValue++;
            iD++;

            vm.InfoText = "GetDisplayPoutRange?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetDisplayPoutRange?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetDisplayPoutRange?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetDisplayPinRange?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetDisplayPinRange?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetDisplayPinRange?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetDefaultATT?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetDefaultATT?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetDefaultATT?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetFreqRange?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetFreqRange?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetFreqRange?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetAttRange?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetAttRange?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetAttRange?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // All 101 indexes are queried and written, with no early stop, so this loop always
            // adds 101 rows and 101 steps while the port stays available.
            for (int k = 1; k < 102; k++)
            {
                string command = "GetStartVSWRprotectValue(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetFETGateValue?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetFETGateValue?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetFETGateValue?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // Sends 32 queries, indexes 1 to 32, each one written.
            for (int k = 1; k < 33; k++)
            {
                string command = "GetAmpImpedanceValue(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            // Only indexes 1 and 2 are queried.
            for (int k = 1; k < 3; k++)
            {
                string command = "GetControlVoltAtt(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            // 32 queries, indexes 1 to 32, each one written.
            for (int k = 1; k < 33; k++)
            {
                string command = "GetAmpVdRange(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetRfSwitchVoltRange?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetRfSwitchVoltRange?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetRfSwitchVoltRange?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetACDCrange?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetACDCrange?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetACDCrange?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // 32 queries. This call passes a third argument, 150, to accquireCommandReturn, and
            // the reply is trimmed at both ends before it is written.
            for (int k = 1; k < 33; k++)
            {
                string command = "Read_addr2_u16(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command, 150).TrimEnd();
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                response = response.TrimStart();
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            // 32 queries. Only trailing NUL characters are removed from each reply.
            for (int k = 1; k < 33; k++)
            {
                string command = "GetAmpVgProtect(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command).TrimEnd('\0');
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetAnalogSignalAlarm?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetAnalogSignalAlarm?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetAnalogSignalAlarm?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // Runs once, with k = 0.
            for (int k = 0; k < 1; k++)
            {
                string command = "GetCurrentId(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command);
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetWorkStatus?;";
            // The reply is trimmed at the end before it is written.
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetWorkStatus?;").TrimEnd();
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetWorkStatus?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetAlarmStatus?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetAlarmStatus?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);//更新数据
            addSystemStatusRecord(selfInspection, iD, "GetAlarmStatus?;", response);
            progressBarValue++;
            iD++;

            vm.InfoText = "GetCurrentModule?;";
            // The command sent and recorded is GetMuxAlarmStatus?;. InfoText is set to a different
            // command name on the line above.
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetMuxAlarmStatus?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetMuxAlarmStatus?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetCurrentModule?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetCurrentModule?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetCurrentModule?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // Indexes 1 to 3, each trimmed at the end and written.
            for (int k = 1; k < 4; k++)
            {
                string command = "GetDetectorVolt(" + k.ToString() + ")?;";
                vm.InfoText = command;
                response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, command).TrimEnd();
                if (SignalProcesser.IsSerialPortAvailable == false)
                {
                    return false;
                }
                //更新数据
                addSystemStatusRecord(selfInspection, iD, command, response);
                vm.ProgressBarvalue = Convert.ToString(progressBarValue);
                iD++;
                progressBarValue++;
            }

            vm.InfoText = "GetReverseLevel?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetReverseLevel?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetReverseLevel?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "GetDMsupplyCurrent?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetDMsupplyCurrent?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetDMsupplyCurrent?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetOutputStatus?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetOutputStatus?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetOutputStatus?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetFreq?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetFreq?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetFreq?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetATT?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetATT?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetATT?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetInPower?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetInPower?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetInPower?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetOutPower?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetOutPower?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetOutPower?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetAlcStatus?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetAlcStatus?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetAlcStatus?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetOutVSWR?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetOutVSWR?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetOutVSWR?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetTemp?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetTemp?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetTemp?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetAlarm?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetAlarm?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetAlarm?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            vm.InfoText = "EMC:GetAGC?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "EMC:GetAGC?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "EMC:GetAGC?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // GetAnalogSignalAlarm?; is queried a second time at the very end, so the report holds
            // two rows for it, taken at different moments.
            vm.InfoText = "GetAnalogSignalAlarm?;";
            response = SignalProcesser.accquireCommandReturn(SignalProcesser.SerialPort, "GetAnalogSignalAlarm?;");
            if (SignalProcesser.IsSerialPortAvailable == false)
            {
                return false;
            }
            //更新数据
            addSystemStatusRecord(selfInspection, iD, "GetAnalogSignalAlarm?;", response);
            vm.ProgressBarvalue = Convert.ToString(progressBarValue);
            iD++;
            progressBarValue++;

            // true is returned only when every availability check in the sequence passed.
            return true;
        }

        //add record and log
        // 添加第二段指定内容
        private void addSystemStatusRecord(SelfInspectionFile selfInspection, int id, string command, string content)
        {
            //获取当前时间
            string nowTime = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            // The timestamp is taken when the row is written, not when the command was sent. The
            // "/" in the format is replaced by the current culture's date separator.
            Console.WriteLine(nowTime);
            // The four fields follow the order of the status header: ID, DateTime, Command,
            // Content.
            selfInspection.addRecord(new List<string> { id.ToString(), nowTime, command, content });
        }

        private void addLogRecord(SelfInspectionFile selfInspection, string id, string nowTime, string content)
        {
            // The time arrives already formatted from the log line, so, unlike status rows, no
            // timestamp is taken here.
            selfInspection.addRecord(new List<string> { id, nowTime, content });
        }

        // 刷新串口列表
        private void refresComs()
        {
            // Fills only the target port list. The log list is filled only when its own drop-down
            // opens.
            vm.SerielPorts.Clear();
            // The same query as the drop-down handlers, run once when the window is built.
            string[] ComList = SignalProcesser.refreshComs(true);
            if (ComList == null || ComList.Count() == 0)
            {
                // With no ports, both selections are cleared. Otherwise nothing is preselected
                // here, unlike the drop-down handlers.
                vm.TargetSerielPort = "";
                vm.LogSerielPort = "";
                return;
            }
            foreach (var com in ComList)
            {
                Console.WriteLine(com);
                vm.SerielPorts.Add(com);
            }
        }

        // 关闭窗口
        private void window_closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Console.WriteLine("Closing Window");
            // Closing the window during a run reports the failure and aborts the worker. On .NET
            // Framework, Abort raises ThreadAbortException inside the worker, so the report is not
            // saved; its file is closed here.
            if (_temporaryThread != null && _temporaryThread.IsAlive)
            {
                // ErrorDeal.Error2 reports the stopped run, separately from the Error and Success
                // properties the worker uses.
                Dispatcher.Invoke(new Action(() => { ErrorDeal.Error2 = "Self Inspection Has Stopped, Creat Self Inspection  Report Failed."; }));
                _temporaryThread.Abort();
                // The stored report is closed here because the aborted worker cannot reach its own
                // close call.
                if (_selfInspection != null) _selfInspection.close();
            }
            //串口关闭
            if (SignalProcesser.SerialPort.IsOpen)
            {
                // Whichever port the shared object currently names is closed, whether or not a run
                // was in progress.
                SignalProcesser.SerialPort.Close();
                return;
            }

        }

        // 点击Help按钮
        // 打开帮助文件
        private void help_btn_click(object sender, System.Windows.RoutedEventArgs e)
        {
            // A relative name, so the manual is looked up from the process's current directory.
            string filename = "Operation Manual-Inspection.pdf";
            // A failed open is only written to the console. The user sees no error.
            if (FileProcesser.openPdf(filename) == false)
            {
                Console.WriteLine("Open " + filename + " Failed!");
            }
        }

        /// <summary>
        /// Turns the check box state into the USB-A visibility. start_btn_clicked reads that
        /// visibility when the worker runs, so it decides whether logs are read.
        /// </summary>
        private void LogEnableChange(bool status)
        {
            if (status)
            {
                this.vm.UsbAVisibility = Visibility.Visible;
            }
            else
            {
                this.vm.UsbAVisibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Checking LOG shows the USB-A controls and switches the next run to log mode.
        /// </summary>
        private void CheckBox_LOG_Checked(object sender, RoutedEventArgs e)
        {
            LogEnableChange(true);
        }

        /// <summary>
        /// Unchecking hides them, and the next run reads system status only.
        /// </summary>
        private void CheckBox_LOG_Unchecked(object sender, RoutedEventArgs e)
        {
            LogEnableChange(false);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Fills the separate log port list, SerielPorts2, so the two selectors can show their own
        /// lists.
        /// </summary>
        private void com_log_DropDownOpened(object sender, EventArgs e)
        {
            // 刷新串口列表
            vm.SerielPorts2.Clear();
            string[] ComList = SignalProcesser.refreshComs(true);
            if (ComList == null || ComList.Count() == 0)
            {
                // With no ports found, only the log selection is cleared, and the target selection
                // keeps its value.
                vm.LogSerielPort = "";
                return;
            }
            foreach (string com in ComList)
            {
                vm.SerielPorts2.Add(com);
            }
            // Like the target drop-down, each opening preselects the first port found.
            vm.LogSerielPort = ComList[0];
        }
    }
}
