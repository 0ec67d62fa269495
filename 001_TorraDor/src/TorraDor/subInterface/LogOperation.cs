using System;
using System.Linq;
using TorraDor.acquireData;
using System.IO.Ports;
using usbLan;

namespace TorraDor.subInterface
{
    /// <summary>
    /// Static helpers for the log device. Each command is sent as "#command arguments*", and each
    /// helper waits 10 ms after sending before it reads the reply.
    /// </summary>
    public class logOperation
    {
        /// <summary>
        /// acquire current time
        /// </summary>
        /// <param name="logPort">COM connected with target device</param>
        /// <returns>string, current time returned by the device</returns>
        public static string getTime(SerialPort logPort)
        {
            string getTime = "";
            SignalProcesser.sendStrCOM(logPort, "#time*");//get current time
            System.Threading.Thread.Sleep(10);
            SignalProcesser.receiveStrCOM(logPort, out getTime);
            return getTime;
        }

        /// <summary>
        /// calibrate time
        /// </summary>
        /// <param name="logPort">COM connected with target device</param>
        /// <param name="cuTime">string of current time</param>
        /// <returns>bool,set current time succesfully</returns>
        public static bool calTime(SerialPort logPort, string cuTime)
        {
            bool isCal = false;
            string returnMsg = "";
            string timeString;
            DateTime dt = DateTime.Now;
            dt = dt.ToLocalTime();
 
            timeString = dt.ToString("yyyyMMddHHmmss");
            SignalProcesser.sendStrCOM(logPort, "#time " + timeString + "*");//if acquire handshak signal
            System.Threading.Thread.Sleep(10);
            SignalProcesser.receiveStrCOM(logPort, out returnMsg);
            // Counts as success only if the reply echoes the exact timestamp that was sent, e.g.
            // "20210430120501".
            isCal = returnMsg.Contains(timeString);
            return isCal;
        }

        /// <summary>
        /// acquire file list of device
        /// </summary>
        /// <param name="logPort">COM connected with target device</param>
        /// <returns>string[],all filenames</returns>
        public static string[] listFiles(SerialPort logPort)
        {
            string[] ReturnFileNameArray = null;
            string returnMsg = null;
            // Pending bytes are dropped so that leftover replies from earlier commands are not
            // read as part of the listing.
            logPort.DiscardInBuffer();
            logPort.DiscardOutBuffer();
            SignalProcesser.sendStrCOM(logPort, "#ls*");
             System.Threading.Thread.Sleep(10);
            SignalProcesser.recLongStrCOM(logPort, out returnMsg);
            if(returnMsg!=null && returnMsg.Length > 0)
                ReturnFileNameArray = returnMsg.TrimEnd('\0').Replace("\r\n", "@").Split('@');
            return ReturnFileNameArray;
        }

        /// <summary>
        /// read target file
        /// </summary>
        /// <param name="logPort">COM connected with target device</param>
        /// <param name="fileName">name of target file</param>
        /// <returns>string[],loged message</returns>
        public static string[] readFile(SerialPort logPort, string fileName)
        {
            string returnMsg = null;
            logPort.DiscardInBuffer();
            logPort.DiscardOutBuffer();
            SignalProcesser.sendStrCOM(logPort, "#rd " + fileName + "*");
            System.Threading.Thread.Sleep(10);
            SignalProcesser.recLongStrCOM(logPort, out returnMsg);
            string[] messages = null;
            // An empty reply here gives a one-element array holding "", not null.
            if(returnMsg!=null)
            {
                messages = returnMsg.TrimEnd('\0').Replace("\r\n", "@").Split('@');
            }
            return messages;
        }

        /// <summary>
        /// delete file of specified name
        /// </summary>
        /// <param name="logPort">COM connected with target device</param>
        /// <param name="fileName">file to be delete</param>
        /// <returns>bool,delete successfully</returns>
        public static bool delFile(SerialPort logPort, string fileName)
        {
            bool returnSuccessful = false;
            string returnMsg = "";
            SignalProcesser.sendStrCOM(logPort, "#del " + fileName + "*");
            System.Threading.Thread.Sleep(10);
            SignalProcesser.receiveStrCOM(logPort, out returnMsg);
            // Success is judged only by the word "deleted" appearing anywhere in the reply.
            returnSuccessful = returnMsg.Contains("deleted");
            return returnSuccessful;
        }

        /// <summary>
        /// delete all files of current name
        /// </summary>
        /// <param name="logPort">COM connected with target device</param>
        /// <returns>bool,delete successfullyl</returns>
        public static bool delAllFiles(SerialPort logPort)
        {
            bool returnSuccessful = false;
            string returnMsg = "";
            SignalProcesser.sendStrCOM(logPort, "#clear*");
            System.Threading.Thread.Sleep(10);
            SignalProcesser.receiveStrCOM(logPort, out returnMsg);
            returnSuccessful = returnMsg.Contains("clear");
            return returnSuccessful;
        }

        /// <summary>
        /// set Baudrate of eCOM or uCOM
        /// </summary>
        /// <param name="logPort">COM connected with target device</param>
        /// <param name="baudPort">1=eCOM，2=uCOM</param>
        /// <param name="baudrate">target buadrate</param>
        /// <returns>bool,set baudrate successfully or not</returns>
        public static bool setBaud(SerialPort logPort, Int32 baudPort, Int32 baudrate)
        {
            bool returnSuccessful = false;
            string returnMsg = "";
            // baudPort is 1 or 2. Success is judged only by "baud" appearing in the reply.
            SignalProcesser.sendStrCOM(logPort, "#baud" + baudPort.ToString() +" 波特率 "+ baudrate.ToString() + "*");
            System.Threading.Thread.Sleep(10);
            SignalProcesser.receiveStrCOM(logPort, out returnMsg);
            returnSuccessful = returnMsg.Contains("baud");
            return returnSuccessful;
        }
    }
}
