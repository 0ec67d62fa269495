/*
 * Writes firmware from an Intel HEX file to a device over a serial port, then restores the
 * device's stored configuration. The Start handler asks for confirmation and sends a text command
 * when the device code is 0. It then finds the FT232 whose COM name matches the chosen port and
 * sets its CBUS restart line. hexAnalysis groups the file's data records into address and data
 * rows, strToBytes frames each row with XOR checksums, and handshake, eraseMemeroy and
 * writeMemeroy exchange command bytes on an 8E1 link where 0x79 is the acknowledgement. The
 * outcome code picks the message shown, and every step runs on the UI thread with blocking Sleep
 * calls.
 */
using System.Windows;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;

namespace USB_Control_Panel
{
    public class formDownload : Form
    {
        private System.Windows.Forms.TextBox tbPath;
        private System.Windows.Forms.Button btBrowse;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbbBaudrate;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.ProgressBar pbBar;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbInfo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbCOMx;
        private System.Windows.Forms.Label tbVer;
        private System.Windows.Forms.TextBox tbDevVer;
        private System.Windows.Forms.Label label4;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ComboBox cb_port;
        private System.ComponentModel.IContainer components = null;

        string[] hexFileInfo = null;
        string hexpath = "";

        /// <summary>
        /// Runs refreshCOMnames and getBaudrate after InitializeComponent, so the combo boxes
        /// already exist. With Global.connect_s set, it shows entries 2 and 3 of
        /// Global.currDeviceInfos as PN and SN and entries 4 and 5 as the version; otherwise both
        /// boxes show a slash.
        /// </summary>
        public formDownload()
        {
            InitializeComponent();
            tbVer.Text = Global.ver;
            this.Icon = Global.formIco;
            this.Name = Global.formName;
            refreshCOMnames();
            getBaudrate();
            pbBar.Value = 0;
            
            if(Global.connect_s)
            {
                tbInfo.Text = "PN:" + Global.currDeviceInfos[2] + ",SN:" + Global.currDeviceInfos[3];
                tbDevVer.Text = Global.currDeviceInfos[4] + "," + Global.currDeviceInfos[5];
            }
            else
            {
                tbInfo.Text = "/";
                tbDevVer.Text = "/";
            }
        }

        /// <summary>
        /// Only a file confirmed with OK replaces the path; cancelling leaves tbPath as it was.
        /// </summary>
        private void btBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog firmwareFile = new OpenFileDialog();
            firmwareFile.Filter = "Files (*.hex)|*.hex";
            if (firmwareFile.ShowDialog() == DialogResult.OK)
            {
                tbPath.Text = firmwareFile.FileName;
            }
        }

