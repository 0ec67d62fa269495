/*
 * Runs a WPF window that monitors and controls an amplifier over either a serial port or a TCP
 * socket, chosen by SignalProcesser.Usb. The constructor fills the view model, opens a timestamped
 * record file, opens the device connection and starts a helper thread; that thread reads the
 * frequency and attenuation ranges, then starts a polling thread and an operation thread. The
 * polling thread reads ten values in turn and pushes each to the view model through
 * Dispatcher.Invoke. Button handlers request a change by setting operationType and the shared
 * EMCWorkParameters.PauseQuery flag. The operation thread waits until the polling thread answers
 * with PausedQuery, sends the set command, checks the reply and clears PauseQuery. Back and window
 * closing both set allStop, close the record file and the connection, and raise BackEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using TorraDor.acquireData;

namespace TorraDor.subInterface
{
    /// <summary>
    /// WorkSpace.xaml 的交互逻辑
    /// </summary>
    public partial class WorkSpace : Window
    {
        /// <summary>
        /// Raised by back_btn_click and by window_closing, after the record file and the device
        /// connection have been closed.
        /// </summary>
        public delegate void BackDelegate();
        public event BackDelegate BackEvent;
        /// <summary>
        /// Bound as DataContext, so every readout, image path and record reaches the screen through
        /// this object. Worker threads mostly write to it inside Dispatcher.Invoke.
        /// </summary>
        private WorkViewModel vm;
        
        /// <summary>
        /// Set from the device at polling step 0 and flipped by operation 1 only after a confirmed
        /// reply. Operation 1 builds its command from this field, sending "0" when it is true and
        /// "1" when it is false.
        /// </summary>
        private bool rfStatus;
        /// <summary>
        /// Written by the button handlers together with PauseQuery = true, and read by the switch
        /// in operationWaitThread. Nothing sets it back to 0, so it keeps its last value until the
        /// next request.
        /// </summary>
        private int operationType;//0 for no operation,1 for rf-output,2 for freq,3 for atte,4 for alc,5 for agc

        /// <summary>
        /// Created by createAndOpenRecordFile and closed on Back or window closing. If creation
        /// failed they stay null, and each write in addRecordToStrCtl throws into its empty catch,
        /// so the on-screen list still fills.
        /// </summary>
        private FileStream fileRecord = null;
        private StreamWriter writeRecord = null;

        /// <summary>
        /// Not marked as a background thread, so it keeps the process alive until its loop sees
        /// allStop.
        /// </summary>
        private Thread queryThread;
        /// <summary>
        /// Gates polling. connect_btn_click turns it on and off. Menu handlers that need the port
        /// switch it off first and restore it afterwards.
        /// </summary>
        private bool startQuery = false;
        /// <summary>
        /// Read by both worker loops as their exit condition. Back and window closing set it once,
        /// and window_closing also uses it to skip a second shutdown.
        /// </summary>
        private volatile bool allStop = false;

        /// <summary>
        /// Indexed by the polling step i in the catch block. Entries 0 to 9 follow the step order:
        /// output status, frequency, output power, ALC, attenuation, temperature, input power,
        /// VSWR, AGC, alarm.
        /// </summary>
        private string[] hintStr = new string[]{"Get Output Status Failed!", "Get Current Frequency Failed!",
            "Get Output Power Level Failed!", "Get ALC Status Failed!","Get Attenuation Value Failed!",
            "Get Temperature Failed!","Get Input Power Failed!","Get Output VSWR Failed!","Get AGC Status Failed!","Get Current Alarm Failed!"};
        /// <summary>
        /// Indexed by alarm flag k, in the same order as the six alarm lamps. The five-flag reply
        /// form uses only the first five entries.
        /// </summary>
        private string[] alarmStr = new string[]{"Over Current Alarm!","Current Imbalance Alarm!", "Over Temperature Alarm!", 
            "Input power Over the Limit Alarm!","Output VSWR Overthe Limit Alarm!","General Alarm!" };

        private decimal cuFreqValue = (decimal)18.00;
        private decimal cuAttValue = 0;

        /// <summary>
        /// True shows °C, dBm and dBm; false shows °F, W and mW. The unit buttons flip these flags.
        /// </summary>
        private bool tempType = true;
        private bool outputPowerType = true;
        private bool inputPwrType = true;
        /// <summary>
        /// Holds both unit forms of the last reading, so a unit button can switch the display at
        /// once without waiting for the next poll. The value is "--" before the first reading and
        /// "-/-" after an out-of-range one.
        /// </summary>
        private string outputPowerValueDBm = "--";
        private string outputPowerValueW = "--";
        private string inputPowerValueDBm = "--";
        private string inputPowerValuemW = "--";

        /// <summary>
        /// Guards only the write of finishQuery inside the polling loop.
        /// </summary>
        private readonly object lockObj = new object();
        

        /// <summary>
        /// Records whether polling was running before a menu dialog took over the port, so the
        /// dialog's handler can restart polling afterwards.
        /// </summary>
        private bool oldStartQuery = false;
        private bool connect = false;

        /// <summary>
        /// Set to false when a polling pass starts, set to true after each step that completes, and
        /// set to true again when the polling loop exits.
        /// </summary>
        private volatile bool finishQuery = false;

        public WorkSpace()
        {
            Console.WriteLine(1);
            InitializeComponent();
            Console.WriteLine(1);
            // The window title and the image paths below come from the shared SystemPrameters
            // settings.
            Title = SystemPrameters.SoftName;

            vm = new WorkViewModel();
            this.DataContext = vm;
            // Each image path is made relative to the working directory by putting "." in front of
            // the configured path.
            vm.LogoPath = "." + SystemPrameters.LogoPath;
            

            
            vm.SoftIcoPath = "." + SystemPrameters.SoftIconPath;
            Console.WriteLine(vm.SoftIcoPath);
            vm.Version = SystemPrameters.Version;
            vm.RfImagePath = "." + SystemPrameters.RfOffImagePath;
            vm.LedImagePath = "." + SystemPrameters.LedOffImagePath;
            // All six alarm lamps start with the LED-off image. Alarm step 9 of the first polling
            // pass replaces it with the blue or red light.
            vm.CurrentAlarm = "." + SystemPrameters.LedOffImagePath;
            vm.CurrentImbalancAlarm = "." + SystemPrameters.LedOffImagePath;
            vm.TemperatureAlarm = "." + SystemPrameters.LedOffImagePath;
            vm.InputPowerAlarm = "." + SystemPrameters.LedOffImagePath;
            vm.OutputVSWRAlarm = "." + SystemPrameters.LedOffImagePath;
            vm.GeneralAlarm = "." + SystemPrameters.LedOffImagePath;
            vm.ClearImagePath = "." + SystemPrameters.ClearImagePath;
            vm.SaveImagePath = "." + SystemPrameters.SaveImagePath;
            vm.HelpImagePath = "." + SystemPrameters.HelpImagePath;
            vm.FreqImagePath = "." + SystemPrameters.FreqImagePath;
            vm.AttenuationImagePath = "." + SystemPrameters.AttenImgaPath;
            vm.LockImagePath = "." + SystemPrameters.LockImagePath;
            // Positions 2 and 3 of CurrentDeviceInfos supply the part and serial numbers. The
            // array must hold at least four entries, or the constructor throws.
            vm.PN = SystemPrameters.CurrentDeviceInfos[2];
            vm.SN = SystemPrameters.CurrentDeviceInfos[3];
            // ControlInfo shows "port : baud" for the serial transport and "IP : port" for TCP.
            vm.ControlModel = (SignalProcesser.Usb ? "USB" : "Ethernet");
            vm.ControlInfo = (SignalProcesser.Usb ?
                (SignalProcesser.CurrentSerielPortName
                + " : " + SignalProcesser.CurrentBaudrate)
                : (SignalProcesser.CurrentProductIP + " : " + SignalProcesser.CurrentProductPort));
            vm.TempUnit = "°C";
            vm.OutputPowerUnit = "dBm";
            
            // These two background colours are what the polling step writes back for output power,
            // so the buttons keep a steady look.
            vm.OutputPowerBtnBKColor = "#B6DAE9";// gray#E3E3E3 blue#B6DAE9
            vm.InputPowerBtnBKColor = "#CEE0F4";// gray#E3E3E3 blue#CEE0F4
            vm.InputPowerUnit = "dBm";

            // The ALC/AGC panel stays hidden until setAgcStatus sees AGC switched on.
            vm.AGC_ALCVisibility = false;

            // Every move of the window is copied into SystemPrameters.CurrentWindowLeft and
            // CurrentWindowTop.
            LocationChanged += WorkSpace_LocationChanged;
            
            rfStatus = false;

            /* Control the validity of some functions
             * 
             */
            if (!EMCWorkParameters.AGC_BTN_ENABLE)
            {
                Console.WriteLine("132AGC is not enable");
                // The same EMCWorkParameters flags also gate polling steps 3, 6, 7 and 8. A
                // disabled feature therefore gets a disabled button and greyed text here, and is
                // never queried.
                _GainLock_btn.IsEnabled = false;
            }
            if(!EMCWorkParameters.VSWR_ENABLE)
            {
                _vswrBtn.IsEnabled = false;
                vm.OutputVSWRTextBF = "gray";
                vm.OutputVSWRValueBF = "gray";
            }
            if (!EMCWorkParameters.INPOWER_ENABLE)
            {
                vm.InputPWTextBF = "gray";
                vm.InputPWValueBF = "gray";
                _inputPWBtn.IsEnabled = false;
            }
            if (!EMCWorkParameters.ALC_BTN_ENABLE)
            {
                _PowerLock_btn.IsEnabled = false;
            }
            


            // With false as the first argument the 45.00 value is not used. The call only sets
            // ALC_ENABLE to false, sets ALCorAGC to true and hides the ALC/AGC panel before the
            // first reading.
            setAlcCtlStatus(false, (decimal)45.00);  // 初始化厂家测试值

            // The file is opened before the connection, so "Start Reading Real-Time Data!" and
            // "Device Connected!" reach the record file as well as the list.
            createAndOpenRecordFile();

            // 连接设备
            connect_btn_click(null, null);

            // These are static fields that outlive any one window. Clearing them here prevents a
            // pending request from a previous window from pausing the new polling thread.
            EMCWorkParameters.PauseQuery = false;
            EMCWorkParameters.PausedQuery = false;
            // If opening fails, openCurrConnect calls back_btn_click, which sets allStop and
            // closes the window. The helper thread below is still started and its loops then exit
            // at once.
            openCurrConnect();

            // queryFreqAndAttRange marshals its work to the UI thread. Starting it from a separate
            // thread lets the constructor return first, and the range query runs once the UI
            // thread is free.
            Thread initialQuery = new Thread(new ParameterizedThreadStart(initialThread));
            initialQuery.Start("str2");

            // Invoke from the UI thread runs the delegate inline, so the first tab is selected
            // before the constructor returns.
            this.Dispatcher.Invoke((Action)(() =>
            {
                _tabControl.SelectedIndex = 0;
            }));
        }

        /// <summary>
        /// Fixes the start order: both range readings are finished, or have failed silently, before
        /// any polling or operation traffic begins on the same port or socket.
        /// </summary>
        private void initialThread(object str)
        {
            queryFreqAndAttRange();

            // The string arguments passed to Start are ignored by both thread methods.
            queryThread = new Thread(new ParameterizedThreadStart(threadStart));
            queryThread.Start("str");

            Thread operationThread = new Thread(new ParameterizedThreadStart(operationWaitThread));
            operationThread.Start("str1");
        }

        /// <summary>
        /// Each pass of the outer loop runs ten steps, one device reading per step. The outer sleep
        /// is 100 ms and each step sleeps another 100 ms, so a full pass takes about 1.1 s plus the
        /// device I/O. Each step ends in a Dispatcher.Invoke that updates the view model.
        /// </summary>
        public void threadStart(object obj)
        {
            // recValue is used only by step 5 and dfAlcStatus only by step 3. Both are declared
            // outside the loop so the step lambdas can read them.
            decimal recValue = 0;
            int currExceptionCount = 0;
            decimal dfAlcStatus = 0;
            while (!allStop)
            {
                Console.WriteLine(string.Format("Current Thread ID: {0}", Thread.CurrentThread.ManagedThreadId));
                Thread.Sleep(100);
                // The count is reset on every pass, so the threshold of five in the catch block
                // counts failures within a single ten-step pass.
                currExceptionCount = 0;
                // 如果需要发送数据，会等待除本次读取数据以外的数据读取完成，队列串行执行
                if (startQuery)
                {
                    finishQuery = false;

                    Console.WriteLine("start query");
                    // The if-chain selects by i, so the steps run in numeric order 0 to 9, even
                    // though the branch for 9 is written before the branch for 6.
                    for (int i = 0; i < 10; i++)
                    {
                        // Checking here lets a disconnect stop polling within one step instead of
                        // waiting for the whole pass.
                        if (!startQuery)
                        {
                            // 停止循环
                            break;
                        }

                        // 操作信号出现时先等待操作的线程执行完成
                        while (EMCWorkParameters.PauseQuery)
                        {
                            // While a request is pending, this thread sits between steps and
                            // signals through PausedQuery that the link is idle.
                            // operationWaitThread spins until it sees that signal and only then
                            // sends its command.
                            Thread.Sleep(10);
                            EMCWorkParameters.PausedQuery = true;
                        }
                        // Runs only after operationWaitThread has cleared PauseQuery, so the next
                        // request has to wait for a fresh idle signal.
                        EMCWorkParameters.PausedQuery = false;

                        Thread.Sleep(100);

                        try
                        {
                            if (i == 0)
                            {
                                // Output status //
                                rfStatus = (SignalProcesser.Usb ? usbLan.emcBenchtopAmplifier.getOutputStatusUSB(SignalProcesser.SerialPort) : usbLan.emcBenchtopAmplifier.getOutputStatusTCP(SignalProcesser.TcpSocket));
                                // The RF image is refreshed only while rfBtn is enabled. As long
                                // as the alarm step keeps the button disabled, its disabled-light
                                // image stays on screen.
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    if (rfBtn.IsEnabled)
                                    {
                                        vm.RfImagePath = (rfStatus ? ("." + SystemPrameters.RfOnImagePath) : ("." + SystemPrameters.RfOffImagePath));
                                    }
                                }));
                            }
                            else if (i == 1)
                            {
                                // Frequency //
                                string recValueStr = "";
                                // Shown with three decimals in the current culture. The set
                                // commands format their numbers with the invariant culture
                                // instead.
                                recValueStr = (SignalProcesser.Usb ? usbLan.emcBenchtopAmplifier.getFrequencyUSB(SignalProcesser.SerialPort).ToString("F3") :
                                    usbLan.emcBenchtopAmplifier.getFrequencyTCP(SignalProcesser.TcpSocket).ToString("F3"));
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    vm.Frequency = (recValueStr);
                                }));
                            }
                            else if (i == 2)
                            {
                                // Output Power //
                                decimal outputpower = (SignalProcesser.Usb ? usbLan.emcBenchtopAmplifier.getOutputPowerUSB(SignalProcesser.SerialPort) : usbLan.emcBenchtopAmplifier.getOutputPowerTCP(SignalProcesser.TcpSocket));
                                // Both branches use the same colour, so the output-power button
                                // background does not change whatever the reading.
                                string backColor = "";
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    // A reading outside MinPowerout to MaxPowerout replaces both
                                    // cached unit strings with "-/-". The button that switches to
                                    // watts then shows "-/-" too.
                                    if (outputpower < EMCWorkParameters.MinPowerout || outputpower > EMCWorkParameters.MaxPowerout)
                                    {
                                        vm.OutputPower = "-/-";
                                        outputPowerValueDBm = "-/-";
                                        outputPowerValueW = "-/-";
                                        backColor = "#B6DAE9";
                                        vm.OutputPowerBtnBKColor = backColor;
                                    }
                                    else
                                    {
                                        backColor = "#B6DAE9";
                                        double wUnit = Convert.ToDouble(outputpower);
                                        // Converts dBm to watts as 10^(dBm/10 − 3). For example,
                                        // 40 dBm gives 10^(4 − 3) = 10.0 W, and 50 dBm gives 100.0
                                        // W.
                                        wUnit = Math.Pow(10, wUnit / 10 - 3);

                                        outputPowerValueDBm = outputpower.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                                        outputPowerValueW = wUnit.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);

                                        // This nested Invoke already runs on the UI thread, so it
                                        // executes inline and adds no queuing.
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            if (outputPowerType)
                                            {
                                                vm.OutputPower = outputPowerValueDBm;
                                            }
                                            else
                                            {
                                                vm.OutputPower = outputPowerValueW;
                                            }
                                            vm.OutputPowerBtnBKColor = backColor;
                                        }));
                                    }
                                }));

                            }
                            else if (i == 3)
                            {
                                // ALC Status //
                                if (EMCWorkParameters.ALC_BTN_ENABLE)
                                {
                                    // The returned bool is the ALC on/off state, and the out value
                                    // is the ALC level. setAlcCtlStatus then marks ALC as the
                                    // active mode and updates the ALC text.
                                    bool next = (SignalProcesser.Usb ? usbLan.emcBenchtopAmplifier.getAlcStatusUSB(SignalProcesser.SerialPort, out dfAlcStatus) :
                                    usbLan.emcBenchtopAmplifier.getAlcStatusTCP(SignalProcesser.TcpSocket, out dfAlcStatus));
                                    setAlcCtlStatus(next, dfAlcStatus);
                                }
                            }
                            else if (i == 4)
                            {
                                // Attenuation //
                                string recValueStr = (SignalProcesser.Usb ? usbLan.emcBenchtopAmplifier.getAttenuationUSB(SignalProcesser.SerialPort).ToString("F1") :
                                    usbLan.emcBenchtopAmplifier.getAttenuationTCP(SignalProcesser.TcpSocket).ToString("F1"));
                                // Attenuation is shown to one decimal place.
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    vm.Attenuation = (recValueStr);
                                }));
                            }
                            else if (i == 5)
                            {
                                // Temperature //
                                recValue = (SignalProcesser.Usb ? usbLan.emcBenchtopAmplifier.getTemperatureUSB(SignalProcesser.SerialPort) :
                                    usbLan.emcBenchtopAmplifier.getTemperatureTCP(SignalProcesser.TcpSocket));
                                // The device value is taken as °C and converted with ×1.8 + 32
                                // when °F is selected. For example, 25.0 gives 77.0 °F.
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    if (tempType)
                                    {
                                        vm.Temperature = (recValue.ToString("F1"));
                                        vm.TempUnit = "°C";
                                    }
                                    else
                                    {
                                        vm.Temperature = ((recValue * Convert.ToDecimal(1.8) + 32).ToString("F1"));
                                        vm.TempUnit = "°F";
                                    }
                                }));
                            }
                            else if (i == 9)
                            {
                                /* Query Alarm */
                                string str = (SignalProcesser.Usb ? usbLan.emcBenchtopAmplifier.getAlarmUSB(SignalProcesser.SerialPort) :
                                    usbLan.emcBenchtopAmplifier.getAlarmTCP(SignalProcesser.TcpSocket));
                                // The lamp called green here uses the blue-light image. The
                                // disabled image replaces the RF button image while any alarm is
                                // set.
                                string greenLight = "." + SystemPrameters.BlueLightImagePath;
                                string redLight = "." + SystemPrameters.RedLightImagePath;
                                string disableLight = "." + SystemPrameters.RFdisableImagePath;

                                // The reply length picks one of two formats. Longer than nine
                                // characters, it is read as six comma-separated flags. Otherwise
                                // it is read as five dot-separated flags. For example,
                                // "0,0,1,0,0,0" has 11 characters, so it takes the comma form and
                                // lights the temperature lamp red. "0.0.0.0.0" has 9 characters
                                // and takes the dot form.
                                if (str.Length > 9)
                                {
                                    string[] alarmstr = str.Split(',');
                                    bool[] alarm = new bool[6];
                                    bool rfFlag = false;
                                    for (int k = 0; k < 6; k++)
                                    {
                                        // Only the exact token "1" counts as an active alarm. A
                                        // reply with fewer tokens throws here and counts as a
                                        // failed step.
                                        alarm[k] = (alarmstr[k] == "1");
                                        if (alarm[k])
                                        {
                                            rfFlag = true;
                                        }
                                    }

                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        vm.CurrentAlarm = alarm[0] ? redLight : greenLight;
                                        vm.CurrentImbalancAlarm = alarm[1] ? redLight : greenLight;
                                        vm.TemperatureAlarm = alarm[2] ? redLight : greenLight;
                                        vm.InputPowerAlarm = alarm[3] ? redLight : greenLight;
                                        vm.OutputVSWRAlarm = alarm[4] ? redLight : greenLight;
                                        vm.GeneralAlarm = alarm[5] ? redLight : greenLight;
                                    }));

                                    // Any active alarm disables the RF button and shows the
                                    // disabled image. A pass with no alarms enables the button
                                    // again.
                                    if (rfFlag)
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            rfBtn.IsEnabled = false;
                                            vm.RfImagePath = disableLight;

                                        }));
                                    }
                                    else
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            rfBtn.IsEnabled = true;
                                        }));
                                    }

                                    // An alarm that stays active is logged again on every pass,
                                    // which adds roughly one line per alarm every 1.1 s.
                                    for (int k = 0; k < 6; k++)
                                    {
                                        if (alarm[k])
                                        {
                                            addRecordToStrCtl(alarmStr[k]);
                                        }
                                    }
                                }
                                else
                                {
                                    // In the five-flag form, rfFlag builds up inside the loop and
                                    // the button is set on every iteration. Once a flag is "1",
                                    // the later iterations keep the button disabled, so the last
                                    // iteration decides the outcome.
                                    string[] alarmstr = str.Split('.');
                                    bool[] alarm = new bool[5];
                                    bool rfFlag = false;
                                    for (int k = 0; k < 5; k++)
                                    {
                                        alarm[k] = (alarmstr[k] == "1");
                                        if (alarm[k])
                                            rfFlag = true;
                                        if (rfFlag)
                                        {
                                            this.Dispatcher.Invoke((Action)(() =>
                                            {
                                                rfBtn.IsEnabled = false;
                                                vm.RfImagePath = disableLight;
                                            }));
                                        }
                                        else
                                        {
                                            this.Dispatcher.Invoke((Action)(() =>
                                            {
                                                rfBtn.IsEnabled = true;
                                            }));
                                        }
                                    }
                                    // The five-flag form has no general alarm, so that lamp is
                                    // always shown blue here.
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        vm.CurrentAlarm = alarm[0] ? redLight : greenLight;
                                        vm.CurrentImbalancAlarm = alarm[1] ? redLight : greenLight;
                                        vm.TemperatureAlarm = alarm[2] ? redLight : greenLight;
                                        vm.InputPowerAlarm = alarm[3] ? redLight : greenLight;
                                        vm.OutputVSWRAlarm = alarm[4] ? redLight : greenLight;
                                        vm.GeneralAlarm = greenLight;
                                    }));
                                    for (int k = 0; k < 5; k++)
                                    {
                                        if (alarm[k])
                                        {
                                            addRecordToStrCtl(alarmStr[k]);
                                        }
                                    }
                                }

                            }
                            else if (i == 6)
                            {
                                // InputPower
                                if (EMCWorkParameters.INPOWER_ENABLE)
                                {
                                    // Trailing NUL characters are removed so the string parses as
                                    // a number. If parsing still fails inside the Invoke, the
                                    // exception is rethrown on this thread and counted by the
                                    // catch block.
                                    string inpower = "";
                                    inpower = (SignalProcesser.Usb ? usbLan.emcBenchtopAmplifier.getInputPowerUSB(SignalProcesser.SerialPort) :
                                    usbLan.emcBenchtopAmplifier.getInputPowerTCP(SignalProcesser.TcpSocket));
                                    inpower = inpower.Trim('\0');
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        // The range check and the mW conversion both read the
                                        // device's value in the invariant culture. Example: -10
                                        // dBm gives 10^(-10/10) = 0.1 mW.
                                        if (Convert.ToDecimal(inpower, System.Globalization.CultureInfo.InvariantCulture) >= EMCWorkParameters.MinInpower && Convert.ToDecimal(inpower, System.Globalization.CultureInfo.InvariantCulture) <= EMCWorkParameters.MaxInpower)
                                        {
                                            double wUnit = Convert.ToDouble(inpower, System.Globalization.CultureInfo.InvariantCulture);
                                            wUnit = Math.Pow(10, wUnit / 10);
                                            // The dBm text is kept exactly as the device sent it.
                                            // Only the mW form is reformatted, to one decimal
                                            // place.
                                            inputPowerValueDBm = inpower;
                                            inputPowerValuemW = wUnit.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                                            if (inputPwrType)
                                            {
                                                vm.InputPower = inputPowerValueDBm;
                                            }
                                            else
                                            {
                                                vm.InputPower = inputPowerValuemW;
                                            }
                                        }
                                        else
                                        {
                                            // For an out-of-range reading, both cached forms take
                                            // the "-/-" text, so switching units keeps showing it.
                                            vm.InputPower = "-/-";
                                            inputPowerValueDBm = vm.InputPower;
                                            inputPowerValuemW = vm.InputPower;
                                        }
                                    }));
                                }
                            }
                            else if (i == 7)
                            {
                                // OutputVSWR Value
                                if(EMCWorkParameters.VSWR_ENABLE)
                                {
                                    // The VSWR reply string is displayed without any parsing.
                                    string vswr = (SignalProcesser.Usb ? usbLan.emcBenchtopAmplifier.getOutputVswrUSB(SignalProcesser.SerialPort) :
                                        usbLan.emcBenchtopAmplifier.getOutputVswrTCP(SignalProcesser.TcpSocket));
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        vm.OutputVSWR = vswr;
                                    }));
                                }
                            }
                            else if (i == 8)
                            {
                                // AGC

                                if (EMCWorkParameters.AGC_BTN_ENABLE)
                                {
                                    // The two out values go straight into shared EMCWorkParameters
                                    // fields. Only newValueAGC is passed on to update the AGC
                                    // display.
                                    bool stus = SignalProcesser.Usb ?
                                        usbLan.emcBenchtopAmplifier.GetAGCUSB(SignalProcesser.SerialPort, out EMCWorkParameters.newValueAGC, out EMCWorkParameters.newCuGain) :
                                    usbLan.emcBenchtopAmplifier.GetAGCTCP(SignalProcesser.TcpSocket, out EMCWorkParameters.newValueAGC, out EMCWorkParameters.newCuGain);

                                    setAgcStatus(stus, EMCWorkParameters.newValueAGC);
                                }
                            }
                            else
                            {

                            }
                            // Marks the step as finished. It is not reached when the step threw.
                            lock (lockObj)
                            {
                                finishQuery = true;
                            }
                        }
                        catch (Exception)
                        {
                            // When the fifth failure within one pass happens while the window is
                            // still open, the step that just failed is logged and
                            // connect_btn_click toggles polling off. The next check of startQuery
                            // then ends the pass. For example, if steps 3 to 7 all throw, the
                            // fifth failure is at step 7, so hintStr[7], the VSWR message, is
                            // logged and shown.
                            currExceptionCount++;
                            if (!allStop && currExceptionCount >= 5)
                            {
                                addRecordToStrCtl(hintStr[i]);
                                connect_btn_click(null, null);
                                ErrorDeal.Error = hintStr[i];
                            }
                        }
                    }

                    Console.WriteLine("Query thread end!");
                }
                else
                {
                    // While polling is off, this flag stays true, so a request made while
                    // disconnected is carried out without waiting.
                    EMCWorkParameters.PausedQuery = true;
                }
            }

            // Reached only after allStop has ended the outer loop.
            finishQuery = true;
        }

        /// <summary>
        /// Checks every 10 ms for a request. When PauseQuery is set, it waits for the polling
        /// thread's idle signal, runs the operation chosen by operationType, then clears PauseQuery
        /// so polling resumes. The values sent are read from the EMCWorkParameters fields at the
        /// moment each command is built.
        /// </summary>
        public void operationWaitThread(object obj)
        {
            while(!allStop)
            {
                if (EMCWorkParameters.PauseQuery)
                {
                    // 需要等待暂停完查询线程再进行控制
                    while (!EMCWorkParameters.PausedQuery)
                    {
                        // If polling is in the middle of a step, this wait lasts until that step
                        // ends: up to its 100 ms sleep plus the device exchange.
                        Thread.Sleep(10);
                    }

                    switch (operationType)
                    {
                        case 0:
                            // No operation //
                            break;
                        case 1:
                            {
                                // RF Output turn on/off//
                                vm.RfImagePath = (rfStatus ? ("." + SystemPrameters.RfOnImagePath) : ("." + SystemPrameters.RfOffImagePath));
                                bool stus = false;
                                string recStr = "";
                                try
                                {
                                    // Requests the opposite of the current state. For example,
                                    // with rfStatus true the command is "EMC:SetOutputStatus 0;"
                                    // and the expected reply is exactly "SS:0".
                                    string str = "EMC:SetOutputStatus " + (rfStatus ? "0" : "1") + ";";
                                    if (SignalProcesser.Usb)
                                    {
                                        stus = SignalProcesser.sendStrCOM(SignalProcesser.SerialPort, str);
                                        Thread.Sleep(10);
                                        stus &= SignalProcesser.receiveStrCOM(SignalProcesser.SerialPort, out recStr);
                                        recStr = recStr.Trim('\0');
                                    }
                                    else
                                    {
                                        stus = SignalProcesser.sendStrTCP(SignalProcesser.TcpSocket, str);
                                        Thread.Sleep(10);
                                        // Reads up to three times and keeps the first reply that
                                        // is not empty. If all three are empty, the status is the
                                        // send result, and the reply comparison below then makes
                                        // it false.
                                        for (int i = 0; i < 3; i++)
                                        {
                                            bool retStatus = SignalProcesser.receiveStrTCP(SignalProcesser.TcpSocket, out recStr);
                                            if (recStr.Length > 0)
                                            {
                                                stus &= retStatus;
                                                break;
                                            }
                                        }
                                    }
                                    stus &= (recStr == ("SS:" + (rfStatus ? "0" : "1")));
                                }
                                catch
                                {
                                    stus = false;
                                }
                                if (stus)
                                {
                                    // The state is flipped only after the device has echoed the
                                    // requested value.
                                    rfStatus = !rfStatus;
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        vm.RfImagePath = (rfStatus ? ("." + SystemPrameters.RfOnImagePath) : ("." + SystemPrameters.RfOffImagePath));
                                    }));
                                }
                                else
                                {
                                    vm.RfImagePath = (rfStatus ? ("." + SystemPrameters.RfOnImagePath) : ("." + SystemPrameters.RfOffImagePath));
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        ErrorDeal.Error = "Set RF Output Status Error!";
                                    }));
                                }
                                // ON/OFF is read after the flip. On success it names the new
                                // state; on failure it names the state that was kept.
                                addRecordToStrCtl("Set RF-Output " + (rfStatus ? "ON" : "OFF") + (stus ? " Successful!" : " Failed!"));
                            }
                            break;
                        case 2:
                            {
                                //Frequency
                                string valueStr = "EMC:SetFreq " +
                                    (EMCWorkParameters.newValueEMC).ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + ";";

                                // The value is formatted with three decimals in the invariant
                                // culture. For example, 18.5 becomes "EMC:SetFreq 18.500;". The
                                // reply must start with "SF:"; a reply shorter than three
                                // characters throws in Substring and is treated as a failure.
                                string reStr = "";
                                bool next = false;
                                try
                                {
                                    if (SignalProcesser.Usb)
                                    {
                                        next = SignalProcesser.sendStrCOM(SignalProcesser.SerialPort, valueStr);
                                        Thread.Sleep(10);
                                        next &= SignalProcesser.receiveStrCOM(SignalProcesser.SerialPort, out reStr);
                                    }
                                    else
                                    {
                                        next = SignalProcesser.sendStrTCP(SignalProcesser.TcpSocket, valueStr);
                                        Thread.Sleep(10);
                                        for (int i = 0; i < 3; i++)
                                        {
                                            bool retStatus = SignalProcesser.receiveStrTCP(SignalProcesser.TcpSocket, out reStr);
                                            if (reStr.Length > 0)
                                            {
                                                next &= retStatus;
                                                break;
                                            }
                                        }
                                    }

                                    next &= (reStr.Substring(0, 3) == "SF:");
                                }
                                catch
                                {
                                    next = false;
                                }
                                if (next)
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        // On success the frequency display is updated from the
                                        // value that was sent, without waiting for the next poll.
                                        vm.Frequency = (EMCWorkParameters.newValueEMC).ToString("F3");
                                    }));
                                }
                                else
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        ErrorDeal.Error = "Parameters invalid!\r\nThe frequency may be out of the range!";
                                    }));
                                }

                                addRecordToStrCtl("Set Frequency as " +
                                    (EMCWorkParameters.newValueEMC).ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + (next ? "GHz Successful!" : "GHz Failed!"));
                            }
                            break;
                        case 3:
                            {
                                // Attenuation//
                                string valueStr = "EMC:SetATT " +
                                    (EMCWorkParameters.newValueEMC).ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ";";
                                // The command carries one decimal place, for example "EMC:SetATT
                                // 10.0;". The reply must start with "SA:". On success the display
                                // is left as it is until polling step 4 reads it back.
                                string reStr = "";
                                bool next = false;
                                try
                                {
                                    if (SignalProcesser.Usb)
                                    {
                                        next = SignalProcesser.sendStrCOM(SignalProcesser.SerialPort, valueStr);
                                        Thread.Sleep(10);
                                        next &= SignalProcesser.receiveStrCOM(SignalProcesser.SerialPort, out reStr);
                                    }
                                    else
                                    {
                                        next = SignalProcesser.sendStrTCP(SignalProcesser.TcpSocket, valueStr);
                                        Thread.Sleep(10);
                                        for (int i = 0; i < 3; i++)
                                        {
                                            bool retStatus = SignalProcesser.receiveStrTCP(SignalProcesser.TcpSocket, out reStr);
                                            if (reStr.Length > 0)
                                            {
                                                next &= retStatus;
                                                break;
                                            }
                                        }
                                    }
                                    reStr = reStr.Trim('\0');
                                    // A reply starting with "E" (case-insensitive) is the device
                                    // rejecting the value, and the range error is shown for it. An
                                    // empty reply throws here, and the catch records the set as
                                    // failed.
                                    if (string.Compare(reStr.Substring(0, 1), "E", true) == 0)
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            ErrorDeal.Error = "Parameters invalid!\r\nThe attenuation may be out of the range!";
                                        }));
                                    }
                                    // An "E" reply also fails this prefix check. Such a set
                                    // therefore shows the range error and is logged as failed.
                                    next &= (reStr.Substring(0, 3) == "SA:");
                                }
                                catch
                                {
                                    next = false;
                                }

                                addRecordToStrCtl("Set Attenuation as " +
                                    (EMCWorkParameters.newValueEMC).ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + (next ? "dB Successful!" : "dB Failed!"));
                            }
                            break;
                        case 4:
                            {
                                // ALC //
                                string recStr1 = "";
                                // ALC needs two exchanges, in this order: the output power level
                                // ("SOP:" reply), then the ALC on/off status ("SAS:" reply). Both
                                // prefixes must match for the set to count as successful.
                                string recStr2 = "";
                                string valueStr1 = "EMC:SetOutPower " +
                                    (EMCWorkParameters.newValueEMC).ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ";";
                                string valueStr2 = "EMC:SetAlcStatus " +
                                    (EMCWorkParameters.newAlcStatusEMC ? "1" : "0") + ";";
                                string valueStr = valueStr1 + "\r\n" + valueStr2;
                                bool next = false;
                                try
                                {
                                    if (SignalProcesser.Usb)
                                    {
                                        next = SignalProcesser.sendStrCOM(SignalProcesser.SerialPort, valueStr1);
                                        Thread.Sleep(10);
                                        next &= SignalProcesser.receiveStrCOM(SignalProcesser.SerialPort, out recStr1);

                                        Thread.Sleep(10);
                                        // On the serial path, this assignment replaces the first
                                        // exchange's result instead of combining with it. The
                                        // first command is then judged only by the prefix check on
                                        // recStr1.
                                        next = SignalProcesser.sendStrCOM(SignalProcesser.SerialPort, valueStr2);
                                        Thread.Sleep(10);
                                        next &= SignalProcesser.receiveStrCOM(SignalProcesser.SerialPort, out recStr2);
                                    }
                                    else
                                    {
                                        next = SignalProcesser.sendStrTCP(SignalProcesser.TcpSocket, valueStr1);
                                        Thread.Sleep(10);
                                        for (int i = 0; i < 3; i++)
                                        {
                                            bool retStatus = SignalProcesser.receiveStrTCP(SignalProcesser.TcpSocket, out recStr1);
                                            if (recStr1.Length > 0)
                                            {
                                                next &= retStatus;
                                                break;
                                            }
                                        }
                                        Thread.Sleep(10);
                                        // On the TCP path, the second exchange's result is
                                        // combined with the first one.
                                        next &= SignalProcesser.sendStrTCP(SignalProcesser.TcpSocket, valueStr2);
                                        Thread.Sleep(10);
                                        for (int i = 0; i < 3; i++)
                                        {
                                            bool retStatus = SignalProcesser.receiveStrTCP(SignalProcesser.TcpSocket, out recStr2);
                                            if (recStr2.Length > 0)
                                            {
                                                next &= retStatus;
                                                break;
                                            }
                                        }
                                    }
                                    // A reply to the level command that starts with "E" shows the
                                    // ALC range message. The prefix checks below still decide the
                                    // result.
                                    if (string.Compare(recStr1.Substring(0, 1), "E", true) == 0)
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            ErrorDeal.Error = "Parameters invalid!\r\nThe ALC-Level may be out of the range!";
                                        }));
                                    }
                                    next &= (recStr1.Substring(0, 4) == "SOP:");
                                    next &= (recStr2.Substring(0, 4) == "SAS:");
                                }
                                catch
                                {
                                    next = false;
                                }
                                if (next)
                                {
                                    // On success the display is updated from the values that were
                                    // sent.
                                    setAlcCtlStatus(EMCWorkParameters.newAlcStatusEMC, EMCWorkParameters.newValueEMC);
                                }
                                else
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        ErrorDeal.Error = "Set ALC Status Error!";
                                    }));
                                }
                                addRecordToStrCtl("Set ALC(" + EMCWorkParameters.newValueEMC.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) +
                                    "dBm," + (EMCWorkParameters.newAlcStatusEMC ? "ON" : "OFF") + ")" + (next ? " Successful!" : " Failed!"));
                            }
                            break;
                        case 5:
                            {
                                // setAlcCtlStatus sets ALCorAGC to true and setAgcStatus sets it
                                // to false, so the most recent call decides. While AGC polling is
                                // enabled, step 8 runs after step 3, so each full pass ends with
                                // ALCorAGC false. If it is true, the operation does nothing and
                                // the pause is simply cleared.
                                if (!EMCWorkParameters.ALCorAGC)
                                {
                                    string recStr = "";
                                    // A single command carries both the status and the level, for
                                    // example "EMC:SetAGC 1,20.0;". The waits before reading are
                                    // longer here than in the other operations: 50 ms on serial
                                    // and 100 ms on TCP.
                                    string valueStr = "EMC:SetAGC " +
                                    (EMCWorkParameters.newAgcStatusEMC ? "1" : "0") + "," +
                                    (EMCWorkParameters.newValueEMC).ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ";";

                                    bool next = false;
                                    try
                                    {
                                        if (SignalProcesser.Usb)
                                        {
                                            next = SignalProcesser.sendStrCOM(SignalProcesser.SerialPort, valueStr);
                                            Thread.Sleep(50);
                                            next &= SignalProcesser.receiveStrCOM(SignalProcesser.SerialPort, out recStr);
                                        }
                                        else
                                        {
                                            next = SignalProcesser.sendStrTCP(SignalProcesser.TcpSocket, valueStr);
                                            Thread.Sleep(100);
                                            for (int i = 0; i < 3; i++)
                                            {
                                                bool retStatus = SignalProcesser.receiveStrTCP(SignalProcesser.TcpSocket, out recStr);
                                                if (recStr.Length > 0)
                                                {
                                                    next &= retStatus;
                                                    break;
                                                }
                                            }
                                        }
                                        // A reply starting with "E4" shows the AGC range message.
                                        // The result then still depends on the "AGC:" prefix
                                        // check.
                                        if (string.Compare(recStr.Substring(0, 2), "E4", true) == 0)
                                        {
                                            this.Dispatcher.Invoke((Action)(() =>
                                            {
                                                ErrorDeal.Error = "Parameters invalid!\r\nThe AGC-Level may be out of the range!";
                                            }));
                                        }
                                        next &= (recStr.Substring(0, 4) == "AGC:");
                                    }
                                    catch
                                    {
                                        next = false;
                                    }

                                    if (next)
                                    {
                                        // The UI is refreshed from the newValueEMC that was just
                                        // sent.
                                        setAgcStatus(EMCWorkParameters.newAgcStatusEMC, EMCWorkParameters.newValueEMC);
                                    }
                                    else
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            ErrorDeal.Error = "Set AGC Status Error!";
                                        }));
                                    }
                                    // The record shows the sent value in dB, the requested ON/OFF
                                    // state and the outcome.
                                    addRecordToStrCtl("Set AGC(" + EMCWorkParameters.newValueEMC.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) +
                                        "dB," + (EMCWorkParameters.newAgcStatusEMC ? "ON" : "OFF") + ")" + (next ? " Successful!" : " Failed!"));
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    // resume the data sending and receiving by querythread
                    EMCWorkParameters.PauseQuery = false;

                }
                else
                {
                    // Idle poll interval while no request is pending.
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread, so the polling and operation threads can both call it. With
        /// alcStatus true and a value of 45, the text becomes "ALC ON   45.0 dBm". Both branches
        /// set ALCorAGC to true. The text is cleared only when both ALC and AGC are off.
        /// </summary>
        private void setAlcCtlStatus(bool alcStatus, decimal alcValue)
        {
            this.Dispatcher.Invoke((Action)(() =>
            {
                if (alcStatus)
                {
                    vm.ALC_AGCText = "ALC ON   " + alcValue.ToString("F1") + " dBm";
                    vm.ALCValue = alcValue.ToString("F1");
                    EMCWorkParameters.ALC_ENABLE = true;
                    EMCWorkParameters.ALCorAGC = true;

                }
                else
                {
                    EMCWorkParameters.ALC_ENABLE = false;
                    vm.AGC_ALCVisibility = false;
                    EMCWorkParameters.ALCorAGC = true;
                }
                // Keeps an "AGC ON" text in place when ALC switches off while AGC is still on.
                if (!EMCWorkParameters.ALC_ENABLE && !EMCWorkParameters.AGC_ENABLE)
                    vm.ALC_AGCText = "";

            }));

        }

        private void getAgcStatus(bool agcstatus, decimal agcvalue, decimal CuGain)
        {
            this.Dispatcher.Invoke((Action)(() =>
            {
                if (agcstatus)
                {
                    EMCWorkParameters.agcValue = agcvalue;
                    vm.AGC_ALCVisibility = true;
                    vm.ALC_AGCText = "AGC ON   " + agcvalue.ToString("F1") + " dB";
                    vm.AGCValue = agcvalue.ToString("F1");
                    EMCWorkParameters.AGC_ENABLE = true;
                    EMCWorkParameters.ALCorAGC = false;
                }
                else
                {
                    vm.AGC_ALCVisibility = false;
                    EMCWorkParameters.ALCorAGC = false;
                    EMCWorkParameters.AGC_ENABLE = false;
                }
            }));
        }

        /// <summary>
        /// The AGC counterpart of setAlcCtlStatus. It stores the level in
        /// EMCWorkParameters.agcValue, shows the panel and the "AGC ON   x.x dB" text, and sets
        /// ALCorAGC to false. It is called by polling step 8 and after a successful AGC set.
        /// </summary>
        private void setAgcStatus(bool agcstatus, decimal agcvalue)
        {
            this.Dispatcher.Invoke((Action)(() =>
            {
                if (agcstatus)
                {
                    EMCWorkParameters.agcValue = agcvalue;
                    vm.ALC_AGCText = "AGC ON   " + agcvalue.ToString("F1") + " dB";
                    vm.AGCValue = agcvalue.ToString("F1");
                    EMCWorkParameters.AGC_ENABLE = true;
                    EMCWorkParameters.ALCorAGC = false;
                    vm.AGC_ALCVisibility = true;
                }
                else
                {
                    vm.AGC_ALCVisibility = false;
                    EMCWorkParameters.ALCorAGC = false;
                    EMCWorkParameters.AGC_ENABLE = false;
                }
                // The same rule as for ALC: the text is cleared only when neither mode is on.
                if (!EMCWorkParameters.ALC_ENABLE && !EMCWorkParameters.AGC_ENABLE)
                    vm.ALC_AGCText = "";
            }));
        }

        /// <summary>
        /// The whole body runs on the UI thread, so both range exchanges, including the 10 ms sleep
        /// between them, block the window while they run. A failure is swallowed, which leaves the
        /// range texts and EMCWorkParameters ranges unchanged. Elements 0 and 1 of each range array
        /// form the "Range:  a - b" text.
        /// </summary>
        private void queryFreqAndAttRange()
        {
            this.Dispatcher.Invoke((Action)(() =>
            {
                if (SignalProcesser.Usb)
                {
                    /*
                     * Query the range of frequency.
                     * */
                    try
                    {
                        EMCWorkParameters.FreqRange = usbLan.emcBenchtopAmplifier.getFrequencyRangeUSB(SignalProcesser.SerialPort);
                        vm.FreqRange = "Range:  " + EMCWorkParameters.FreqRange[0].ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + " - " +
                        EMCWorkParameters.FreqRange[1].ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
                        Thread.Sleep(10);
                        /*
                         * Query the range of attenuation
                         */
                        EMCWorkParameters.AttenRange = usbLan.emcBenchtopAmplifier.getAttenuationRangeUSB(SignalProcesser.SerialPort);
                        vm.AttenRange = "Range:  " + EMCWorkParameters.AttenRange[0].ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " - "
                            + EMCWorkParameters.AttenRange[1].ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    /*
                     * Query the range of frequency.
                     * */
                    try
                    {
                        EMCWorkParameters.FreqRange = usbLan.emcBenchtopAmplifier.getFrequencyRangeTCP(SignalProcesser.TcpSocket);
                        vm.FreqRange = "Range:  " + EMCWorkParameters.FreqRange[0].ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + " - " +
                        EMCWorkParameters.FreqRange[1].ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
                        Thread.Sleep(10);
                        /*
                         * Query the range of attenuation
                         */
                        EMCWorkParameters.AttenRange = usbLan.emcBenchtopAmplifier.getAttenuationRangeTCP(SignalProcesser.TcpSocket);
                        vm.AttenRange = "Range:  " + EMCWorkParameters.AttenRange[0].ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " - "
                            + EMCWorkParameters.AttenRange[1].ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                    }
                }
            }));
        }

        /// <summary>
        /// Opens the link for the current transport and stores it in SignalProcesser. A port or
        /// baud string that is not a number throws in Convert.ToInt32 and goes down the same
        /// failure path. That path logs the failure and calls back_btn_click, which closes this
        /// window.
        /// </summary>
        private void openCurrConnect()
        {
            try
            {
                if (SignalProcesser.Usb)
                {
                    SignalProcesser.SerialPort = SignalProcesser.openUSBport(SignalProcesser.CurrentSerielPortName, Convert.ToInt32(SignalProcesser.CurrentBaudrate));
                }
                else
                {
                    SignalProcesser.TcpSocket = SignalProcesser.openConnectTCP(SignalProcesser.CurrentLocalIP, SignalProcesser.CurrentProductIP, Convert.ToInt32(SignalProcesser.CurrentProductPort));
                }
                addRecordToStrCtl("Device Connected!");
                connect = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                ErrorDeal.Error = "Failed To Open Product Connection!";
                addRecordToStrCtl("Device Connect Failed!");
                back_btn_click(null, null);
            }
        }

        /// <summary>
        /// Closes the current link. Errors are only printed to the console, and connect is cleared
        /// only when the close succeeds.
        /// </summary>
        private void closeCurrConnect()
        {
            try
            {
                if (SignalProcesser.Usb)
                {
                    usbLan.commonModule.closeConnectUSB(SignalProcesser.SerialPort);
                }
                else
                {
                    usbLan.commonModule.closeConnectTCP(SignalProcesser.TcpSocket);
                }
                connect = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Creates an "Operation Record" folder under the working directory, and in it a file named
        /// after the current time in yyyy-MM-dd HH.mm.ss form followed by " Record.txt". Dots
        /// replace colons in the time because Windows does not allow colons in file names. Append
        /// mode creates the file if it does not exist. Any failure leaves both fields null.
        /// </summary>
        private void createAndOpenRecordFile()
        {
            string dirPath = null;
            try
            {
                dirPath = Directory.GetCurrentDirectory() + "\\Operation Record";
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                dirPath = dirPath + "\\" + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + " Record.txt";
                DirectoryInfo fen = new DirectoryInfo(dirPath);

                fileRecord = new FileStream(dirPath, FileMode.Append);
                writeRecord = new StreamWriter(fileRecord, Encoding.Default);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Resets the six readouts to "--" after polling stops. The cached unit strings keep their
        /// last values.
        /// </summary>
        private void initAllValue()
        {
            vm.OutputVSWR = "--";
            vm.Temperature = "--";
            vm.InputPower = "--";
            vm.OutputPower = "--";
            vm.Frequency = "--";
            vm.Attenuation = "--";
        }

        /// <summary>
        /// Can be called from any thread, because the body is marshalled to the UI thread. Each
        /// entry has the form "time  text" with a CRLF at the end. The StreamWriter buffers what it
        /// writes, so lines reach the disk when the buffer fills or when the writer is closed. Once
        /// the file has been closed, the write throws into the empty catch and only the list is
        /// updated.
        /// </summary>
        private void addRecordToStrCtl(string strs)
        {
            this.Dispatcher.Invoke((Action)(() =>
            {
                Record record = new Record()
                {
                    Time = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"),
                    Content = strs
                };
                string strr = record.Time + "  " + record.Content + "\r\n";
                try
                {
                    writeRecord.Write(strr);
                }
                catch (Exception)
                {
                }

                vm.Records.Add(record);

                // Scrolls the list so the newest entry is visible.
                var lastItem = _listView.Items[_listView.Items.Count - 1];
                _listView.ScrollIntoView(lastItem);
            }));
        }

        /*************************Button Click Event************************/
        public void back_btn_click(object sender, RoutedEventArgs e)
        {
            // allStop is set first so that both worker loops exit at their next check. "Exit" is
            // logged before the writer is closed, so it reaches the file.
            allStop = true;

            try
            {
                addRecordToStrCtl("Exit");
                writeRecord.Close();
                fileRecord.Close();
            }
            catch
            {
            }

            try
            {
                if (SignalProcesser.Usb)
                {
                    usbLan.commonModule.closeConnectUSB(SignalProcesser.SerialPort);
                }
                else
                {
                    usbLan.commonModule.closeConnectTCP(SignalProcesser.TcpSocket);
                }
            }
            catch
            {

            }

            // The owner's handler runs after the port or socket has been closed.
            if (BackEvent != null)
            {
                BackEvent();
            }
            // Blocks the UI thread for 300 ms before closing. window_closing then sees allStop set
            // and lets the window close without repeating the shutdown.
            Thread.Sleep(300);
            this.Close();
        }

        private void rf_btn_click(object sender, RoutedEventArgs e)
        {
            // Only a request: operationWaitThread carries out the toggle on its own thread once
            // polling pauses.
            EMCWorkParameters.PauseQuery = true;
            operationType = 1;

            gotoRecordTab();
        }

        /// <summary>
        /// Toggles polling based on the button's current text, compared case-insensitively. It is
        /// called from the UI thread on click and from the polling thread after repeated failures.
        /// Dispatcher.Invoke sets the background, so that works from either thread.
        /// </summary>
        private void connect_btn_click(object sender, RoutedEventArgs e)
        {
            // Starting: polling is enabled and the button turns cyan.
            if (string.Equals(vm.ConnectText, "Connect", StringComparison.OrdinalIgnoreCase))
            {
                startQuery = true;
                vm.ConnectText = "Disconnect";
                this.Dispatcher.Invoke((Action)(() =>
                {
                    connect_btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFFF"));
                }));

                addRecordToStrCtl("Start Reading Real-Time Data!");
            }
            else
            {
                startQuery = false;
                vm.ConnectText = "Connect";
                // The 200 ms wait gives the polling thread time to reach its startQuery check
                // before the readouts are cleared, so a late step is less likely to overwrite the
                // "--".
                Thread.Sleep(200);
                addRecordToStrCtl("Stop Reading Real-Time Data!");

                initAllValue();

                this.Dispatcher.Invoke((Action)(() =>
                {
                    LinearGradientBrush lgb = new LinearGradientBrush();
                    lgb.StartPoint = new Point(0, 0);
                    lgb.EndPoint = new Point(1, 0);
                    lgb.GradientStops.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#8E9795"), 0));
                    lgb.GradientStops.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#798784"), 0.8));
                    lgb.GradientStops.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#698781"), 1));
                    connect_btn.Background = lgb;
                }));
            }

            // Every path ends on the record tab so the new log line is visible.
            gotoRecordTab();
        }

        private void SetAtten_btn_click(object sender, RoutedEventArgs e)
        {
            gotoRecordTab();

            // The dialog is seeded with the displayed attenuation text. Only an OK result queues
            // operation 3, which sends EMCWorkParameters.newValueEMC as it stands when the command
            // is built.
            FreqAtteSettingW freqWindow = new FreqAtteSettingW("Attenuation", vm.Attenuation, "dB");
            freqWindow.Owner = this;
            freqWindow.Left = this.Left + this.Width / 2 - freqWindow.Width / 2;
            freqWindow.Top = this.Top + this.Height / 2 - freqWindow.Height / 2;
            freqWindow.ShowDialog();

            if (freqWindow.DialogResult.GetValueOrDefault())
            {
                EMCWorkParameters.PauseQuery = true;
                operationType = 3;
            }
        }

        private void SetFreq_btn_click(object sender, RoutedEventArgs e)
        {
            gotoRecordTab();


            // Same flow as attenuation, with the displayed frequency as the seed. An OK result
            // queues operation 2.
            FreqAtteSettingW freqWindow = new FreqAtteSettingW("Frequency", vm.Frequency, "Ghz");
            freqWindow.Owner = this;
            freqWindow.Left = this.Left + this.Width / 2 - freqWindow.Width / 2;
            freqWindow.Top = this.Top + this.Height / 2 - freqWindow.Height / 2;
            freqWindow.ShowDialog();

            if (freqWindow.DialogResult.GetValueOrDefault())
            {
                EMCWorkParameters.PauseQuery = true;
                operationType = 2;
            }
        }

        private void PowerLock_btn_click(object sender, RoutedEventArgs e)
        {
            gotoRecordTab();

            // ALC and AGC exclude each other: while AGC is reported on, the ALC dialog is not
            // opened.
            if (EMCWorkParameters.AGC_ENABLE)
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    ErrorDeal.Error = "ALC cannot be set when the AGC is ON!";
                }));
            }
            else
            {
                // The dialog is seeded with the current ALC level and on/off state. isAlc true
                // marks it as the ALC variant. An OK result queues operation 4.
                AL_GW al_gw = new AL_GW("ALC Value", vm.ALCValue, "dBm", "Enable ALC", EMCWorkParameters.ALC_ENABLE);
                al_gw.Owner = this;
                al_gw.Left = this.Left + this.Width / 2 - al_gw.Width / 2;
                al_gw.Top = this.Top + this.Height / 2 - al_gw.Height / 2;
                al_gw.isAlc = true;
                al_gw.ShowDialog();

                if (al_gw.DialogResult.GetValueOrDefault())
                {
                    EMCWorkParameters.PauseQuery = true;
                    operationType = 4;
                }
            }
        }

        private void Log_btn_click(object sender, RoutedEventArgs e)
        {
            gotoRecordTab();

            LogWindow logWindow = new LogWindow();
            logWindow.Owner = this;
            logWindow.Left = this.Left + this.Width / 2 - logWindow.Width / 2;
            logWindow.Top = this.Top + this.Height / 2 - logWindow.Height / 2;
            logWindow.ShowDialog();
        }

        private void GainLock_btn_click(object sender, RoutedEventArgs e)
        {
            gotoRecordTab();

            // The mirror of the ALC check: while ALC is on, the AGC dialog is not opened.
            if (EMCWorkParameters.ALC_ENABLE)
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    ErrorDeal.Error = "AGC cannot be set when the ALC is ON!";
                }));
            }
            else
            {
                // The dialog is seeded with the current AGC level and state. An OK result queues
                // operation 5, which still requires ALCorAGC to be false.
                AL_GW al_gw = new AL_GW("AGC Value", vm.AGCValue, "dB", "Enable AGC", EMCWorkParameters.AGC_ENABLE);
                al_gw.Owner = this;
                al_gw.Left = this.Left + this.Width / 2 - al_gw.Width / 2;
                al_gw.Top = this.Top + this.Height / 2 - al_gw.Height / 2;
                al_gw.isAlc = false;
                al_gw.ShowDialog();

                if (al_gw.DialogResult.GetValueOrDefault())
                {
                    EMCWorkParameters.PauseQuery = true;
                    operationType = 5;
                }
            }
        }

        /*** Tab Delegate**/
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }


        /*************** Event ***************/
        private void help_btn_click(object sender, RoutedEventArgs e)
        {
            // The manual is opened by a relative path, so it is looked for in the working
            // directory.
            string pdfPath = "Operation Manual-EMC Benchtop Amplifier.pdf";
            if (!FileProcesser.openPdf(pdfPath))
            {
                Console.WriteLine("Open " + pdfPath + " Failed!");
            }
        }

        private void save_btn_click(object sender, RoutedEventArgs e)
        {
            string fileSavePathName = "";
            // Suggests a name built from the current time plus " alarm", with a .txt filter. The
            // records are written only when saveFilePathName returns false.
            bool ret = FileProcesser.saveFilePathName(DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + " alarm", "Files (*.txt)|*.txt",
                "Save Alarm Information", out fileSavePathName);
            if (!ret)
            {
                try
                {
                    DirectoryInfo fen = new DirectoryInfo(fileSavePathName);

                    // Append mode adds to an existing file of the same name. All current list
                    // records are joined into one string and written in a single call.
                    FileStream jilu = new FileStream(fileSavePathName, FileMode.Append);
                    StreamWriter luru = new StreamWriter(jilu, Encoding.Default);
                    string rest = "";
                    foreach (Record record in vm.Records)
                    {
                        string strr = record.Time + "  " + record.Content + "\r\n";
                        rest += strr;
                    }
                    luru.Write(rest);
                    luru.Close();
                    jilu.Close();
                    ErrorDeal.Success = "Save Alarm Information Successful!";
                }
                catch
                {
                    ErrorDeal.Error = "Save Alarm Information Failed!";
                }
            }
        }

        private void clear_btn_click(object sender, RoutedEventArgs e)
        {
            // Clears only the on-screen list. Lines already written to the record file stay there.
            vm.Records.Clear();
        }

        /// <summary>
        /// Converts the temperature unit. °C or °F
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void temp_btn_clicked(object sender, RoutedEventArgs e)
        {
            // Converts the value already on screen instead of waiting for a new reading. For
            // example, 77.0 °F becomes (77 − 32) × 5 / 9 = 25.0 °C. A display of "--" fails
            // TryParse and is left as it is. The next step 5 overwrites the value from the device
            // reading anyway.
            tempType = !tempType;  //temp click to change the temperature unit
            if (tempType)
            {
                vm.TempUnit = "°C";
                decimal recValue;
                if (decimal.TryParse(vm.Temperature, out recValue))
                    vm.Temperature = ((recValue - 32) * 5 / 9).ToString("F1");
            }
            else
            {
                vm.TempUnit = "°F";
                decimal recValue;
                if (decimal.TryParse(vm.Temperature, out recValue))
                    vm.Temperature = ((recValue * 9 / 5 + 32).ToString("F1"));
            }
        }

        /// <summary>
        /// Converts the output power unit. dBm or W
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void outPWR_btn_click(object sender, RoutedEventArgs e)
        {
            // Switches to the cached string for the other unit without recomputing it.
            outputPowerType = !outputPowerType;
            if (outputPowerType)
            {
                vm.OutputPowerUnit = "dBm";
                vm.OutputPower = outputPowerValueDBm;
            }
            else
            {
                vm.OutputPowerUnit = "W"; //Unit W
                vm.OutputPower = outputPowerValueW;
            }
        }

        /// <summary>
        /// Converts the input power unit. dBm or mW
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inputpower_btn_click(object sender, RoutedEventArgs e)
        {
            // Same switch for input power, between the dBm text as received and the cached mW
            // text.
            inputPwrType = !inputPwrType;
            if (inputPwrType)
            {
                vm.InputPowerUnit = "dBm";
                vm.InputPower = inputPowerValueDBm;
            }
            else
            {
                vm.InputPowerUnit = "mW";
                vm.InputPower = inputPowerValuemW;
            }
        }


        /************************Menu Event************************/
        private void cw_menu_click(object sender, RoutedEventArgs e)
        {
            // Menus that run a dialog on the same link all follow one pattern. They stop polling
            // if it was running and remember that, wait, close the link so the dialog can use it,
            // show the dialog modally, then reopen the link and restart polling.
            CommandWindow cw = new CommandWindow();
            cw.Owner = this;
            cw.Left = this.Left + (this.Width - cw.Width) / 2;
            cw.Top = this.Top + (this.Height - cw.Height) / 2;

            if (startQuery)
            {
                connect_btn_click(null, null);
                oldStartQuery = true;
            }
            else
            {
                oldStartQuery = false;
            }

            // A further 100 ms after the 200 ms wait inside connect_btn_click, so a polling step
            // in progress can finish before the link closes.
            Thread.Sleep(100);
            closeCurrConnect();

            cw.ShowDialog();

            // If reopening fails, openCurrConnect calls back_btn_click and this window closes.
            openCurrConnect();
            if (oldStartQuery)
            {
                connect_btn_click(null, null);
            }
            else
            {
                oldStartQuery = false;
            }
        }

        private void download_menu_clicked(object sender, RoutedEventArgs e)
        {
            // Same stop, close, dialog, reopen and restart pattern as the command window.
            UpgradeHexWindow upw = new UpgradeHexWindow();
            upw.Owner = this;
            upw.Left = this.Left + (this.Width - upw.Width) / 2;
            upw.Top = this.Top + (this.Height - upw.Height) / 2;

            if (startQuery)
            {
                connect_btn_click(null, null);
                oldStartQuery = true;
            }
            else
            {
                oldStartQuery = false;
            }
            Thread.Sleep(100);


            closeCurrConnect();

            upw.ShowDialog();

            openCurrConnect();
            if (oldStartQuery)
            {
                connect_btn_click(null, null);
            }

        }

        private void log_menu_clicked(object sender, RoutedEventArgs e)
        {
            // Same log dialog as the Log button, without switching tabs.
            LogWindow logWindow = new LogWindow();
            logWindow.Owner = this;
            logWindow.Left = this.Left + this.Width / 2 - logWindow.Width / 2;
            logWindow.Top = this.Top + this.Height / 2 - logWindow.Height / 2;
            logWindow.ShowDialog();
        }

        private void Remote_menu_click(object sender, RoutedEventArgs e)
        {
            // The remote manual is opened by a relative path, from the working directory.
            string pdfPath = "Remote Manual.pdf";
            if (!FileProcesser.openPdf(pdfPath))
            {
                Console.WriteLine("Open " + pdfPath + " Failed!");
            }
        }
        private void operation_menu_click(object sender, RoutedEventArgs e)
        {
            // The main operation manual is opened by a relative path, from the working directory.
            string pdfPath = "Operation Manual-main.pdf";
            if (!FileProcesser.openPdf(pdfPath))
            {
                Console.WriteLine("Open " + pdfPath + " Failed!");
            }
        }
        private void fileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // This dialog is shown without pausing polling or closing the link.
            DownloadFiles downloadWindow = new DownloadFiles();
            downloadWindow.Owner = this;
            downloadWindow.Left = this.Left + (this.Width - downloadWindow.Width) / 2;
            downloadWindow.Top = this.Top + (this.Height - downloadWindow.Height) / 2;

            downloadWindow.ShowDialog();
        }

        private void gotoRecordTab()
        {
            // Tab index 1 holds the record list. Index 0 is the tab selected at start-up.
            this.Dispatcher.Invoke((Action)(() =>
            {
                _tabControl.SelectedIndex = 1;
            }));
        }

        private void window_closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // After Back the shutdown has already run, and the window just closes.
            if (allStop) return;
            // The close is held off while shutdown runs, then allowed through by the last line of
            // this method.
            e.Cancel = true;
            allStop = true;

            try
            {
                // Same shutdown steps as back_btn_click, except that the 300 ms wait comes before
                // BackEvent is raised instead of after it.
                addRecordToStrCtl("Exit");
                writeRecord.Close();
                fileRecord.Close();
            }
            catch
            {
            }

            try
            {
                if (SignalProcesser.Usb)
                {
                    usbLan.commonModule.closeConnectUSB(SignalProcesser.SerialPort);
                }
                else
                {
                    usbLan.commonModule.closeConnectTCP(SignalProcesser.TcpSocket);
                }
            }
            catch
            {

            }
            Thread.Sleep(300);
            if (BackEvent != null)
            {
                BackEvent();
            }

            e.Cancel = false;
        }

        private void inspection_menu_clicked(object sender, RoutedEventArgs e)
        {
            // Same stop, close, dialog, reopen and restart pattern as the other device dialogs.
            Inspection ins = new Inspection();
            ins.Owner = this;
            ins.Left = this.Left + this.Width / 2 - ins.Width / 2;
            ins.Top = this.Top + this.Height / 2 - ins.Height / 2;
            if (startQuery)
            {
                connect_btn_click(null, null);
                oldStartQuery = true;
            }
            else
            {
                oldStartQuery = false;
            }

            Thread.Sleep(100);

            closeCurrConnect();
            ins.ShowDialog();

            openCurrConnect();
            if (oldStartQuery)
            {
                connect_btn_click(null, null);
            }
        }

        private void SignalSource_menu_clicked(object sender, RoutedEventArgs e)
        {
            // The serial port is closed directly before anything else. After that the handler
            // follows the same stop, close, dialog, reopen and restart pattern.
            SignalProcesser.SerialPort.Close();
            SignalSource ssw = new SignalSource();
            ssw.Owner = this;
            ssw.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (startQuery)
            {
                connect_btn_click(null, null);
                oldStartQuery = true;
            }
            else
            {
                oldStartQuery = false;
            }
            Thread.Sleep(100);

            closeCurrConnect();
            ssw.ShowDialog();
            openCurrConnect();
            if (oldStartQuery)
            {
                connect_btn_click(null, null);
            }
        }

        private void WorkSpace_LocationChanged(object sender, EventArgs e)
        {
            // Each move stores the window position in the shared SystemPrameters fields.
            SystemPrameters.CurrentWindowLeft = this.Left;
            SystemPrameters.CurrentWindowTop = this.Top;
        }
    }



}
