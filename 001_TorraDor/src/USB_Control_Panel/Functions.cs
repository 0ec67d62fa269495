using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using FTD2XX_NET;

namespace USB_Control_Panel
{
    /// <summary>
    /// control operation of FT232 library
    /// </summary>
    
    public class ft232Ctl
    {
        // data 
        public static List<int> ftIndex=new List<int>();   // =List.Combine(devIndex, FTindex)
        // cu data
        public static int cuFTindex=0;

        // for FT232R various functions
        static FTDI.FT_STATUS ftStatus=FTDI.FT_STATUS.FT_OK; 
        /// <summary>
        /// Single FTDI handle shared with Global.getCOMnames and setCBUSxOut, which open and close
        /// it themselves, so every call here acts on whichever device was opened last.
        /// </summary>
        public static FTDI cuFtdiDevice = new FTDI();                  // current ftdi device
        public static FTDI.FT232R_EEPROM_STRUCTURE cuftInfo = new FTDI.FT232R_EEPROM_STRUCTURE(); // FT232R structure
        /// <summary>
        /// Holds the pin states read back in setCBUSxOut, which then changes them bit by bit before
        /// writing them out.
        /// </summary>
        static byte cuModeStatus=0;                                    // 24-27 bit of the FT_Out
        /// <summary>
        /// Used by setCbusToRestartMCU: entry 0 starts a normal restart, entry 1 a bootloader
        /// restart, and entry 2 is OR-ed in as the pulse.
        /// </summary>
        static byte[] CbusOutValue = {0xF0,0xF8,0xF4,0xFC}; // RESET,BOOT0,BOOT1,NC
        #region Operation on FT232R
        // get number of FT_devices
        public static bool getFT232DevCount(out uint ftDevCount)
        {
            bool opRet = false;
            // Zeroed first because callers such as getCOMnames ignore the result and loop up to
            // this count.
            ftDevCount = 0;
            try
            {
                ftStatus = cuFtdiDevice.GetNumberOfDevices(ref ftDevCount);
                opRet = ftStatus==FTDI.FT_STATUS.FT_OK; 
            }
            catch 
            {
                opRet = false;
            }
            return opRet;
        }
        // open device by index
        public static bool ftOpenDev(int devIndex)
        {
            bool opRet=false;
            try
            {
                // The index is the driver's enumeration position, as stored in ftIndex by
                // Global.getCOMnames. It is not a COM number.
                ftStatus = cuFtdiDevice.OpenByIndex(Convert.ToUInt32(devIndex));
                opRet = ftStatus==FTDI.FT_STATUS.FT_OK; 
            }
            catch 
            {
                opRet = false;
            }
            return opRet;
       }

        // close dev
        public static bool closeDev()
        {
            bool opRet=false;
            try
            {
                ftStatus = cuFtdiDevice.Close();
                opRet = ftStatus==FTDI.FT_STATUS.FT_OK; 
            }
            catch 
            {
                opRet = false;

            }
            return opRet;
        }

        // reset dev
        public static bool restartDevice()
        {
            bool opRet=false;
            try
            {
                ftStatus=cuFtdiDevice.ResetDevice();
                opRet = ftStatus==FTDI.FT_STATUS.FT_OK; 
            }
            catch 
            {
                opRet = false;

            }
            return opRet;
        }

        // common utility functions

        /// <summary>
        /// Read external eeprom of FT232R and then program all IOs to I/Omode
        /// Attention!! This step may change COM number, after that comm IOs on FT232 may cause app to shut down, only when it's restarted!
        /// </summary>
        /// <returns></returns>
        public static bool setCbusAsIOmode()
        {
            bool opRet=false;
            try
            {
                // The whole EEPROM image is read first, so only the four CBUS fields change and
                // every other setting is written back as read; a failed read writes nothing.
                ftStatus = cuFtdiDevice.ReadFT232REEPROM(cuftInfo);
                opRet = (ftStatus == FTDI.FT_STATUS.FT_OK);
                if (!opRet) return false;
                // read default EEPROM then modify then write
                cuftInfo.Cbus0 = 0x0A;
                cuftInfo.Cbus1 = 0x0A;
                cuftInfo.Cbus2 = 0x0A;
                cuftInfo.Cbus3 = 0x0A;
                // write back
                ftStatus = cuFtdiDevice.WriteFT232REEPROM(cuftInfo);
                // The reset still runs after a failed write. opRet only reports whether all
                // three calls returned FT_OK.
                opRet &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                // reset 
                ftStatus = cuFtdiDevice.ResetDevice();
                opRet &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                // Gives the device a second to come back after the reset before the caller uses it
                // again.
                System.Threading.Thread.Sleep(1000);
            }
            catch 
            {
                opRet = false;
            }
            return opRet;
        }