        /// <summary>
        /// Fills the baud box with eight fixed rates and selects index 7, which is 115200. The
        /// Start handler reads the box text back and converts it with Convert.ToInt32.
        /// </summary>
        private void getBaudrate()
        {
            string[] baud = { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
            cbbBaudrate.Items.Clear();
            for (int i = 0; i < 8; i++)
            {
                cbbBaudrate.Items.Add(baud[i]);
            }
            cbbBaudrate.SelectedIndex = 7;
        }

        /// <summary>
        /// The result variable indexes strInfo. 1 means any exception during the serial exchange, 2
        /// a handshake reply other than 0x79, 5 an erase failure and 6 a refused block. 7 means a
        /// failed configuration reply, 8 a restart failure, 9 an unusable hex file, 10 no FT232 on
        /// the chosen port, and 0 success.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            hexFileInfo = (Path.GetFileNameWithoutExtension(tbPath.Text)).Split('_');

            hexpath = Path.GetFileName(tbPath.Text);

            Form DialoUpdate = new warningPrompt("This Operation will Update the Device Firmware.The RF Output Port Must Be Terminated with a Load.\r\nDo You Want toContinue?",Color.Red, Properties.Resources.warning, "Continue","Cancel");
            DialoUpdate.ShowDialog();

            // Any answer other than Continue (Yes) skips the whole update and shows no report.
            if(DialoUpdate.DialogResult == DialogResult.Yes)
            {
                // Only deviceCode 0 gets this text command, sent 8N1. ReadByte waits up to 1 s for
                // one byte, which is discarded; a device that does not answer then fails the
                // handshake.
                if (Global.deviceCode == 0)
                {
                    string orderUpdateFW = "StartUpdateFW;";
                    SerialPort updatePort = new SerialPort();
                    updatePort.PortName = cb_port.Text;
                    updatePort.BaudRate = Convert.ToInt32(cbbBaudrate.Text);
                    updatePort.Parity = Parity.None;
                    updatePort.DataBits = 8;
                    updatePort.StopBits = StopBits.One;
                    updatePort.ReadTimeout = 1000;
                    updatePort.Open();
                    updatePort.Write(orderUpdateFW);
                    System.Threading.Thread.Sleep(100);
                    try { updatePort.ReadByte(); } catch (TimeoutException) { }
                    updatePort.Close();
                }

                int result = 6;
                // Indexed by result, so the order of these messages must match the codes assigned
                // below.
                string[] strInfo = { "Upgrade Successful!\r\nPlease restart the device!", 
                                             "Connect failed!", 
                                             "Handshake failed", 
                                             "Write unprotect failed!",
                                             "reHandshake failed!",
                                             "Erase Memeroy failed!",
                                             "Upgrade failed!",
                                             "Set Product Information failed!",
                                             "Restart Failed!",
                                             "The hex file is wrong!",
                                            "No product found!" };

                UInt32 numDevs = 0;
                string FTcomID = "";
                bool findDev = false;
                int i = 0;
                // Opens each FT232 in turn and compares its COM name with the chosen port,
                // ignoring case. On a match the device stays open, CBUS is put in IO mode and its
                // index j is kept in i for the later restart. Every other device is closed again.
                // If no name matches, findDev stays false and the report is No product found.
                ft232Ctl.getFT232DevCount(out numDevs);
                for(int j = 0;j < numDevs; j++)
                {
                    ft232Ctl.ftOpenDev(j);
                    ft232Ctl.getCuFT232COM(out FTcomID);
                    if(String.Compare(FTcomID, cb_port.Text, true) == 0)
                    {
                        ft232Ctl.setCbusAsIOmode();

                        findDev = true;
                        i = j;
                        break;
                    }
                    else
                    {
                        ft232Ctl.closeDev();
                        findDev = false;
                    }

                }
                if (findDev)
                {
                    // Sets the CBUS restart line while the handle is open, then closes the FT232
                    // handle before the COM port is opened as a serial port.
                    ft232Ctl.setCbusToRestartMCU(true);
                    bool isclosetrue = ft232Ctl.closeDev();

                    pbBar.Value = 0;

                    // A null table, or a row 0 with no address, means the file could not be read
                    // or held no data records, and that reports result 9.
                    string[,] hexDataAddr = hexAnalysis(tbPath.Text);

                    if (hexDataAddr != null && hexDataAddr[0, 0] != null)
                    {
                        // The flashing link uses even parity, unlike the 8N1 command link. Its 10
                        // ms timeout is replaced by each protocol method before it reads.
                        SerialPort COMport = new SerialPort();
                        COMport.PortName = cb_port.Text;
                        COMport.BaudRate = Convert.ToInt32(cbbBaudrate.Text);
                        COMport.StopBits = StopBits.One;
                        COMport.DataBits = 8;
                        COMport.Parity = Parity.Even;
                        COMport.Handshake = Handshake.None;
                        COMport.ReadTimeout = 10;
                        bool isSetuart = false;


                        try
                        {
                            COMport.Open();
                            System.Threading.Thread.Sleep(200);
                            // A missing reply inside handshake, eraseMemeroy or writeMemeroy
                            // throws TimeoutException rather than returning false. A silent device
                            // therefore reaches the catch below and reports Connect failed (1),
                            // not Handshake failed.
                            if (handshake(COMport))
                            {
                                if (eraseMemeroy(COMport))
                                {
                                    // The maximum comes from the row count of hexDataAddr, which
                                    // is the hex line count plus one, divided by 8. The extra 10
                                    // leaves room for the steps added while waiting for the
                                    // configuration reply.
                                    pbBar.Maximum = (hexDataAddr.GetLength(0)) / 8 + 10;

                                    for (int i1 = 0; i1 < hexDataAddr.GetLength(0); i1++)
                                    {
                                        // Rows past the last block are null and are skipped. This
                                        // includes the empty trailing block hexAnalysis leaves
                                        // when its entry count is a multiple of 8.
                                        if (hexDataAddr[i1, 0] != null)
                                        {
                                            // The address is 8 hex digits, so its frame is 4 bytes
                                            // plus their XOR. The data frame is a count byte, the
                                            // bytes and their XOR, and a conversion error here
                                            // ends in result 1.
                                            byte[] addr = strToBytes(hexDataAddr[i1, 0], true);
                                            byte[] data = strToBytes(hexDataAddr[i1, 1], false);

                                            isSetuart = writeMemeroy(COMport, addr, data);

                                            pbBar.Value = i1 + 1;

                                            // result stays 0 only while every block is
                                            // acknowledged; the first refused block sets 6 and
                                            // stops the loop.
                                            if (isSetuart)
                                            {
                                                result = 0;
                                            }
                                            else
                                            {
                                                result = 6;
                                                break;
                                            }
                                        }
                                    }
                                    if (result == 0)
                                    {
                                        // A fixed write sent only after all blocks succeed. Both
                                        // arrays are already in strToBytes format. The address
                                        // byte 0x18 is the XOR of the four bytes before it. The
                                        // data holds the count 0x0F (16 bytes), 16 bytes and their
                                        // XOR, 0x0F.
                                        byte[] dataAddrH = { 0x1f, 0xff, 0xf8, 0x00, 0x18 };
                                        byte[] data = { 0x0f, 0xa5, 0x5a, 0xff, 0x00, 0xff, 0x00, 0xff, 0x00, 0xff, 0x00, 0xff, 0x00, 0xff, 0x00, 0xff, 0x00, 0x0f };
                                        isSetuart = writeMemeroy(COMport, dataAddrH, data);
                                        if (!isSetuart) result = 6;

                                    }

                                }
                                else
                                {
                                    result = 5;
                                }
                            }
                            else
                            {
                                result = 2;
                            }

                        }
                        catch
                        {
                            // Any exception thrown while the port is in use lands here, including
                            // a read timeout or a strToBytes conversion error, and reports Connect
                            // failed.
                            result = 1;
                        }
                        // Closed whatever the outcome of the try, before the same port name is
                        // used again by Global.sendOrderUSB below.
                        COMport.Close();

                        if (result == 0)
                        {
                            // After a successful write, waits 1 s, reopens the FT232 found earlier
                            // by index i and clears the restart line. Any exception there reports
                            // Restart Failed (8).
                            System.Threading.Thread.Sleep(1000);
                            try
                            {
                                ft232Ctl.ftOpenDev(i);

                                ft232Ctl.setCbusToRestartMCU(false);

                                 bool isclosef = ft232Ctl.closeDev();

                            }
                            catch 
                            {
                                result = 8;
                            }
                        }

                        if (result == 0)
                        {
                            // Polls *IDN? up to 10 times, 200 ms apart, and stops at the first
                            // reply of 5 or more characters. Exceptions are ignored, and the loop
                            // ends the same way whether or not a reply came, so a silent device
                            // still goes on to the configuration step.
                            for(int i2 = 0; i2< 10; i2++)
                            {
                                System.Threading.Thread.Sleep(200);
                            try
                            {
                                string strIDN = Global.sendOrderUSB(cb_port.Text, Global.ctlBaud, "*IDN?;");
                                if (strIDN.Length >= 5) break;
                            }
                            catch { }
                            }

                            ////////////////Set Parameter///////////////////////
                            string strPara = "";
                            // For device codes 3 and 4, appends as many values as
                            // currDeviceInfos[1] gives, taken from index 12 on. For example, a
                            // count of 2 adds entries 12 and 13 before the closing ");". Other
                            // codes close the list straight after the fixed fields.
                            if (Global.deviceCode == 3 || Global.deviceCode == 4)
                            {
                                for (int i1 = 0; i1 < Convert.ToInt32(Global.currDeviceInfos[1]); i1++)
                                {
                                    strPara += "," + Global.currDeviceInfos[i1+12];
                                }
                                strPara += ");";
                            }
                            else
                            {
                                strPara = ");";
                            }
                            // Without a stored connection there is nothing to restore, so the bar
                            // is filled and result 0 stands.
                            if (Global.connect_s)
                            {
                                // Sends fields 0, 1, 2, 3, 6 and 11 of currDeviceInfos, then the
                                // optional list. With two extra values this gives
                                // SetConfiguration(f0,f1,f2,f3,f6,f11,x,y);.
                                string orderSetPara = "SetConfiguration(" + Global.currDeviceInfos[0]
                                    + "," + Global.currDeviceInfos[1]
                                    + "," + Global.currDeviceInfos[2]
                                    + "," + Global.currDeviceInfos[3]
                                    + "," + Global.currDeviceInfos[6]
                                    + "," + Global.currDeviceInfos[11]
                                    + strPara;

                                try
                                {
                                    // The configuration goes over Global.ctlPort at
                                    // Global.ctlBaud, not the port and rate chosen in this form.
                                    Global.cuCOMport = Global.openUSBport(Global.ctlPort, Global.ctlBaud);
                                    Global.sendStrCOM(Global.cuCOMport, orderSetPara);
                                    System.Threading.Thread.Sleep(10);
                                    string strReturn = "";
                                    // Waits up to 15 s, checking once per second and advancing the
                                    // bar one step each time, up to its maximum.
                                    for (int i1 = 0; i1 < 15; i1++)
                                    {
                                        pbBar.Value = Math.Min(pbBar.Value + 1, pbBar.Maximum);
                                        System.Threading.Thread.Sleep(1000);
                                        Global.receiveStrCOM(Global.cuCOMport, out strReturn);
                                        if (strReturn.Length > 0) break;
                                    }
                                    Global.closeUSBport(Global.cuCOMport);
                                    
                                    // An empty reply makes Substring throw, which the catch
                                    // reports as result 7. A reply starting with s or S fills the
                                    // bar; any other reply is result 7 too.
                                    if (String.Compare(strReturn.Substring(0, 1), "s", true) == 0)
                                    {
                                        result = 0;
                                        pbBar.Value = pbBar.Maximum;
                                    }
                                    else
                                    {
                                        result = 7;
                                    }

                                }
                                catch { result = 7; }
                            }
                            else
                                pbBar.Value = pbBar.Maximum;

                        }
                    }
                    else
                    {
                        result = 9;
                    }
                }
                else
                {
                    result = 10;
                }
                
                // Shown once per confirmed run with the message for result, blue for success and
                // red otherwise.
                Form DialogReport = new hintsForm(Global.formName, strInfo[result], result == 0 ? Color.Blue : Color.Red);
                DialogReport.ShowDialog();
            }
        }

