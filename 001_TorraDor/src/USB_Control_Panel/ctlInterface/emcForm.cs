/*
 * Drives the control window for an amplifier reached over a USB serial port or a TCP socket,
 * chosen by Global.isUSBconnect. The constructor fills the header from Global, opens a timestamped
 * record file and the connection, then starts InitialThread. That thread reads the frequency and
 * attenuation ranges and starts the polling loop and the setting loop. The setting buttons never
 * send anything themselves: each stores a code in operationType and raises Global.pauseQuery, and
 * operationWaitThread sends the matching command once the poll loop has parked. Every status line
 * goes through addRecordToStrCtl to both the record file and the on-screen log, and btBack_Click
 * ends the loops and closes the file and the connection.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;

namespace USB_Control_Panel.ctlInterface
{
    public partial class emcForm : Form
    {
        /// <summary>
        /// The form runs three threads besides the UI: one starts the other two. threadStart polls
        /// the amplifier in a fixed ten-step cycle. operationWaitThread sends one queued setting at
        /// a time. They take turns on the single port or socket through Global.pauseQuery and
        /// Global.pausedQuery, so a set command never interleaves with a poll request.
        /// </summary>
        private bool allStop = false;
        /// <summary>
        /// Code of the pending setting, written by a button handler on the UI thread and read by
        /// operationWaitThread: 1 RF output toggle, 2 frequency, 3 attenuation, 4 ALC level and
        /// state, 5 AGC. It must be set before Global.pauseQuery is raised, because the setting
        /// loop reads it as soon as the poll loop parks.
        /// </summary>
        private int operationType;
        /// <summary>
        /// Indexed by the poll step number i in threadStart, so entry 0 belongs to step 0 (output
        /// status) and entry 9 to step 9 (alarms). Adding or reordering a poll step means keeping
        /// this array in the same order and at least ten long.
        /// </summary>
        private String[] hintStr = { "Get Output Status Failed!", "Get Current Frequency Failed!", "Get Output Power Level Failed!", "Get ALC Status Failed!",
                                        "Get Attenuation Value Failed!","Get Temperature Failed!","Get Input Power Failed!","Get Output VSWR Failed!","Get AGC Status Failed!","Get Current Alarm Failed!"};
        /// <summary>
        /// Indexed by the alarm field position parsed in step 9: field 0 gives "Over Current
        /// Alarm!", field 2 "Over Temperature Alarm!", and field 5 the general alarm, which only
        /// the six-field reply reports.
        /// </summary>
        private String[] alarmStr = { "Over Current Alarm!", "Current Imbalance Alarm!", "Over Temperature Alarm!", "Input power Over the Limit Alarm!", "Output VSWR Overthe Limit Alarm!", "General Alarm!" };
        private bool[] alarmStatus = {false, false, false, false, false, false };
        /// <summary>
        /// Set and cleared only by btStartMonitor_Click; threadStart polls only while it is true
        /// and checks it again before each of its ten steps.
        /// </summary>
        private Boolean startQuery = false;
        /// <summary>
        /// Last RF output state the device confirmed. Step 0 of the poll overwrites it, and case 1
        /// of the setting loop flips it only after a matching "SS:" reply, so the command it builds
        /// always asks for the opposite of this value.
        /// </summary>
        private Boolean rfOutputStatus = false;
        /// <summary>
        /// Last polled frequency and attenuation. The set dialogs receive them as their starting
        /// text, formatted with three and one decimals respectively.
        /// </summary>
        private Decimal cuFreqValue = 18;
        private Decimal cuAttValue = 0;
        /// <summary>
        /// Last polled output power in the device's units; getAgcStatus compares it with
        /// Global.min_powerout to decide whether the gain readout is meaningful.
        /// </summary>
        private decimal outputpower = 0;
        private string get_vswr;

        /// <summary>
        /// Record file and its writer, opened once by createAndOpenRecordFile and closed in
        /// btBack_Click. Both stay null if opening failed, and every writer use is wrapped in a
        /// catch for that case.
        /// </summary>
        System.IO.FileStream fileRecord = null;
        System.IO.StreamWriter writeRecord = null;

        public emcForm()
        {
            InitializeComponent();
            // The poll and setting threads assign control properties directly from their own
            // threads, so the cross-thread check is turned off for the whole application here
            // rather than marshalling each update.
            Control.CheckForIllegalCrossThreadCalls = false;
            tbVer.Text = Global.ver;
            this.Icon = Global.formIco;
            this.Text = Global.formName;
            pbLogo.Size = Global.LogoSize;
            pbLogo.Image = Global.formLogo;
            // Global.deviceCode selects the display name, and the part and serial numbers come
            // from slots 2 and 3 of Global.currDeviceInfos; slot 1 is read later in poll step 6.
            tbDeviceName.Text = Global.deviceName[Global.deviceCode];
            tbPN.Text = Global.currDeviceInfos[2];
            tbSN.Text = Global.currDeviceInfos[3];
            tbCtlModel.Text = (Global.isUSBconnect) ? "USB" : "Ethernet";
            // Shown as port and baud joined by a colon, the same two values that openCurrConnect
            // passes to the USB or TCP opener.
            tbCtlPort.Text = Global.ctlPort + ":" + Global.ctlBaud;
            tbSendStr.Text = "";
            tbRecStr.Text = "";
            rfOutputStatus = false;
            btRFout.Image = Properties.Resources.OFF;
            // Starts the ALC display off with a level of 45, which appears as "45.0 dBm";
            // btALCset_Click later splits that text on the space to prefill its dialog.
            setAlcCtlStatus(false, 45);
            orderStrStatus(false);
            // Opened before the connection attempt so that "Device Connected!" or "Device Connect
            // Failed!" is written to the file as well as shown.
            createAndOpenRecordFile();//打开记录文件
            InitAllValue();
            InitAlarm();
            // Toggles monitoring according to the button's current text, so whether polling starts
            // here depends on the text the button carries after InitializeComponent.
            btStartMonitor_Click(null, null);
            // Both handshake flags are cleared before any worker exists, so the first poll does
            // not wait on a stale pause request.
            Global.pauseQuery = false;
            Global.pausedQuery = false;
            openCurrConnect();
            // A failed connect has already closed the form, and nothing is queried.
            if (IsDisposed) return;
            // The range query and thread start-up run off the UI thread so the window can appear
            // while the first device requests are still pending.
            Thread myThread1 = new Thread(new ParameterizedThreadStart(InitialThread)); //新建线程对象
            myThread1.Start("str2");//启动线程
        }

        private void btBack_Click(object sender, EventArgs e)
        {
            // Set first so threadStart and operationWaitThread leave their while loops before the
            // connection they use is closed below.
            allStop = true;
            try
            {
                // The exit line is written while the writer is still open; if the file was never
                // opened the null writer throws and the catch ignores it.
                this.addRecordToStrCtl("Exit");
                writeRecord.Close();
                fileRecord.Close();//关闭录文件
            }
            catch
            {

            }
            // The same flag that chose how to open the link chooses which close call is made.
            if (Global.isUSBconnect)
            {
                usbLan.commonModule.closeConnectUSB(Global.cuCOMport);
            }
            else
            {
                usbLan.commonModule.closeConnectTCP(Global.cuTCPconnect);
            }
            this.Dispose(); //释放内存，免得c#总留在内存中
            System.Threading.Thread.Sleep(300);
            this.Close();
        }
        //设置频率
        private void btSetFreq_Click(object sender, EventArgs e)
        {
            // Mode 0 of SetFreqAttEMC is frequency, mode 1 attenuation; the current value is
            // passed as text, for example 2.5 becomes "2.500".
            subInterface.SetFreqAttEMC formFreq = new subInterface.SetFreqAttEMC(0, cuFreqValue.ToString("F3"));
            formFreq.ShowDialog();
            if (formFreq.DialogResult == DialogResult.Yes)
            {
                // Queues the frequency setting. Nothing is sent until operationWaitThread sees
                // pauseQuery and the poll loop has answered with pausedQuery.
                operationType = 2;//赋值设置频率，0不操作，1设置射频开关，2设置频率，3设置衰减,4设置ALC状态
                Global.pauseQuery = true;
            }
        }
        //设置衰减
        private void btSetAtt_Click(object sender, EventArgs e)
        {
            subInterface.SetFreqAttEMC formAtt = new subInterface.SetFreqAttEMC(1, cuAttValue.ToString("F1"));
            formAtt.ShowDialog();
            if (formAtt.DialogResult == DialogResult.Yes)
            {
                operationType = 3;//赋值设置衰减，0不操作，1设置射频开关，2设置频率，3设置衰减,4设置ALC状态
                Global.pauseQuery = true;
            }
        }

        //设置ALC
        private void btALCset_Click(object sender, EventArgs e)
        {
            // ALC and AGC are exclusive: when the display is in AGC mode (Global.ALCorAGC false)
            // and AGC reads "ON", the ALC dialog is refused.
            if (Global.ALCorAGC == false && lb_AgcStatus.Text == "ON")
            {
                hintsForm formHint = new hintsForm(Global.formName, "ALC cannot be set when the AGC is ON", Color.Red);
                formHint.ShowDialog();
                return;
            }
            // The dialog is prefilled from the label itself: its RoyalBlue back colour means on,
            // and the number before the first space is the level, so "45.0 dBm" gives "45.0".
            Boolean alcStatus = (lbALCvalue.BackColor == Color.RoyalBlue);
            String alcValue = lbALCvalue.Text.Split(' ')[0];
            subInterface.SetAlcEMC formALCset = new subInterface.SetAlcEMC(alcStatus, alcValue);
            formALCset.ShowDialog();
            if (formALCset.DialogResult == DialogResult.Yes)
            {
                // Queues the ALC setting, which the setting loop sends as two commands, output
                // power level first and ALC state second.
                operationType = 4;//赋值设置ALC状态，0不操作，1设置射频开关，2设置频率，3设置衰减,4设置ALC状态
                Global.pauseQuery = true;
            }
        }
        //查看日志
        private void btReadLog_Click(object sender, EventArgs e)
        {
            subInterface.readLogEMC formReadLog = new subInterface.readLogEMC();
            formReadLog.ShowDialog();
        }
        //查询
        private void btQuery_Click(object sender, EventArgs e)
        {
            subInterface.queryEMC formQuery = new subInterface.queryEMC();
            formQuery.ShowDialog();
        }
        //监测数据线程，定时读取数据并更新
        public void threadStart(object str)
        {
            // Kept outside the while loop so the last temperature survives between cycles.
            decimal temperatureValue=0;
            int errTimes;
            while (!allStop)
            {
                System.Threading.Thread.Sleep(100);
                // Failures are counted per cycle, so up to four steps may fail in one pass of ten
                // and the counter starts over on the next pass.
                errTimes = 0;
                if (startQuery == true)
                {
                    // One cycle reads ten values in the order of i, not in the textual order of
                    // the branches below: step 9, the alarm read, runs last even though its branch
                    // appears before steps 6 to 8.
                    for (int i = 0; i < 10; i++)
                    {
                        // Checked before every step so that stopping the monitor takes effect
                        // within one step instead of at the end of the cycle.
                        if (startQuery == false)
                        {
                            break;
                        }
                        // While a setting is pending this loop parks and keeps pausedQuery true,
                        // which is the signal operationWaitThread waits for; polling resumes only
                        // after that thread clears pauseQuery.
                        while (Global.pauseQuery == true)//正在设置
                        {
                            System.Threading.Thread.Sleep(10);
                            Global.pausedQuery = true;
                        }
                        // Cleared on resuming so a later setting waits until the poll loop has
                        // parked again rather than seeing an old acknowledgement.
                        Global.pausedQuery = false;
                        System.Threading.Thread.Sleep(100);
                        try
                        {
                            if (i == 0)
                            {
                                rfOutputStatus = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.getOutputStatusUSB(Global.cuCOMport) :
                                                                            usbLan.emcBenchtopAmplifier.getOutputStatusTCP(Global.cuTCPconnect);
                                // The ON or OFF picture on the toggle button is refreshed from the
                                // device each cycle, so it also corrects any picture left by the
                                // setting loop.
                                btRFout.Image = (rfOutputStatus) ? Properties.Resources.ON : Properties.Resources.OFF;
                            }
                            else if (i == 1)
                            {
                                cuFreqValue = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.getFrequencyUSB(Global.cuCOMport) :
                                                                            usbLan.emcBenchtopAmplifier.getFrequencyTCP(Global.cuTCPconnect);
                                // Shown with three decimals in the current culture; the set
                                // command in case 2 uses the invariant culture instead.
                                tbFreq.Text = cuFreqValue.ToString("F3");
                            }
                            else if (i == 2)
                            {
                                outputpower = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.getOutputPowerUSB(Global.cuCOMport) :
                                                                        usbLan.emcBenchtopAmplifier.getOutputPowerTCP(Global.cuTCPconnect);
                                Double out_power_W = 0;
                                // Values outside the Global.min_powerout to Global.max_powerout
                                // window are shown as "-/-" instead of a number.
                                if (outputpower < Global.min_powerout || outputpower > Global.max_powerout)
                                {
                                    tbOutPower.Text = "-/-";
                                }
                                else
                                {
                                    out_power_W = Convert.ToDouble(outputpower);
                                    // Converts the reading to watts with 10^(value/10 - 3): a
                                    // reading of 40 gives 10^(4 - 3) = 10, shown as "40.0/10.0".
                                    out_power_W = Math.Pow(10, out_power_W / 10 - 3);
                                    tbOutPower.Text = outputpower.ToString("F1", CultureInfo.InvariantCulture) + "/"+ out_power_W.ToString("F1");
                                }
                            }
                            else if (i == 3)
                            {
                                // Devices without ALC do not answer this request, so the step is
                                // skipped rather than counted as a failure.
                                if (Global.ALC_ENABLE)//如果ALC不使能的时候，这个命令不响应
                                {
                                    decimal alcLevel = 0;
                                    Boolean tmpboolean = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.getAlcStatusUSB(Global.cuCOMport, out alcLevel) :
                                                                            usbLan.emcBenchtopAmplifier.getAlcStatusTCP(Global.cuTCPconnect, out alcLevel);
                                    // A true status switches the panel into ALC mode; a false
                                    // status only updates the ON/OFF text and colour.
                                    setAlcCtlStatus(tmpboolean, alcLevel);
                                }
                            }
                            else if (i == 4)
                            {
                                cuAttValue = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.getAttenuationUSB(Global.cuCOMport) :
                                                                        usbLan.emcBenchtopAmplifier.getAttenuationTCP(Global.cuTCPconnect);
                                tbAtt.Text = cuAttValue.ToString("F1");
                            }
                            else if (i == 5)
                            {
                                temperatureValue = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.getTemperatureUSB(Global.cuCOMport) :
                                                                                    usbLan.emcBenchtopAmplifier.getTemperatureTCP(Global.cuTCPconnect);
                                // Shows Fahrenheit first, then the device value: 25 becomes (25 ×
                                // 1.8 + 32) = "77.0  /  25.0".
                                tb_Temp.Text = (temperatureValue * Convert.ToDecimal(1.8) + 32).ToString("F1") + "  /  " + temperatureValue.ToString("F1");
                            }
                            else if (i == 9)
                            {
                                String alarmInfos = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.getAlarmUSB(Global.cuCOMport) :
                                                                                    usbLan.emcBenchtopAmplifier.getAlarmTCP(Global.cuTCPconnect);
                                // Two reply layouts are accepted. Longer than nine characters
                                // means six comma-separated flags, such as "0,0,1,0,0,0" (eleven
                                // characters), which lights the temperature lamp and logs "Over
                                // Temperature Alarm!". Anything else is split on dots into five
                                // flags.
                                if (alarmInfos.Length > 9)
                                {
                                    String[] alarmStatus = alarmInfos.Split(',');
                                    Boolean[] boolStatus = new Boolean[6];
                                    for (int j = 0; j < 6; j++)
                                    {
                                        // Only the exact text "1" counts as active; any other
                                        // field value leaves the lamp blue. A reply with fewer
                                        // than six fields throws on the index and counts as a step
                                        // failure.
                                        boolStatus[j] = (alarmStatus[j] == "1");
                                    }
                                    ilId.Image = (boolStatus[0] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilIdIm.Image = (boolStatus[1] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilTemp.Image = (boolStatus[2] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilInPower.Image = (boolStatus[3] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilOutVSWR.Image = (boolStatus[4] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilgeneral.Image = (boolStatus[5] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    // Each active flag is logged on every cycle in which it is
                                    // still set, so a standing alarm adds a line per cycle to the
                                    // log and the record file.
                                    for (int j = 0; j < 6; j++)
                                    {
                                        if (boolStatus[j])
                                        {
                                            this.addRecordToStrCtl(alarmStr[j]);
                                        }
                                    }
                                }
                                else
                                {
                                    // Five-field layout, for example "0.1.0.0.0" (nine
                                    // characters), which lights only the current-imbalance lamp;
                                    // it has no general-alarm flag, so that lamp is forced blue.
                                    String[] alarmStatus = alarmInfos.Split('.');
                                    Boolean[] boolStatus = new Boolean[5];
                                    for (int j = 0; j < 5; j++)
                                    {
                                        boolStatus[j] = (alarmStatus[j] == "1");
                                    }
                                    ilId.Image = (boolStatus[0] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilIdIm.Image = (boolStatus[1] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilTemp.Image = (boolStatus[2] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilInPower.Image = (boolStatus[3] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilOutVSWR.Image = (boolStatus[4] == true) ? Properties.Resources.redLight : Properties.Resources.blueLight;
                                    ilgeneral.Image = Properties.Resources.blueLight;
                                    for (int j = 0; j < 5; j++)
                                    {
                                        if (boolStatus[j])
                                        {
                                            this.addRecordToStrCtl(alarmStr[j]);
                                        }
                                    }
                                }
                            }
                            else if (i == 6)
                            {
                                // Skipped on devices without input-power reporting, as with the
                                // ALC and VSWR steps.
                                if (Global.INPOWER_ENABLE)//如果输入功率开关关闭的时候，该命令不响应
                                {
                                    String inpower = "";
                                    inpower = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.getInputPowerUSB(Global.cuCOMport) :
                                                                         usbLan.emcBenchtopAmplifier.getInputPowerTCP(Global.cuTCPconnect);
                                    // The reply may carry trailing NUL characters, which must be
                                    // removed before the decimal parse or it throws.
                                    inpower = inpower.Trim('\0');
                                    // For a device whose info slot 1 is "2" the reading is shown
                                    // unconditionally; otherwise it is shown only inside
                                    // Global.min_inpower to Global.max_inpower and as "-/-"
                                    // outside.
                                    if (Global.currDeviceInfos[1] != "2")
                                    { 
                                        if (Convert.ToDecimal(inpower, CultureInfo.InvariantCulture) >= Global.min_inpower && Convert.ToDecimal(inpower, CultureInfo.InvariantCulture) <= Global.max_inpower)
                                        {
                                            double Inpower_W = Convert.ToDouble(inpower, CultureInfo.InvariantCulture);
                                            // Uses 10^(value/10) without the shift used for output
                                            // power: a reading of 10 gives 10.0 and -10 gives 0.1,
                                            // shown as "-10/0.1".
                                            Inpower_W = Math.Pow(10, Inpower_W / 10);
                                            tb_inpower.Text = inpower + "/" + Inpower_W.ToString("F1");
                                        }
                                        else
                                        {
                                            tb_inpower.Text = "-/-";
                                        }
                                    }
                                    else
                                    {
                                        double Inpower_W = Convert.ToDouble(inpower, CultureInfo.InvariantCulture);
                                        Inpower_W = Math.Pow(10, Inpower_W / 10);
                                        tb_inpower.Text = inpower + "/" + Inpower_W.ToString("F1");
                                    }
                                }
                            }
                            else if (i == 7)
                            {
                                if (Global.VSWR_ENABLE)//如果输出驻波开关关闭的时候，该命令不响应
                                {
                                    get_vswr = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.getOutputVswrUSB(Global.cuCOMport):
                                                                     usbLan.emcBenchtopAmplifier.getOutputVswrTCP(Global.cuTCPconnect);
                                    // The VSWR reply string is displayed as received, with no
                                    // parsing or range check.
                                    tb_vswr.Text = get_vswr;
                                }
                            }
                            else if (i == 8)
                            {
                                if (Global.AGC_ENABLE)//如果AGC不使能的时候，这个命令不响应
                                {
                                    // Both values are written into Global fields through out, not
                                    // into locals of this form.
                                    Boolean tmpboolean = (Global.isUSBconnect) ? usbLan.emcBenchtopAmplifier.GetAGCUSB(Global.cuCOMport, out Global.newValueAGC, out Global.newCuGain) :
                                         usbLan.emcBenchtopAmplifier.GetAGCTCP(Global.cuTCPconnect, out Global.newValueAGC, out Global.newCuGain);
                                    // Passes the Global copies just filled by the out parameters,
                                    // so the setting dialog and this display see the same values.
                                    getAgcStatus(tmpboolean, Global.newValueAGC,Global.newCuGain);//获取当前AGC状态
                                }
                            }
                        }
                        catch
                        {
                            // Any exception from a request or parse lands here, including format
                            // errors in the replies.
                            errTimes++;
                            if (allStop)
                            {
                                break;
                            }
                            // Fewer than five failures in this cycle: the failing step is skipped
                            // and the for loop moves on to the next step without retrying it.
                            if (errTimes < 5)
                            {
                                continue;
                            }

                            // On the fifth failure the message for the current step is logged,
                            // monitoring is switched off through the same toggle the button uses
                            // (startQuery is true here, so it takes the stop branch), a dialog is
                            // shown and the cycle ends.
                            this.addRecordToStrCtl(hintStr[i]);
                            btStartMonitor_Click(null, null);
                            Form formHint = new hintsForm(Global.formName, hintStr[i], Color.Red);
                            formHint.ShowDialog();
                            break;
                        }
                    }
                }
                else
                {
                    // While monitoring is off the poll loop reports itself parked every 100 ms, so
                    // a queued setting is still sent when no polling is running.
                    Global.pausedQuery = true;
                }
            }   //while()
        }            
        //操作线程：当操作数据更新时，操作器件

        public void operationWaitThread(object str)
        {
            while (!allStop)
            {
                // A raised pauseQuery means a button has stored a new operationType; the loop
                // waits for the poll thread's acknowledgement before using the port.
                if (Global.pauseQuery)
                {
                    while (Global.pausedQuery == false)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    Boolean operationStatus;
                    String str1, str2, str3,strtmp;
                    switch (operationType)
                    {
                        // Code 0 sends nothing, but pauseQuery is still cleared after the switch
                        // so polling resumes.
                        case 0://无设置
                            break;
                        case 1://设置射频开关状态
                            // The button picture is flipped before sending so the click shows at
                            // once; the failure branch puts back the picture that matches the
                            // unchanged state.
                            btRFout.Image = (rfOutputStatus) ? Properties.Resources.OFF : Properties.Resources.ON;
                            operationStatus = false;
                            str1 = "";
                            try
                            {
                                // Asks for the opposite of the current state: with rfOutputStatus
                                // false this sends "EMC:SetOutputStatus 1;" and expects exactly
                                // "SS:1" back.
                                tbSendStr.Text = "EMC:SetOutputStatus " + ((!rfOutputStatus) ? "1" : "0") + ";";
                                if (Global.isUSBconnect)
                                {
                                    operationStatus = Global.sendStrCOM(Global.cuCOMport, tbSendStr.Text);
                                    System.Threading.Thread.Sleep(10);
                                    operationStatus &= Global.receiveStrCOM(Global.cuCOMport, out str1);
                                }
                                else
                                {
                                    operationStatus = Global.sendStrTCP(Global.cuTCPconnect, tbSendStr.Text);
                                    System.Threading.Thread.Sleep(10);
                                    // Up to three reads are tried and the first non-empty reply is
                                    // kept; if all three are empty, str1 stays empty and the reply
                                    // comparison below fails.
                                    for (int i = 0; i < 3; i++)//3次读取机会
                                    {
                                        Boolean tmpb = Global.receiveStrTCP(Global.cuTCPconnect, out str1);
                                        if (str1.Length > 0)
                                        {
                                            operationStatus &= tmpb;
                                            break;
                                        }
                                    }
                                }
                                tbRecStr.Text = str1;
                                // The send and receive results alone are not enough: the reply
                                // text must match the requested state or the toggle is treated as
                                // failed.
                                operationStatus &= (tbRecStr.Text == ("SS:" + ((!rfOutputStatus) ? "1" : "0")));
                            }
                            catch
                            {
                                operationStatus = false;
                            }
                            if (operationStatus)
                            {
                                // The stored state changes only after a confirmed reply, so the
                                // next toggle again asks for the opposite of what the device
                                // reported.
                                rfOutputStatus = !rfOutputStatus;
                            }
                            else
                            {
                                btRFout.Image = (rfOutputStatus) ? Properties.Resources.ON : Properties.Resources.OFF;
                                Form hintForm = new hintsForm("USB Control Panel", "Set RF Output Status Error!", Color.Red);
                                hintForm.ShowDialog();
                            }
                            // Logged after the flip, so the text names the state now in force: the
                            // new state on success, the unchanged one on failure.
                            this.addRecordToStrCtl("Set RF-Output " + ((rfOutputStatus) ? "ON" : "OFF") + ((operationStatus) ? " Successful!" : " Failed!"));
                            break;

                        case 2://设置频率
                            // The value is formatted with the invariant culture so the decimal
                            // separator is always a dot, for example 2.5 becomes "EMC:SetFreq
                            // 2.500;".
                            tbSendStr.Text = "EMC:SetFreq " + Global.newValueEMC.ToString("F3",CultureInfo.InvariantCulture) + ";";
                            str1 = "";
                            try
                            {
                                if (Global.isUSBconnect)
                                {
                                    operationStatus = Global.sendStrCOM(Global.cuCOMport, tbSendStr.Text);
                                    System.Threading.Thread.Sleep(10);
                                    operationStatus &= Global.receiveStrCOM(Global.cuCOMport, out str1);
                                }
                                else
                                {
                                    operationStatus = Global.sendStrTCP(Global.cuTCPconnect, tbSendStr.Text);
                                    System.Threading.Thread.Sleep(10);
                                    for (int i = 0; i < 3; i++)//3次读取机会
                                    {
                                        Boolean tmpb = Global.receiveStrTCP(Global.cuTCPconnect, out str1);
                                        if (str1.Length > 0)
                                        {
                                            operationStatus &= tmpb;
                                            break;
                                        }
                                    }
                                }
                                tbRecStr.Text = str1;
                                // A reply starting with "E" in either case is reported as an
                                // out-of-range value; the "SF:" check below then still marks the
                                // setting as failed. An empty reply throws on Substring and is
                                // caught as a failure.
                                if (string.Compare(str1.Substring(0, 1), "E", true) == 0)
                                {
                                    Form hintForm = new hintsForm(Global.formName, "Parameters invalid!\r\nThe frequency may be out of the range!", Color.Red);
                                    hintForm.ShowDialog();
                                }
                                operationStatus &= (tbRecStr.Text.Substring(0, 3) == "SF:");
                            }
                            catch
                            {
                                operationStatus = false;
                            }
                            if (operationStatus)
                            {
                                // On success the display shows the requested value at once instead
                                // of waiting for the next poll.
                                tbFreq.Text = Global.newValueEMC.ToString("F3");
                            }
                            else
                            {
                                Form hintForm = new hintsForm("USB Control Panel", "Set Frequency Error!", Color.Red);
                                hintForm.ShowDialog();
                            }
                            this.addRecordToStrCtl("Set Frequency as " + Global.newValueEMC.ToString("F3",CultureInfo.InvariantCulture) + ((operationStatus) ? "GHz Successful!" : "GHz Failed!"));
                            break;

                        case 3://设置衰减水平
                            // Same pattern as the frequency case, with one decimal: 10 becomes
                            // "EMC:SetATT 10.0;" and the expected reply prefix is "SA:".
                            tbSendStr.Text = "EMC:SetATT " + Global.newValueEMC.ToString("F1",CultureInfo.InvariantCulture) + ";";
                            str1 = "";
                            try
                            {
                                if (Global.isUSBconnect)
                                {
                                    operationStatus = Global.sendStrCOM(Global.cuCOMport, tbSendStr.Text);
                                    System.Threading.Thread.Sleep(10);
                                    operationStatus &= Global.receiveStrCOM(Global.cuCOMport, out str1);
                                }
                                else
                                {
                                    operationStatus = Global.sendStrTCP(Global.cuTCPconnect, tbSendStr.Text);
                                    System.Threading.Thread.Sleep(10);
                                    for (int i = 0; i < 3; i++)//3次读取机会
                                    {
                                        Boolean tmpb = Global.receiveStrTCP(Global.cuTCPconnect, out str1);
                                        if (str1.Length > 0)
                                        {
                                            operationStatus &= tmpb;
                                            break;
                                        }
                                    }
                                }
                                tbRecStr.Text = str1;
                                if (string.Compare(str1.Substring(0, 1), "E", true) == 0)
                                {
                                    Form hintForm = new hintsForm(Global.formName, "Parameters invalid!\r\nThe attenuation may be out of the range!", Color.Red);
                                    hintForm.ShowDialog();
                                }
                                operationStatus &= (tbRecStr.Text.Substring(0, 3) == "SA:");
                            }
                            catch
                            {
                                operationStatus = false;
                            }
                            if (operationStatus)
                            {
                                tbAtt.Text = Global.newValueEMC.ToString("F1");
                            }
                            else
                            {
                                Form hintForm = new hintsForm("USB Control Panel", "Set Attenuation Error!", Color.Red);
                                hintForm.ShowDialog();
                            }
                            this.addRecordToStrCtl("Set Attenuation as " + Global.newValueEMC.ToString("F1",CultureInfo.InvariantCulture) + ((operationStatus) ? "dB Successful!" : "dB Failed!"));
                            break;

                        case 4://设置ALC状态
                            str1 = "";
                            str2 = "";
                            // The level and the state go out as two separate commands, and both
                            // are shown in the send box on two lines.
                            strtmp = "EMC:SetOutPower " + Global.newValueEMC.ToString("F1",CultureInfo.InvariantCulture) + ";";
                            str3 = "EMC:SetAlcStatus " + ((Global.newAlcStatusEMC) ? "1" : "0") + ";";
                            tbSendStr.Text = strtmp + "\r\n" + str3;
                            try
                            {
                                if (Global.isUSBconnect)
                                {
                                    // The second command is sent even if the first failed, because
                                    // each result is and-ed into operationStatus rather than
                                    // ending the sequence.
                                    operationStatus = Global.sendStrCOM(Global.cuCOMport, strtmp);
                                    System.Threading.Thread.Sleep(10);
                                    operationStatus &= Global.receiveStrCOM(Global.cuCOMport, out str1);
                                    System.Threading.Thread.Sleep(10);
                                    operationStatus &= Global.sendStrCOM(Global.cuCOMport, str3);
                                    System.Threading.Thread.Sleep(10);
                                    operationStatus &= Global.receiveStrCOM(Global.cuCOMport, out str2);
                                }
                                else
                                {
                                    operationStatus = Global.sendStrTCP(Global.cuTCPconnect, strtmp);
                                    System.Threading.Thread.Sleep(10);
                                    for (int i = 0; i < 3; i++)//3次读取机会
                                    {
                                        Boolean tmpb = Global.receiveStrTCP(Global.cuTCPconnect, out str1);
                                        if (str1.Length > 0)
                                        {
                                            operationStatus &= tmpb;
                                            break;
                                        }
                                    }
                                    System.Threading.Thread.Sleep(10);
                                    operationStatus &= Global.sendStrTCP(Global.cuTCPconnect, str3);
                                    System.Threading.Thread.Sleep(10);
                                    for (int i = 0; i < 3; i++)//3次读取机会
                                    {
                                        Boolean tmpb = Global.receiveStrTCP(Global.cuTCPconnect, out str2);
                                        if (str2.Length > 0)
                                        {
                                            operationStatus &= tmpb;
                                            break;
                                        }
                                    }
                                }
                                // Trailing NULs are removed from the first reply only before the
                                // two replies are shown together.
                                tbRecStr.Text = str1.TrimEnd('\0') + "\r\n" + str2;
                                // Only the first reply, the power-level one, is checked for an "E"
                                // error prefix.
                                if (string.Compare(str1.Substring(0, 1), "E", true) == 0)
                                {
                                    Form hintForm = new hintsForm(Global.formName, "Parameters invalid!\r\nThe ALC-Level may be out of the range!", Color.Red);
                                    hintForm.ShowDialog();
                                }
                                // Both prefixes must match, "SOP:" for the level and "SAS:" for
                                // the state; a reply shorter than four characters throws and is
                                // caught as a failure.
                                operationStatus &= (str1.Substring(0, 4) == "SOP:");
                                operationStatus &= (str2.Substring(0, 4) == "SAS:");
                            }
                            catch
                            {
                                operationStatus = false;
                            }
                            if (operationStatus)
                            {
                                // On success the ALC display takes the requested state and level,
                                // which also moves the panel into ALC mode when the state is on.
                                setAlcCtlStatus(Global.newAlcStatusEMC, Global.newValueEMC);
                            }
                            else
                            {
                                Form hintForm = new hintsForm("USB Control Panel", "Set ALC Status Error!", Color.Red);
                                hintForm.ShowDialog();
                            }
                            this.addRecordToStrCtl("Set ALC(" + Global.newValueEMC.ToString("F1",CultureInfo.InvariantCulture) + "dBm," + ((Global.newAlcStatusEMC) ? "ON" : "OFF") + ")" + ((operationStatus) ? " Successful!" : " Failed!"));
                            break;

                        case 5://设置AGC状态
                            // When AGC is not supported the case sends nothing and leaves the
                            // display untouched.
                            if (Global.AGC_ENABLE)//如果AGC不使能的时候，这个命令不响应增益设置
                            {
                                str1 = "";
                                // State and level go in one command, for example on with 20
                                // becomes "EMC:SetAGC 1,20.0;".
                                str2 = "EMC:SetAGC " + ((Global.newAgcStatusEMC) ? "1" : "0") + "," + Global.newValueAGC.ToString("F1", CultureInfo.InvariantCulture) + ";";
                                tbSendStr.Text = str2 + "\r\n";
                                try
                                {
                                    if (Global.isUSBconnect)
                                    {
                                        operationStatus = Global.sendStrCOM(Global.cuCOMport, str2);
                                        // The waits before reading are longer here than for the
                                        // other settings, 50 ms on USB and 100 ms on TCP.
                                        System.Threading.Thread.Sleep(50);
                                        operationStatus &= Global.receiveStrCOM(Global.cuCOMport, out str1);
                                    }
                                    else
                                    {
                                        operationStatus = Global.sendStrTCP(Global.cuTCPconnect, str2);
                                        System.Threading.Thread.Sleep(100);
                                        for (int i = 0; i < 3; i++)//3次读取机会
                                        {
                                            Boolean tmpb = Global.receiveStrTCP(Global.cuTCPconnect, out str1);
                                            if (str1.Length > 0)
                                            {
                                                operationStatus &= tmpb;
                                                break;
                                            }
                                        }
                                    }
                                    tbRecStr.Text = str1.TrimEnd('\0') + "\r\n";
                                    // Only a reply starting with "E4" in either case raises the
                                    // range hint; success needs the "AGC:" prefix.
                                    if (string.Compare(str1.Substring(0, 2), "E4", true) == 0)
                                    {
                                        Form hintForm = new hintsForm(Global.formName, "Parameters invalid!\r\nThe AGC-Level may be out of the range!", Color.Red);
                                        hintForm.ShowDialog();
                                    }
                                    operationStatus &= (str1.Substring(0, 4) == "AGC:");

                                }
                                catch
                                {
                                    operationStatus = false;
                                }
                                if (operationStatus)
                                {
                                    // Updates lb_AgcValue, whose colour and text bt_agc_Click
                                    // reads back as the current state.
                                    setAgcStatus(Global.newAgcStatusEMC, Global.newValueAGC);
                                }
                                else
                                {
                                    Form hintForm = new hintsForm("USB Control Panel", "Set AGC Status Error!", Color.Red);
                                    hintForm.ShowDialog();
                                }
                                this.addRecordToStrCtl("Set AGC(" + Global.newValueAGC.ToString("F1", CultureInfo.InvariantCulture) + "dB," + ((Global.newAgcStatusEMC) ? "ON" : "OFF") + ")" + ((operationStatus) ? " Successful!" : " Failed!"));
                            }
                            break;

                    }
                    // Releases the poll loop; it must be cleared on every path, including code 0,
                    // or polling stays parked for good.
                    Global.pauseQuery = false;
                }
                else
                {
                    // Idle wait between checks of pauseQuery.
                    System.Threading.Thread.Sleep(10);
                }
            }   //while()
        }

        //设置ALC控件状态
        private void setAlcCtlStatus(Boolean alcStatus, decimal alcValue)
        {
            // Only an ON status switches the panel to ALC mode, hiding the AGC labels and setting
            // Global.ALCorAGC; an OFF status leaves the current mode and visibility as they are.
            if (alcStatus)
            {
                Global.ALCorAGC = true;
                lb_alc.Text = "ALC Status";
                lb_showGain.Visible = false;
                lb_CuGain.Visible = false;
                lb_AgcStatus.Visible = false;
                lb_AgcValue.Visible = false;

                lbALCvalue.Visible = true;
                lbALCstatus.Visible = true;
            }

            // In AGC mode the heading keeps saying AGC even though this call updates the ALC
            // labels.
            if (Global.ALCorAGC == false)
            {
                lb_alc.Text = "AGC Status";
            }

            lbALCstatus.Text = (alcStatus) ? "ON" : "OFF";
            // This back colour is the on/off state that btALCset_Click reads back when it opens
            // its dialog. RoyalBlue means on.
            lbALCvalue.BackColor = (alcStatus) ? Color.RoyalBlue : Color.LightGray;

            // Formatted as the number, a space and the unit, which btALCset_Click relies on when
            // it splits on the space.
            lbALCvalue.Text = alcValue.ToString("F1") + " dBm";
            lbALCvalue.Refresh();
        }

        /// <summary>
        /// Refreshes the AGC display from a poll result. An ON status switches the panel into AGC
        /// mode and sets Global.ALCorAGC false; an OFF status only changes the text, so in ALC mode
        /// the heading stays "ALC Status". The gain readout shows "--" while RF output is off or
        /// the last output power is below Global.min_powerout, and otherwise the polled gain, for
        /// example 30 gives "30.0 dB".
        /// </summary>
        private void getAgcStatus(Boolean agcstatus, decimal agcvalue, decimal CuGain)
        {
            //AGC当前状态显示，on or off
            if (agcstatus)
            {
                Global.ALCorAGC = false;
                lb_alc.Text = "AGC Status";
                lbALCstatus.Visible = false;
                lbALCvalue.Visible = false;
                lb_AgcStatus.Visible = true;
                lb_AgcValue.Visible = true;
                lb_showGain.Visible = true;
                lb_CuGain.Visible = true;
                lb_AgcStatus.Text = "ON";
            }
            else
            {
                lb_AgcStatus.Text = "OFF";
            }

            if (Global.ALCorAGC == true)
            { 
                lb_alc.Text = "ALC Status";
            }

            // The gain labels follow the AGC state on every call, whichever mode the heading
            // shows.
            lb_CuGain.Visible = agcstatus;
            lb_showGain.Visible = agcstatus;
            // The colour encodes the on/off state that bt_agc_Click reads back: RoyalBlue means
            // on.
            lb_AgcValue.BackColor = (agcstatus) ? Color.RoyalBlue : Color.LightGray;
            lb_AgcValue.Text = agcvalue.ToString("F1") + " dB";

            if (!rfOutputStatus || outputpower < Global.min_powerout)
            {
                lb_showGain.Text = "--";
            }
            else
            {
                lb_showGain.Text = CuGain.ToString("F1") + " dB";
            }
            lbALCvalue.Refresh();
        }


        /// <summary>
        /// Called after a confirmed AGC set. It writes the on/off colour and value into lb_AgcValue,
        /// the label the AGC button reads its state from.
        /// </summary>
        private void setAgcStatus(Boolean agcstatus, decimal agcvalue)
        {

            // An ON value switches the panel to AGC mode like getAgcStatus; an OFF value only
            // hides the gain labels and does not change the heading.
            if (agcstatus)
            {
                lb_alc.Text = "AGC Status";
                lbALCstatus.Visible = false;
                lbALCvalue.Visible = false;
                lb_AgcStatus.Visible = true;
                lb_AgcValue.Visible = true;
                lb_showGain.Visible = true;
                lb_CuGain.Visible = true;
                Global.ALCorAGC = false;
            }
            else
            {
                lb_showGain.Visible = false;
                lb_CuGain.Visible = false;
            }

            lb_AgcStatus.Text = (agcstatus) ? "ON" : "OFF";
            lb_AgcValue.BackColor = (agcstatus) ? Color.RoyalBlue : Color.LightGray;

            lb_AgcValue.Text = agcvalue.ToString("F1") + " dB";
            lb_AgcValue.Refresh();
        }

        //开始、停止监测数
        private void btStartMonitor_Click(object sender, EventArgs e)
        {
            // The mode is taken from the button's own text, including its three leading spaces,
            // compared without regard to case; any other text counts as connected and takes the
            // stop branch.
            if (string.Equals(btStartMonitor.Text, "   Connect", StringComparison.OrdinalIgnoreCase))
            {
                startQuery = true;
                btStartMonitor.Text = "   Disconnect";
                btStartMonitor.Image = Properties.Resources.PictureStop;
                this.addRecordToStrCtl("Start Reading Real-Time Data!");
            }
            else
            {
                // The poll thread sees the cleared flag at its next step check; the 200 ms sleep
                // comes before the readouts are set back to "--".
                startQuery = false;
                this.btStartMonitor.Text = "   Connect";
                btStartMonitor.Image = Properties.Resources.PictureStart;
                System.Threading.Thread.Sleep(200);
                this.addRecordToStrCtl("Stop Reading Real-Time Data!");
                InitAllValue();
            }
        }


        private void btReset_Click(object sender, EventArgs e)
        {
            // The restart is only sent after the user confirms with the Restart button.
            warningPrompt warningMsg = new warningPrompt("This operation will restart the product, and you must reconnect the product, comfirm the operation!", Color.Red,
                                                            Properties.Resources.warning, "Restart", "Cancel");
            warningMsg.ShowDialog();
            if (warningMsg.DialogResult == DialogResult.Yes)//重启
            {
                if (Global.isUSBconnect)
                {
                    usbLan.commonModule.resetDeviceUSB(Global.cuCOMport);
                }
                else
                {
                    usbLan.commonModule.resetDeviceTCP(Global.cuTCPconnect);
                }
                // After the reset the window goes through the normal exit path, closing the record
                // file and the connection.
                this.btBack_Click(null, null);
            }
        }

        private void btRFout_Click(object sender, EventArgs e)
        {
            // The RF toggle has no dialog; the click alone queues code 1 and the setting loop
            // decides the direction from rfOutputStatus.
            operationType = 1;//赋值设置射频开关，0不操作，1设置射频开关，2设置频率，3设置衰减,4设置ALC状态
            Global.pauseQuery = true;
        }

        private void btClearError_Click(object sender, EventArgs e)
        {
            // Clears only the on-screen log; lines already written to the record file stay there.
            tbAlarmInfo.Text = "";
        }

        private void btSaveError_Click(object sender, EventArgs e)
        {
            String tmpFile;
            // The proposed file name is the current time with dots instead of colons plus "
            // alarm"; the write below runs only when this helper returns false.
            Boolean readStatus = otherFunctions.saveFilePathName((DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss")) + " alarm", "Files (*.txt)|*.txt", "Save Alarm Information", out tmpFile);
            if (readStatus == false)
            {
                try
                {

                    DirectoryInfo dir1 = new DirectoryInfo(tmpFile);
                    // Opened in Append mode, so choosing an existing file adds the log text to its
                    // end instead of replacing it.
                    FileStream fileRecord1 = new FileStream(tmpFile, System.IO.FileMode.Append);//fileRecord名称，方式为写入.
                    StreamWriter writeRecord1 = new StreamWriter(fileRecord1, System.Text.Encoding.Default); //创建写入文件
                    writeRecord1.Write(tbAlarmInfo.Text);
                    writeRecord1.Close();//关闭流
                    fileRecord1.Close();
                    Form hintForm = new hintsForm("Save Alarm Information", "Save Successful!", Color.Blue);
                    hintForm.ShowDialog();
                }
                catch
                {
                    Form hintForm = new hintsForm("Save Alarm Information", "Save Failed!", Color.Red);
                    hintForm.ShowDialog();
                }

            }
        }

        private void pbHelp_Click(object sender, EventArgs e)
        {
            Global.openPDF("Operation Manual-EMC Benchtop Amplifier.pdf");
        }

        //==========================================================
        //*****************  子程序  ***********************

        private void InitAlarm()
        {
            // All six alarm lamps start blue, which is the inactive picture in the poll's alarm
            // step.
            ilId.Image = Properties.Resources.blueLight;
            ilIdIm.Image = Properties.Resources.blueLight;
            ilTemp.Image = Properties.Resources.blueLight;
            ilInPower.Image = Properties.Resources.blueLight;
            ilOutVSWR.Image = Properties.Resources.blueLight;
            ilgeneral.Image = Properties.Resources.blueLight;
            tbAlarmInfo.Text = "";
        }

        private void InitAllValue()
        {
            // Placeholder text shown until the first poll and again whenever monitoring is
            // stopped.
            tbFreq.Text = "--";
            tbOutPower.Text = "--";
            tbOutVSWR.Text = "--";
            tbInPower.Text = "--";
            tb_Temp.Text = "--  /  --";
            tbAtt.Text = "--";
        }

        /// <summary>
        /// 读取频率范围，步进，衰减范围，总衰减，衰减步进
        /// </summary>
        private void queryFreqAndAttRange()
        {
            // Fills Global.emcFreqRange and emcAttRange, with a 10 ms gap between the two
            // requests.
            if (Global.isUSBconnect)
            {
                // Filled once, before polling starts; the values are kept in Global rather than on
                // this form.
                Global.emcFreqRange = usbLan.emcBenchtopAmplifier.getFrequencyRangeUSB(Global.cuCOMport);
                System.Threading.Thread.Sleep(10);
                Global.emcAttRange = usbLan.emcBenchtopAmplifier.getAttenuationRangeUSB(Global.cuCOMport);
            }
            else
            {
                Global.emcFreqRange = usbLan.emcBenchtopAmplifier.getFrequencyRangeTCP(Global.cuTCPconnect);
                System.Threading.Thread.Sleep(10);
                Global.emcAttRange = usbLan.emcBenchtopAmplifier.getAttenuationRangeTCP(Global.cuTCPconnect);
            }
        }

        private void openCurrConnect()
        {
            try
            {
                // The opened port or socket is stored in Global, where every later request and the
                // close in btBack_Click find it.
                if (Global.isUSBconnect)
                { 
                    Global.cuCOMport = Global.openUSBport(Global.ctlPort, Global.ctlBaud);
                }
                else
                {
                    Global.cuTCPconnect = Global.openConnectTCP(Global.localIP, Global.ctlPort, Global.ctlBaud);
                }
                addRecordToStrCtl("Device Connected!");
            }
            catch
            {
                // A failed open shows a hint, logs the failure and runs the exit path, which
                // disposes the form; the constructor checks IsDisposed for that reason.
                Form hintForm = new hintsForm("USB Control Panel", "Failed To Open Product Connection!", Color.Red);
                hintForm.ShowDialog();
                addRecordToStrCtl("Device Connect Failed!");
                btBack_Click(null, null);
            }
        }

        private void lbCheckOrder_Click(object sender, EventArgs e)
        {
            // The caret in the label marks the expanded state, so each click switches to the other
            // state.
            orderStrStatus(!lbCheckOrder.Text.Contains("^"));
        }

        private void orderStrStatus(Boolean display)
        {
            // Expanded the box is 314 by 208 pixels and shows the send and reply text; collapsed
            // it is 24 pixels high and shows only its title.
            if (display)
            {
                lbCheckOrder.Text = "Check Command ^";
                gbCheckOrder.Size = new Size(314, 208);
            }
            else
            {
                lbCheckOrder.Text = "Check Command v";
                gbCheckOrder.Size = new Size(314, 24);
            }
        }

        private void addRecordToStrCtl(String strs)
        {
            // Worker threads hand the line to the UI thread through BeginInvoke without waiting;
            // if the window no longer has a handle, the InvalidOperationException is ignored and
            // the line is dropped.
            if (InvokeRequired)//a worker thread hands the line to the UI thread
            {
                try { BeginInvoke(new Action<String>(addRecordToStrCtl), strs); } catch (InvalidOperationException) { }
                return;
            }
            String newLine;
            DateTime dt = System.DateTime.Now;
            dt = dt.ToLocalTime();
            // Each entry is the local time as yyyy-MM-dd HH:mm:ss, two spaces, the message and
            // CRLF, identical in the file and on screen.
            newLine = dt.ToString("yyyy-MM-dd HH:mm:ss") + "  " + strs + "\r\n";
            
            //将记录写入记录文件
            try
            {
                // When the record file could not be opened the writer is null, the exception is
                // swallowed, and the line still reaches the on-screen log.
                writeRecord.Write(newLine);  //写入记录
            }
            catch
            {

            }
            //将记录显示
            tbAlarmInfo.Text += newLine;
            // Focus, caret at the end and ScrollToCaret keep the newest line in view after the
            // text grows.
            tbAlarmInfo.Focus();//获取焦点
            tbAlarmInfo.Select(tbAlarmInfo.TextLength, 0);//光标定位到文本最后
            tbAlarmInfo.ScrollToCaret();//滚动到光标处
        }

        //建立操作记录文档
        private void createAndOpenRecordFile()
        {
            String sFilePath = null;

            try
            {   
                // Records go into an "Operation Record" folder under the current working
                // directory, created if it does not exist yet.
                sFilePath = System.IO.Directory.GetCurrentDirectory() + "\\Operation Record";
                if (!System.IO.Directory.Exists(sFilePath))//判断是否存在文件夹
                {
                    System.IO.Directory.CreateDirectory(sFilePath);//创建新文件夹
                }
                // Each session gets its own file named by its start time; dots replace colons
                // because colons are not allowed in Windows file names.
                sFilePath = sFilePath + "\\" + System.DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + " Record.txt";
                DirectoryInfo dir = new DirectoryInfo(sFilePath);
                fileRecord = new FileStream(sFilePath, System.IO.FileMode.Append);//fileRecord名称，方式为写入.
                writeRecord = new StreamWriter(fileRecord, System.Text.Encoding.Default); //创建写入文件
            }
            catch
            {

            }
        }
        //初始化线程
        private void InitialThread(object str)
        {
            // The range query runs on this thread before either loop starts, so no poll or setting
            // shares the port with it.
            queryFreqAndAttRange();//请求频率等范围
            Thread myThread2 = new Thread(new ParameterizedThreadStart(threadStart)); //新建线程对象
            myThread2.Start("str");//启动线程
            // The setting loop starts after the poll loop; it idles until a button raises
            // pauseQuery.
            Thread myThread3 = new Thread(new ParameterizedThreadStart(operationWaitThread)); //新建线程对象
            myThread3.Start("str1");//启动线程
        }

        private void emcForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing by the window frame runs the same shutdown as the back button, ending the
            // loops and closing the file and the connection.
            btBack_Click(null, null);
        }

        /// <summary>
        /// Disables the controls of features the device lacks, according to the Global feature
        /// flags.
        /// </summary>
        private void emcForm_Load(object sender, EventArgs e)
        {

            lb_showGain.Visible = false;
            lb_CuGain.Visible = false;
            lb_AgcValue.BackColor = Color.LightGray;
            if (Global.LOG_ENABLE == false)
            {
                btReadLog.Enabled = false;
            }

            //增益设置初始化
            if (Global.AGC_ENABLE == false)
            {
                bt_agc.Enabled = false;
                // When both AGC and ALC are unsupported the ALC check runs last, so the heading
                // ends up "AGC Status".
                lb_alc.Text = "ALC Status";
            }

            //输出驻波显示初始化
            if (Global.VSWR_ENABLE == false)
            {
                lb_vswr.Enabled = false;
                tb_vswr.Enabled = false;
                lb_vswr_unit.Enabled = false;
            }
            //输入功率显示初始化
            if (Global.INPOWER_ENABLE == false)
            {
                lb_inpower.Enabled = false;
                tb_inpower.Enabled = false;
                lb_inpower_unit.Enabled = false;
            }
            //ALC设置初始化
            if (Global.ALC_ENABLE == false)
            {
                btSetALC.Enabled = false;
                lb_alc.Text = "AGC Status";
            }
        }

        private void bt_agc_Click(object sender, EventArgs e)
        {
            // Mirror of the ALC guard: in ALC mode with ALC reading "ON" the AGC dialog is
            // refused.
            if (Global.ALCorAGC == true && lbALCstatus.Text == "ON")
            {
                hintsForm formHint = new hintsForm(Global.formName, "AGC cannot be set when the ALC is ON", Color.Red);
                formHint.ShowDialog();
                return;
            }
            // The on state and level are read back from lb_AgcValue: RoyalBlue means on, and the
            // text before the first space is the level, so "20.0 dB" gives "20.0".
            Boolean alcStatus = (lb_AgcValue.BackColor == Color.RoyalBlue);
            String alcValue = lb_AgcValue.Text.Split(' ')[0];
            subInterface.SetAgcEMC formAGCset = new subInterface.SetAgcEMC(alcStatus, alcValue);
            formAGCset.ShowDialog();
            if (formAGCset.DialogResult == DialogResult.Yes)
            {
                // Queues code 5; the setting loop sends it only if Global.AGC_ENABLE is true, and
                // otherwise clears the request without sending.
                operationType = 5;//赋值设置ALC状态，0不操作，1设置射频开关，2设置频率，3设置衰减,4设置ALC状态，5设置AGC状态
                Global.pauseQuery = true;
            }
        }
    }
}