        /// <summary>
        /// enable the device's boot to load program and start
        /// </summary>
        /// <param name="BootLoader">enter BootLoader</param>
        /// <returns></returns>
        public static bool setCbusToRestartMCU(bool BootLoader)
        {
            bool opRet = false;
            // Normal restart writes 0xF0, 0xF4, 0xF0. Bootloader restart writes 0xF8, 0xFC, 0xF8.
            // The middle value holds for about 100 ms.
            byte outValue = (BootLoader ? CbusOutValue[1] : CbusOutValue[0]);
            try
            {
                ftStatus = cuFtdiDevice.SetBitMode(outValue, 0x20);//FT_BITMODE_CBUS_BITBANG
                opRet = (ftStatus == FTDI.FT_STATUS.FT_OK);
                System.Threading.Thread.Sleep(100);
                ftStatus = cuFtdiDevice.SetBitMode(outValue = (byte)(outValue | CbusOutValue[2]), 0x20);
                opRet &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                System.Threading.Thread.Sleep(100);
                ftStatus = cuFtdiDevice.SetBitMode(outValue = (byte)(outValue & 0xFB), 0x20);
                opRet &= (ftStatus == FTDI.FT_STATUS.FT_OK);
            }
            catch 
            {
                opRet = false;
            }

            return opRet;
        }
        
        // get com port
        public static bool getCuFT232COM(out string comName)
        {
            bool opRet=false;
            comName = "";
            try
            {
                // Needs a device already opened on cuFtdiDevice, for example by ftOpenDev.
                ftStatus=cuFtdiDevice.GetCOMPort(out comName);
                opRet = ftStatus == FTDI.FT_STATUS.FT_OK;
            }
            catch 
            {
                opRet = false;
            }
            return opRet;
        }
        /// <summary>
        /// set cbus 
        /// </summary>
        /// <param name="CbusNumber"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static bool setCBUSxOut(int[] CbusNumber, bool[] level)
        {
            bool opRet=false;
            try
            {
                // Opens the device at cuFTindex and closes it on every path, so a handle the
                // caller opened earlier on cuFtdiDevice is closed too.
                ftStatus = cuFtdiDevice.OpenByIndex(Convert.ToUInt32(cuFTindex));
                opRet = (ftStatus == FTDI.FT_STATUS.FT_OK);
                // Starts from the current pin states, so pins not listed in CbusNumber keep their
                // level. They read back as levels only, so the upper nibble is set to keep all
                // four pins outputs.
                ftStatus = cuFtdiDevice.GetPinStates(ref cuModeStatus);
                opRet &= (ftStatus == FTDI.FT_STATUS.FT_OK);
                cuModeStatus |= 0xF0;
                // set 
                byte temp = 0;
                // CbusNumber and level are read in parallel. A level array shorter than CbusNumber
                // throws, which is caught and reported as false.
                for (int i = 0; i < CbusNumber.Length; i++)
                {
                    // High ORs in the pin's one-bit mask and low ANDs with its inverse. Example:
                    // pin 2 low turns 0x0F into 0x0B.
                    switch (CbusNumber[i])
                    {
                        case 0: temp = Convert.ToByte(level[i] ? 0x01 : 0xFE); break;
                        case 1: temp = Convert.ToByte(level[i] ? 0x02 : 0xFD); break;
                        case 2: temp = Convert.ToByte(level[i] ? 0x04 : 0xFB); break;
                        case 3: temp = Convert.ToByte(level[i] ? 0x08 : 0xF7); break;
                        case 4: temp = Convert.ToByte(level[i] ? 0x10 : 0xEF); break;
                        default: break;
                    }
                    cuModeStatus = (level[i] ? Convert.ToByte(cuModeStatus | temp) : Convert.ToByte(cuModeStatus & temp));
                }
                ftStatus = cuFtdiDevice.SetBitMode(cuModeStatus, 0x20);//FT_BITMODE_CBUS_BITBANG 
                opRet &= (ftStatus == FTDI.FT_STATUS.FT_OK);
            }
            catch 
            {
                opRet=false;

            }
            cuFtdiDevice.Close();
            return opRet;
        }
        #endregion
    }