        private void setRSTandDTRstart(SerialPort spPort)
        {
            spPort.RtsEnable = true;
            spPort.DtrEnable = false;
            System.Threading.Thread.Sleep(10);
            spPort.DtrEnable = true;
            System.Threading.Thread.Sleep(5);
            spPort.RtsEnable = false;
            spPort.DtrEnable = true;
            System.Threading.Thread.Sleep(100);
        }


        /// <summary>
        /// Sends the single byte 0x7F and reads one byte with a 100 ms timeout. Only 0x79 returns
        /// true. Any other byte returns false, and no byte at all throws TimeoutException to the
        /// caller.
        /// </summary>
        private bool handshake(SerialPort spPort)
        {
            bool isOK = false;
            byte[] handshakeOrder = new byte[1];

            handshakeOrder[0] = (byte)0x7F;
            spPort.Write(handshakeOrder, 0, 1);
            spPort.ReadTimeout = 100;
            byte[] ackRcv = new byte[1];
            spPort.Read(ackRcv, 0, 1);
            if (ackRcv[0] == (byte)0x79)
            {
                isOK = true;
            }
            return isOK;
        }

        private bool writeUnprotect(SerialPort spPort)
        {
            bool isOK = false;
            byte[] unprotectOrder = new byte[2];

            unprotectOrder[0] = (byte)0x73;
            unprotectOrder[1] = (byte)0x8c;
            spPort.Write(unprotectOrder, 0, 2);
            spPort.ReadTimeout = 100;
            byte[] ackRcv = new byte[2];
            spPort.Read(ackRcv, 0, 2);
            if (ackRcv[0] == (byte)0x79)
            {
                isOK = true;
            }
            return isOK;
        }

        /// <summary>
        /// Two steps, each acknowledged by 0x79. First the pair 0x43, 0xBC, whose second byte is
        /// the bitwise complement of the first. Then, only if that is acknowledged, the pair 0xFF,
        /// 0x00. Each write sends just the first two of the three array bytes, and the 300 ms
        /// timeout covers both reads.
        /// </summary>
        private bool eraseMemeroy(SerialPort spPort)
        {
            bool isOK = false;

            byte[] eraseMemeroyOrder = new byte[3];

            eraseMemeroyOrder[0] = (byte)0x43;
            eraseMemeroyOrder[1] = (byte)0xbc;
            spPort.Write(eraseMemeroyOrder, 0, 2);
            System.Threading.Thread.Sleep(10);
            spPort.ReadTimeout = 300;
            byte[] ackRcv = new byte[2];
            spPort.Read(ackRcv, 0, 1);

            if (ackRcv[0] == (byte)0x79)
            {
                eraseMemeroyOrder[0] = (byte)0xff;
                eraseMemeroyOrder[1] = (byte)0x00;
                spPort.Write(eraseMemeroyOrder, 0, 2);
                System.Threading.Thread.Sleep(200);
                spPort.Read(ackRcv, 0, 1);
                if (ackRcv[0] == (byte)0x79) isOK = true;
            }

            return isOK;
        }