    /// <summary>
    /// Log operation for amplifierMCU
    /// </summary>
    public class logOperation
    {
        // get time
        public static string getTime(SerialPort logPort)
        {
            // clear buffer
            string cuTime="";
            // Every device command is framed as '#', text, '*'.
            string ordStr = "#time*";
            Global.sendStrCOM(logPort, ordStr);
            // This short pause only gives the device a head start, since receiveStrCOM does its
            // own polling.
            System.Threading.Thread.Sleep(10);
            Global.receiveStrCOM(logPort, out cuTime);
            return cuTime;
        }
        // calibration time
        public static bool calTime(SerialPort logPort, string cuTime)
        {
            bool opRet = false;
            string recStr="";
            string strTime;
            DateTime newDateTime = DateTime.Now;
            newDateTime = newDateTime.ToLocalTime();
            // Local time as 14 digits, from year down to seconds.
            strTime = newDateTime.ToString("yyyyMMddHHmmss");   // new time
            string ordStr = "#time " + strTime + "*";
            Global.sendStrCOM(logPort, ordStr);
            System.Threading.Thread.Sleep(10);
            Global.receiveStrCOM(logPort, out recStr);
            // Success means the reply contains exactly the digits that were sent.
            opRet = recStr.Contains(strTime);
            return opRet;
        }
        // list files
        public static string[] listFiles(SerialPort logPort)
        {
            string[] allFiles=null;
            string fileStr=null;
            // Stale bytes are discarded so the multi-line reply is not mixed with an earlier
            // answer.
            logPort.DiscardInBuffer();
            logPort.DiscardOutBuffer();
            string ordStr = "#ls*";
            Global.sendStrCOM(logPort, ordStr);
            System.Threading.Thread.Sleep(10);
            // Used instead of receiveStrCOM because a listing can span many reads.
            Global.recLongStrCOM(logPort, out fileStr);
            if (fileStr != null)
            {
                // Trailing NULs are removed, then the text is split on CRLF. A reply ending in
                // CRLF gives a final empty entry. Returns null when no bytes arrived.
                allFiles = fileStr.TrimEnd('\0').Replace("\r\n", "@").Split('@');
            }
            return allFiles;
        }
        // read file
        public static string[] readFile(SerialPort logPort, string fileName)
        {
            string fileStr=null;
            logPort.DiscardInBuffer();
            logPort.DiscardOutBuffer();

            string ordStr = "#rd " + fileName + "*";
            Global.sendStrCOM(logPort, ordStr);
            System.Threading.Thread.Sleep(10);
            Global.recLongStrCOM(logPort, out fileStr);
            string[] fileLines=null;
            if (fileStr != null)
            {
                // Same splitting as listFiles, and null when no bytes arrived.
                fileLines = fileStr.TrimEnd('\0').Replace("\r\n", "@").Split('@');
            }
 
            return fileLines;
        }
        // delete file
        public static bool delFile(SerialPort logPort, string fileName)
        {
            bool opRet = false;
            string recStr = "";
            string ordStr = "#del " + fileName + "*";
            Global.sendStrCOM(logPort, ordStr);
            System.Threading.Thread.Sleep(10);
            Global.receiveStrCOM(logPort, out recStr);
            // Success is judged only by the word "deleted" appearing in the reply.
            opRet = recStr.Contains("deleted");
            return opRet;
        }
        // delete all files
        public static bool delAllFiles(SerialPort logPort)
        {
            bool opRet = false;
            string recStr = "";
            string ordStr = "#clear*";
            Global.sendStrCOM(logPort, ordStr);
            System.Threading.Thread.Sleep(10);
            Global.receiveStrCOM(logPort, out recStr);
            // Success is judged only by "clear" appearing in the reply.
            opRet = recStr.Contains("clear");
            return opRet;
        }
        // set baud
        public static bool setBaud(SerialPort logPort, int baudPort,int baudrate)
        {
            bool opRet = false;
            string recStr = "";
            // Example: baudPort 1 and 9600 send "#baud1 波特率 9600*".
            string ordStr = "#baud" + baudPort.ToString() + " 波特率 " + baudrate.ToString() + "*";
            Global.sendStrCOM(logPort, ordStr);
            System.Threading.Thread.Sleep(10);
            Global.receiveStrCOM(logPort, out recStr);
            // Success is judged only by "baud" appearing in the reply.
            opRet = recStr.Contains("baud");
            return opRet;
        }
    }

    /// <summary>
    /// Miscellaneous functions for Application
    /// </summary>
    public class otherFunctions
    {
        // save file path and name
        public static bool saveFilePathName(string fileName, string filter, string title, out string selectPath)
        {
            // Returns true when the user cancels, not on success. selectPath stays empty then.
            bool Cancel = false;
            selectPath = "";
            // 保存文件对话框
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // Null or empty arguments leave the dialog's defaults in place.
            if (!string.IsNullOrEmpty(fileName))
            {
               saveFileDialog.FileName = fileName;
            }
            if (!string.IsNullOrEmpty(filter))
            {
                saveFileDialog.Filter = filter;
            }
            if (!string.IsNullOrEmpty(title))
            {
                 saveFileDialog.Title = title;
            }
            //点了保存按钮进入
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                selectPath = saveFileDialog.FileName;
            }
            else
            {
                Cancel = true;
            }
            return Cancel;
        }
    }
}