        /// <summary>
        /// Three acknowledged stages: the command 0x31 with its complement 0xCE, then the framed
        /// address from strToBytes, then the framed data. Each acknowledgement is one byte read
        /// with a 30 ms timeout after a short sleep. The first byte other than 0x79 returns false
        /// without sending the rest, and a missing byte throws TimeoutException.
        /// </summary>
        private bool writeMemeroy(SerialPort spPort, byte[] addr, byte[] data)
        {
            bool isOK = false;
            byte[] writeMemOrder = new byte[2];

            writeMemOrder[0] = (byte)0x31;
            writeMemOrder[1] = (byte)0xce;
            spPort.Write(writeMemOrder, 0, 2);
            System.Threading.Thread.Sleep(5);
            spPort.ReadTimeout = 30;
            byte[] ackRcv = new byte[2];
            spPort.Read(ackRcv, 0, 1);
            if (ackRcv[0] == (byte)0x79)
            {
                spPort.Write(addr, 0, addr.Length);

                System.Threading.Thread.Sleep(10);
                spPort.Read(ackRcv, 0, 1);
                if (ackRcv[0] == (byte)0x79)
                {
                    spPort.Write(data, 0, data.Length);
                    System.Threading.Thread.Sleep(10);
                    spPort.Read(ackRcv, 0, 1);

                    if (ackRcv[0] == (byte)0x79) isOK = true;
                }
            }
            return isOK;
        }

        /// <summary>
        /// Shared by the baud and port boxes. Marking every typed character handled stops the
        /// keyboard from editing their text, so values come from the list.
        /// </summary>
        private void cbbBaudrate_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Parses Intel HEX lines into rows of start address and hex data, each row joining up to 8
        /// data records at consecutive addresses. Rows beyond the blocks found stay null. On a read
        /// or parse error it shows a hint and returns either null or a table whose row 0 is empty.
        /// </summary>
        private string[,] hexAnalysis(string hexPath)
        {
            string[,] dataBuffer = new string[2000, 2];
            string[,] hexData = null;
            try
            {
                string[] hexStr = File.ReadAllLines(hexPath);
                // Each block holds at least one real record, and at most one trailing block is
                // empty, so one row per line plus one is always enough.
                hexData = new string[hexStr.Length + 1, 2];

                // Room for the entries a new block after an address gap leaves empty.
                dataBuffer = new string[hexStr.Length * 8, 2];


                // Holds the upper four hex digits of every address. It stays 0000 until a type 04
                // record replaces it with that record's data.
                string changingAddr = "0000";
                byte[] hexBuffer = new byte[4];
                int dataCnt = 0;

                for (int i = 0; i < hexStr.Length; i++)
                {
                    // Fields of a record line: count at characters 1-2, address 3-6, type 7-8,
                    // data from 9 for twice the count. A line too short for these, such as a blank
                    // one, throws and goes to the catch.
                    int strLength = Convert.ToInt32(hexStr[i].Substring(1, 2), 16);
                    string strAddr = hexStr[i].Substring(3, 4);
                    string strType = hexStr[i].Substring(7, 2);
                    string strData = hexStr[i].Substring(9, strLength*2);

                    // Type 04 sets the upper address and type 00 is stored; every other record
                    // type, such as the end record, is ignored.
                    if (strType == "04")
                    {
                        changingAddr = strData;
                    }
                    else if (strType == "00")
                    {
                        strAddr = changingAddr + strAddr;
                        // A record that does not follow on from the one before starts a new block,
                        // so the data of each block lies at consecutive addresses from its first.
                        if (dataCnt % 8 != 0 && Convert.ToInt64(strAddr, 16) != Convert.ToInt64(dataBuffer[dataCnt - 1, 0], 16) + dataBuffer[dataCnt - 1, 1].Length / 2)
                            dataCnt += 8 - dataCnt % 8;

                        // For example, a record at 08000000 with 16 data bytes is followed without
                        // a gap by one at 08000010. One at 08000100 instead, in a partly filled
                        // block, jumps to the next multiple of 8 and leaves the entries between
                        // null.
                        dataBuffer[dataCnt, 0] = strAddr;
                        dataBuffer[dataCnt, 1] = strData;

                        dataCnt++;
                    }
                }
                // The blocks are counted over the entries filled, not the lines read.
                hexStr = new string[dataCnt];

                // The block count comes from the entry count. For example, 20 entries give 3
                // blocks covering entries 0–7, 8–15 and 16–19.
                string[] str128HigData = new string[hexStr.Length / 8 + 1];
                string[] str128LowAddr = new string[hexStr.Length / 8 + 1];

                // When the count is a multiple of 8, only the full blocks get an address, so the
                // extra block's address stays null too.
                if (hexStr.Length % 8 == 0)
                {
                    for (int i = 0; i < hexStr.Length / 8; i++)
                    {
                        str128LowAddr[i] = dataBuffer[i * 8, 0];
                    }
                }
                else
                {
                    for (int i = 0; i < hexStr.Length / 8 + 1; i++)
                    {
                        str128LowAddr[i] = dataBuffer[i * 8, 0];
                    }
                }

                for (int i = 0; i < hexStr.Length / 8 + 1; i++)
                {
                    // The last block takes the remainder. When the entry count is a multiple of 8,
                    // the extra block gets no entries and stays null, and the caller skips it.
                    if (i == hexStr.Length / 8)
                    {
                        for (int i2 = 0; i2 < hexStr.Length - i * 8; i2++)
                        {
                            str128HigData[i] += dataBuffer[i * 8 + i2, 1];
                        }
                    }
                    else
                    {
                        // Null entries left by a gap concatenate as empty strings, so a padded
                        // block holds only the data before the gap.
                        str128HigData[i] = dataBuffer[i * 8, 1] + dataBuffer[i * 8 + 1, 1] + dataBuffer[i * 8 + 2, 1] + dataBuffer[i * 8 + 3, 1] +
                    dataBuffer[i * 8 + 4, 1] + dataBuffer[i * 8 + 5, 1] + dataBuffer[i * 8 + 6, 1] + dataBuffer[i * 8 + 7, 1];
                    }
                }

                // Copies addresses, then data, into hexData rows 0 up to the block count; later
                // rows keep null.
                int iCnt = 0;
                while (iCnt < (hexStr.Length / 8 + 1))
                {
                    hexData[iCnt, 0] = str128LowAddr[iCnt];
                    iCnt++;
                }
                iCnt = 0;
                while (iCnt < (hexStr.Length / 8 + 1))
                {
                    hexData[iCnt, 1] = str128HigData[iCnt];
                    iCnt++;
                }
            }
            catch (Exception)
            {

                Form DialogRefList = new hintsForm("USB Control Panel", "Please confirm the hex file path is correct!", Color.Red);
                DialogRefList.ShowDialog();
                dataBuffer[0, 0] = null;

            }
            return hexData;
        }

        /// <summary>
        /// Turns a hex string into a frame ending in an XOR checksum. In address form it gives the
        /// bytes and then their XOR, so 08000000 gives 08 00 00 00 08. In data form it gives a
        /// count byte equal to the byte count minus one, the bytes, and the XOR of count and bytes,
        /// so 0102 gives 01 01 02 02. An odd last digit is dropped, and more than 256 data bytes
        /// makes Convert.ToByte throw OverflowException.
        /// </summary>
        private byte[] strToBytes(string strIn, bool addrORdata)
        {
            byte[] byteOut = new byte[20];

            if (addrORdata)//addr
            {
                byteOut = new byte[strIn.Length / 2 + 1];
                byte checkTemp = 0;
                for (int i = 0; i < strIn.Length / 2; i++)
                {
                    string strByte = strIn.Substring(2 * i, 2);
                    byteOut[i] = Convert.ToByte(strByte, 16);
                    checkTemp = Convert.ToByte(checkTemp ^ byteOut[i]);
                }
                byteOut[strIn.Length / 2] = checkTemp;
            }
            else//data
            {
                byteOut = new byte[strIn.Length / 2 + 2];
                byteOut[0] = Convert.ToByte(strIn.Length / 2 - 1);
                byte checkTemp = byteOut[0];

                for (int i = 0; i < strIn.Length / 2; i++)
                {
                    string strByte = strIn.Substring(2 * i, 2);
                    byteOut[i + 1] = Convert.ToByte(strByte, 16);
                    checkTemp = Convert.ToByte(checkTemp ^ byteOut[i + 1]);
                }

                byteOut[strIn.Length / 2 + 1] = checkTemp;
            }
            return byteOut;
        }

        /// <summary>
        /// Accepts only drags that carry files; any other data gets no drop effect.
        /// </summary>
        private void tbPath_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effect = DragDropEffects.All; else e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Takes only the first dropped file and compares its last three characters with hex,
        /// ignoring case, so a.HEX is accepted. Any other file leaves the path unchanged and shows
        /// a hint.
        /// </summary>
        private void tbPath_DragDrop(object sender, DragEventArgs e)
        {
            string path = ((System.Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
            string strType = "hex";
            string strJudging = path.Substring((path.Length - strType.Length), strType.Length);
            if (strType.Equals(strJudging, StringComparison.OrdinalIgnoreCase))
                tbPath.Text = path;
            else
            {
                Form rt = new hintsForm(Global.formName, "Please select a " + strType + " file!", Color.Red);
                rt.ShowDialog();
            }
        }
        /// <summary>
        /// Lists the COM names Global.getCOMnames returns for FT232 devices and selects the first.
        /// It also sets ft232Ctl.cuFTindex from ft232Ctl.ftIndex at that position. With no ports
        /// the box is emptied and nothing is selected.
        /// </summary>
        private void refreshCOMnames()
        {
            cb_port.Items.Clear();
            bool isFT_232 = true;
            string[] comNames = Global.getCOMnames(isFT_232);

            for (int i1 = 0; i1 < comNames.Length; i1++)
            {
                cb_port.Items.Add(comNames[i1]);
            }
            if (cb_port.Items.Count > 0)
            {
                cb_port.SelectedIndex = 0;
                if (isFT_232)
                {
                    ft232Ctl.cuFTindex = ft232Ctl.ftIndex[cb_port.SelectedIndex];
                }
            }
            else
            {
                cb_port.Text = "";
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// tbPath has AllowDrop set for the drag handlers, and both combo boxes share
        /// cbbBaudrate_KeyPress.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formDownload));
            this.tbPath = new System.Windows.Forms.TextBox();
            this.btBrowse = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbbBaudrate = new System.Windows.Forms.ComboBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.pbBar = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.tbInfo = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lbCOMx = new System.Windows.Forms.Label();
            this.tbVer = new System.Windows.Forms.Label();
            this.tbDevVer = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.cb_port = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // tbPath
            this.tbPath.AllowDrop = true;
            this.tbPath.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbPath.ForeColor = System.Drawing.Color.Blue;
            this.tbPath.Location = new System.Drawing.Point(12, 86);
            this.tbPath.Multiline = true;
            this.tbPath.Name = "tbPath";
            this.tbPath.Size = new System.Drawing.Size(420, 78);
            this.tbPath.TabIndex = 2;
            this.tbPath.DragDrop += new System.Windows.Forms.DragEventHandler(this.tbPath_DragDrop);
            this.tbPath.DragEnter += new System.Windows.Forms.DragEventHandler(this.tbPath_DragEnter);
            // btBrowse
            this.btBrowse.Image = global::USB_Control_Panel.Properties.Resources.Browse;
            this.btBrowse.Location = new System.Drawing.Point(438, 86);
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new System.Drawing.Size(26, 23);
            this.btBrowse.TabIndex = 3;
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(127, 19);
            this.label1.TabIndex = 4;
            this.label1.Text = "Select a *.hex file";
            // cbbBaudrate
            this.cbbBaudrate.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbbBaudrate.ForeColor = System.Drawing.Color.Blue;
            this.cbbBaudrate.FormattingEnabled = true;
            this.cbbBaudrate.Location = new System.Drawing.Point(290, 167);
            this.cbbBaudrate.Name = "cbbBaudrate";
            this.cbbBaudrate.Size = new System.Drawing.Size(82, 27);
            this.cbbBaudrate.TabIndex = 9;
            this.cbbBaudrate.Text = "115200";
            this.cbbBaudrate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbbBaudrate_KeyPress);
            // btnStart
            this.btnStart.Location = new System.Drawing.Point(390, 166);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(74, 27);
            this.btnStart.TabIndex = 5;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // pbBar
            this.pbBar.Location = new System.Drawing.Point(12, 199);
            this.pbBar.Maximum = 100000;
            this.pbBar.Name = "pbBar";
            this.pbBar.Size = new System.Drawing.Size(452, 23);
            this.pbBar.TabIndex = 6;
            // label2
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(167, 170);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 19);
            this.label2.TabIndex = 4;
            this.label2.Text = "Select Baudrate";
            // tbInfo
            this.tbInfo.BackColor = System.Drawing.SystemColors.Window;
            this.tbInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbInfo.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbInfo.ForeColor = System.Drawing.Color.Blue;
            this.tbInfo.Location = new System.Drawing.Point(147, 9);
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.ReadOnly = true;
            this.tbInfo.Size = new System.Drawing.Size(317, 20);
            this.tbInfo.TabIndex = 7;
            this.tbInfo.Text = "25255";
            // label3
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(12, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(133, 19);
            this.label3.TabIndex = 8;
            this.label3.Text = "Device Infomation";
            // lbCOMx
            this.lbCOMx.AutoSize = true;
            this.lbCOMx.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCOMx.ForeColor = System.Drawing.Color.Black;
            this.lbCOMx.Location = new System.Drawing.Point(12, 170);
            this.lbCOMx.Name = "lbCOMx";
            this.lbCOMx.Size = new System.Drawing.Size(43, 19);
            this.lbCOMx.TabIndex = 1;
            this.lbCOMx.Text = "Port:";
            // tbVer
            this.tbVer.Font = new System.Drawing.Font("Calibri", 10.5F);
            this.tbVer.ForeColor = System.Drawing.Color.Blue;
            this.tbVer.Location = new System.Drawing.Point(285, 225);
            this.tbVer.Name = "tbVer";
            this.tbVer.Size = new System.Drawing.Size(179, 16);
            this.tbVer.TabIndex = 13;
            this.tbVer.Text = "2020. v1.01";
            this.tbVer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // tbDevVer
            this.tbDevVer.BackColor = System.Drawing.SystemColors.Window;
            this.tbDevVer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbDevVer.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbDevVer.ForeColor = System.Drawing.Color.Blue;
            this.tbDevVer.Location = new System.Drawing.Point(147, 35);
            this.tbDevVer.Name = "tbDevVer";
            this.tbDevVer.ReadOnly = true;
            this.tbDevVer.Size = new System.Drawing.Size(317, 20);
            this.tbDevVer.TabIndex = 7;
            this.tbDevVer.Text = "25255";
            // label4
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label4.Location = new System.Drawing.Point(30, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(115, 19);
            this.label4.TabIndex = 8;
            this.label4.Text = "Current Version";
            // cb_port
            this.cb_port.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_port.ForeColor = System.Drawing.Color.Blue;
            this.cb_port.FormattingEnabled = true;
            this.cb_port.Location = new System.Drawing.Point(61, 167);
            this.cb_port.Name = "cb_port";
            this.cb_port.Size = new System.Drawing.Size(74, 27);
            this.cb_port.TabIndex = 9;
            this.cb_port.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbbBaudrate_KeyPress);
            // formDownload
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 246);
            this.Controls.Add(this.tbVer);
            this.Controls.Add(this.lbCOMx);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbDevVer);
            this.Controls.Add(this.tbInfo);
            this.Controls.Add(this.pbBar);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btBrowse);
            this.Controls.Add(this.tbPath);
            this.Controls.Add(this.cb_port);
            this.Controls.Add(this.cbbBaudrate);
            this.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formDownload";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EMC Amplifier Control Panel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
