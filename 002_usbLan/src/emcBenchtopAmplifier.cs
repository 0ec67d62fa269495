/*
 * Wraps each amplifier command in a USB form over a SerialPort and a TCP form over a Socket; both
 * send the same command text through Global1 and differ only in transport. Setters and a few
 * getters return the raw reply, while the other getters pass it to compareErrorCode, which records
 * it in two static fields, and then parse it with the invariant culture, falling back to 0 or
 * false when the reply is an E1 to E4 code. Because those fields are shared by all calls,
 * getErrorCode and getErrorOccur report on the most recent checked query, whichever interface it
 * used.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;

namespace usbLan
{
    public class emcBenchtopAmplifier
    {
        /*****************************************************************************************************
         * USB or LAN interface to operate product
         *****************************************************************************************************
         */
        private static string errorCode;
        /// <summary>
        /// Written by compareErrorCode before each checked parse and read by the public getters
        /// after it; setters and unchecked getters leave both fields as they were.
        /// </summary>
        private static bool errorOccur;

        /********************************************************
         * USB interfaces functions
         * Used when the interface is USB
         *********************************************************
         */
        public static string setOutputStatusUSB(SerialPort usbPort, Boolean status)
        {
            // The flag becomes "1" or "0", giving "EMC:SetOutputStatus 1;"; the reply, which may
            // be an error code, goes back unchecked.
            string str = "EMC:SetOutputStatus " + (status ? "1" : "0") + ";";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }

        public static string setFrequencyUSB(SerialPort usbPort, decimal frequency)
        {
            // F3 with the invariant culture fixes three decimals and a dot separator whatever the
            // local culture, so 1234.5 is sent as "EMC:SetFreq 1234.500;".
            string str = "EMC:SetFreq " + frequency.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + ";";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }

        public static string setAttenuationUSB(SerialPort usbPort, decimal attenuation)
        {
            // F1 keeps one decimal, so 10 is sent as "EMC:SetATT 10.0;".
            string str = "EMC:SetATT " + attenuation.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ";";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }

        public static string setOutputPowerUSB(SerialPort usbPort, decimal outputPower)
        {
            // Same one-decimal invariant form as the attenuation setter, e.g. -5 gives
            // "EMC:SetOutPower -5.0;".
            string str = "EMC:SetOutPower " + outputPower.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ";";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }

        public static string setAlcStatusUSB(SerialPort usbPort, Boolean status)
        {
            string str = "EMC:SetAlcStatus " + (status ? "1" : "0") + ";";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }

        public static bool getOutputStatusUSB(SerialPort usbPort)
        {
            string str = "EMC:GetOutputStatus?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            Boolean RstValue = false;
            // compareErrorCode trims trailing NULs itself, so the flag is set correctly even
            // though rstStr is trimmed only later, for the parse.
            compareErrorCode(rstStr);
            if (!errorOccur)
                RstValue = Convert.ToInt32(rstStr.TrimEnd('\0')) == 1;
            return RstValue;
        }

        public static decimal getFrequencyUSB(SerialPort usbPort)
        {
            string str = "EMC:GetFreq?;";
            // NULs are trimmed before both the check and the parse; "1000.000" parses with a dot
            // separator whatever the local culture, while an empty reply after a timeout is not an
            // error code and makes Convert.ToDecimal throw FormatException.
            string rstStr = Global1.sendOrderUSB(usbPort, str).TrimEnd('\0');
            compareErrorCode(rstStr);
            decimal RstValue = 0;
            if (!errorOccur)
                RstValue = Convert.ToDecimal(rstStr, System.Globalization.CultureInfo.InvariantCulture);
            return RstValue;
        }

        public static decimal getAttenuationUSB(SerialPort usbPort)
        {
            string str = "EMC:GetATT?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str).TrimEnd('\0');
            decimal RstValue = 0;
            compareErrorCode(rstStr);
            if (!errorOccur)
                RstValue = Convert.ToDecimal(rstStr, System.Globalization.CultureInfo.InvariantCulture);
            return RstValue;
        }

        public static string getInputPowerUSB(SerialPort usbPort)
        {
            // Returned raw without the error check, so an error-code reply reaches the caller as
            // text and the error fields keep the previous checked query's result.
            string str = "EMC:GetInPower?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }

        public static decimal getOutputPowerUSB(SerialPort usbPort)
        {
            string str = "EMC:GetOutPower?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str).TrimEnd('\0');
            decimal RstValue = 0;
            compareErrorCode(rstStr);
            if (!errorOccur)
                RstValue = Convert.ToDecimal(rstStr, System.Globalization.CultureInfo.InvariantCulture);
            return RstValue;
        }

        public static bool getAlcStatusUSB(SerialPort usbPort, out decimal alcPower)
        {
            string str = "EMC:GetAlcStatus?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            Boolean RstValue = false;
            compareErrorCode(rstStr);
            // alcPower is an out parameter and must be assigned on every path, so it is zeroed
            // before the check and stays 0 on an error code.
            alcPower = 0;
            if (!errorOccur)
            {
                // The reply holds status and power separated by a comma, e.g. "1,20.5" gives true
                // and alcPower 20.5; a reply with no comma throws IndexOutOfRangeException at
                // rst[1].
                string[] rst = rstStr.Split(',');
                RstValue = Convert.ToInt32(rst[0].TrimEnd('\0')) == 1;
                alcPower = Convert.ToDecimal(rst[1], System.Globalization.CultureInfo.InvariantCulture);// 强制式 类型 转换
            }
            return RstValue;
        }


        /// <summary>
        /// Like the input power query, the reply is returned raw and not checked for an error code.
        /// </summary>
        public static string getOutputVswrUSB(SerialPort usbPort)
        {
            string str = "EMC:GetOutVSWR?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }

        public static decimal getTemperatureUSB(SerialPort usbPort)
        {
            string str = "EMC:GetTemp?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str).TrimEnd('\0');
            decimal RstValue = 0;
            // The parsed value stays 0 on an error code, so a caller must consult getErrorOccur to
            // tell a real 0 from a failure.
            compareErrorCode(rstStr);
            if (!errorOccur)
                RstValue = Convert.ToDecimal(rstStr, System.Globalization.CultureInfo.InvariantCulture);
            return RstValue;
        }

        public static decimal[] getFrequencyRangeUSB(SerialPort usbPort)
        {
            string str = "EMC:GetFreqRange?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str).TrimEnd('\0');
            compareErrorCode(rstStr);
            decimal[] RstValue = new decimal[2];
            if (!errorOccur)
            {
                // The range arrives as two numbers joined by '-', e.g. "80-1000" becomes {80,
                // 1000}; on an error code both entries stay 0.
                string[] rst = rstStr.Split('-');
                RstValue[0] = Convert.ToDecimal(rst[0], System.Globalization.CultureInfo.InvariantCulture);
                RstValue[1] = Convert.ToDecimal(rst[1], System.Globalization.CultureInfo.InvariantCulture);
            }
            return RstValue;
        }

        public static decimal[] getAttenuationRangeUSB(SerialPort usbPort)
        {
            string str = "EMC:GetAttRange?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str).TrimEnd('\0');
            compareErrorCode(rstStr);
            decimal[] RstValue = new decimal[2];
            if (!errorOccur)
            {
                string[] rst = rstStr.Split('-');
                RstValue[0] = Convert.ToDecimal(rst[0], System.Globalization.CultureInfo.InvariantCulture);
                RstValue[1] = Convert.ToDecimal(rst[1], System.Globalization.CultureInfo.InvariantCulture);
            }
            return RstValue;
        }


        public static string getAlarmUSB(SerialPort usbPort)
        {
            string str = "EMC:GetAlarm?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            // Trims NULs from both ends rather than only the end as the other getters do, and
            // returns without the error check.
            rstStr = rstStr.Trim('\0');
            return rstStr;
        }

        public static int getWorkstatusUSB(SerialPort usbPort)
        {
            // Sent without the EMC: prefix the other amplifier commands carry, and the reply is
            // parsed without NUL trimming.
            string str = "getWorkstatus?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            compareErrorCode(rstStr);
            int RstValue = 0;
            if (!errorOccur)
            {
                RstValue = Convert.ToInt32(rstStr);
            }
            return RstValue;
        }

        public static string SetAGCUSB(SerialPort usbPort, Boolean status, decimal AGCvalue)
        {
            // Status and target are joined by a comma, e.g. true and 30 give "EMC:SetAGC 1,30.0;".
            string str = "EMC:SetAGC " + (status ? "1" : "0") + "," + AGCvalue.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ";";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }

        public static bool GetAGCUSB(SerialPort usbPort, out decimal AgcValue, out decimal CuGain)
        {
            string str = "EMC:GetAGC?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            // NULs at both ends go before the check; "1,30.0,25.3" gives true, AgcValue 30.0 and
            // CuGain 25.3, and a reply with fewer than three fields throws
            // IndexOutOfRangeException.
            rstStr = rstStr.Trim('\0');
            compareErrorCode(rstStr);
            // Both out values are zeroed before the check so they are assigned even when an error
            // code skips the parse.
            CuGain = 0;

            Boolean RstValue = false;
            AgcValue = 0;
            if (!errorOccur)
            {
                string[] rst = rstStr.Split(',');
                RstValue = Convert.ToInt32(rst[0].TrimEnd('\0')) == 1;
                AgcValue = Convert.ToDecimal(rst[1], System.Globalization.CultureInfo.InvariantCulture);
                CuGain = Convert.ToDecimal(rst[2], System.Globalization.CultureInfo.InvariantCulture);
            }
            return RstValue;
        }

        /*****************************************************************************************************
        * LAN interface commands to operate product
        *******************************************************************************************************
        */

        public static string setOutputStatusTCP(Socket tcpConnect, Boolean status)
        {
            string str = "EMC:SetOutputStatus " + (status ? "1" : "0") + ";";
            // Global1.sendOrderTCP applies 100 ms send and receive timeouts instead of serial
            // polling; the command text matches the USB form exactly.
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }

        public static string setFrequencyTCP(Socket tcpConnect, decimal frequency)
        {
            string str = "EMC:SetFreq " + frequency.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + ";";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }

        public static string setAttenuationTCP(Socket tcpConnect, decimal attenuation)
        {
            string str = "EMC:SetATT " + attenuation.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ";";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }

        public static string setOutputPowerTCP(Socket tcpConnect, decimal outputPower)
        {
            string str = "EMC:SetOutPower " + outputPower.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ";";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }

        public static string setAlcStatusTCP(Socket tcpConnect, Boolean status)
        {
            string str = "EMC:SetAlcStatus " + (status ? "1" : "0") + ";";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }

        public static bool getOutputStatusTCP(Socket tcpConnect)
        {
            string str = "EMC:GetOutputStatus?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            Boolean RstValue = false;
            // compareErrorCode must run before the parse, since an error-code reply such as "E2"
            // cannot be converted to an integer and would throw.
            compareErrorCode(rstStr);
            if (!errorOccur)
                RstValue = Convert.ToInt32(rstStr.TrimEnd('\0')) == 1;
            return RstValue;
        }

        public static decimal getFrequencyTCP(Socket tcpConnect)
        {
            string str = "EMC:GetFreq?;";
            // sendOrderTCP already strips NULs per received chunk; this extra trim keeps the parse
            // identical to the USB form.
            string rstStr = Global1.sendOrderTCP(tcpConnect, str).TrimEnd('\0');
            decimal RstValue = 0;
            compareErrorCode(rstStr);
            if (!errorOccur)
                RstValue = Convert.ToDecimal(rstStr, System.Globalization.CultureInfo.InvariantCulture);
            return RstValue;
        }

        public static decimal getAttenuationTCP(Socket tcpConnect)
        {
            string str = "EMC:GetATT?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str).TrimEnd('\0');
            decimal RstValue = 0;
            compareErrorCode(rstStr);
            if (!errorOccur)
                RstValue = Convert.ToDecimal(rstStr, System.Globalization.CultureInfo.InvariantCulture);
            return RstValue;
        }

        public static string getInputPowerTCP(Socket tcpConnect)
        {
            string str = "EMC:GetInPower?;";
            // Returned raw and unchecked, as in the USB form.
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }

        public static decimal getOutputPowerTCP(Socket tcpConnect)
        {
            string str = "EMC:GetOutPower?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str).TrimEnd('\0');
            decimal RstValue = 0;
            compareErrorCode(rstStr);
            if (!errorOccur)
                RstValue = Convert.ToDecimal(rstStr, System.Globalization.CultureInfo.InvariantCulture);
            return RstValue;
        }

        public static bool getAlcStatusTCP(Socket tcpConnect, out decimal alcPower)
        {
            string str = "EMC:GetAlcStatus?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            Boolean RstValue = false;
            compareErrorCode(rstStr);
            alcPower = 0;
            if (!errorOccur)
            {
                // Same comma split as the USB form: "0,15.0" gives false and alcPower 15.0.
                string[] rst = rstStr.Split(',');
                RstValue = Convert.ToInt32(rst[0].TrimEnd('\0')) == 1;
                alcPower = Convert.ToDecimal(rst[1], System.Globalization.CultureInfo.InvariantCulture);// 强制式 类型 转换
            }
            return RstValue;
        }

        public static string getOutputVswrTCP(Socket tcpConnect)
        {
            string str = "EMC:GetOutVSWR?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }

        public static decimal getTemperatureTCP(Socket tcpConnect)
        {
            string str = "EMC:GetTemp?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str).TrimEnd('\0');
            decimal RstValue = 0;
            compareErrorCode(rstStr);
            if (!errorOccur)
                RstValue = Convert.ToDecimal(rstStr, System.Globalization.CultureInfo.InvariantCulture);
            return RstValue;
        }

        public static decimal[] getFrequencyRangeTCP(Socket tcpConnect)
        {
            string str = "EMC:GetFreqRange?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str).TrimEnd('\0');
            compareErrorCode(rstStr);
            decimal[] RstValue = new decimal[2];
            if (!errorOccur)
            {
                // Same '-' split as the USB form; an error code leaves both entries at 0.
                string[] rst = rstStr.Split('-');
                RstValue[0] = Convert.ToDecimal(rst[0], System.Globalization.CultureInfo.InvariantCulture);
                RstValue[1] = Convert.ToDecimal(rst[1], System.Globalization.CultureInfo.InvariantCulture);
            }
            return RstValue;
        }

        public static decimal[] getAttenuationRangeTCP(Socket tcpConnect)
        {
            string str = "EMC:GetAttRange?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str).TrimEnd('\0');
            compareErrorCode(rstStr);
            decimal[] RstValue = new decimal[2];
            if (!errorOccur)
            {
                string[] rst = rstStr.Split('-');
                RstValue[0] = Convert.ToDecimal(rst[0], System.Globalization.CultureInfo.InvariantCulture);
                RstValue[1] = Convert.ToDecimal(rst[1], System.Globalization.CultureInfo.InvariantCulture);
            }
            return RstValue;
        }

        public static string getAlarmTCP(Socket tcpConnect)
        {
            string str = "EMC:GetAlarm?;";
            // Unlike getAlarmUSB, no trim is done here; any NULs are removed only by
            // sendOrderTCP's per-chunk TrimEnd.
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }

        public static int getWorkstatusTCP(Socket tcpConnect)
        {
            // Same unprefixed command as the USB form; the reply string is handed to
            // Convert.ToInt32 after the error check.
            string str = "getWorkstatus?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            compareErrorCode(rstStr);
            int RstValue = 0;
            if (!errorOccur)
            {
                RstValue = Convert.ToInt32(rstStr);
            }
            return RstValue;
        }

        public static string SetAGCTCP(Socket tcpConnect, Boolean status, decimal AGCvalue)
        {
            string str = "EMC:SetAGC " + (status ? "1" : "0") + "," + AGCvalue.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ";";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }

        public static bool GetAGCTCP(Socket tcpConnect, out decimal AgcValue, out decimal CuGain)
        {
            string str = "EMC:GetAGC?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            // Trimmed at both ends like GetAGCUSB before the error check and the three-field
            // split.
            rstStr = rstStr.Trim('\0');
            compareErrorCode(rstStr);
            CuGain = 0;
            Boolean RstValue = false;
            AgcValue = 0;
            if (!errorOccur)
            {
                string[] rst = rstStr.Split(',');
                RstValue = Convert.ToInt32(rst[0].TrimEnd('\0')) == 1;
                AgcValue = Convert.ToDecimal(rst[1], System.Globalization.CultureInfo.InvariantCulture);
                CuGain = Convert.ToDecimal(rst[2], System.Globalization.CultureInfo.InvariantCulture);
            }
            return RstValue;
        }
 
        //==============================================================
        //Deal returned value
        private static void compareErrorCode(string str)
        {
            // Stores the trimmed reply whether or not it is an error, so after a successful query
            // getErrorCode returns the data itself, e.g. "1000.000".
            errorCode = str.TrimEnd('\0');
            // The comparison ignores case, so "e2" also counts; only E1 to E4 set the flag, and
            // any other reply is treated as data and passed on to the caller's parse.
            if (string.Equals(errorCode, "E1", StringComparison.OrdinalIgnoreCase))
            {
                errorOccur = true;
            }
            else if (string.Equals(errorCode, "E2", StringComparison.OrdinalIgnoreCase))
            {
                errorOccur = true;
            }
            else if (string.Equals(errorCode, "E3", StringComparison.OrdinalIgnoreCase))
            {
                errorOccur = true;
            }
            else if (string.Equals(errorCode, "E4", StringComparison.OrdinalIgnoreCase))
            {
                errorOccur = true;
            }
            else
            {
                errorOccur = false;
            }
        }

        //Input error code
        public static string getErrorCode()
        {
            // Returns null until a checked query has run, since the field is never initialised.
            return errorCode;
        }

        //Input error flag,'true' means error occur
        public static bool getErrorOccur()
        {
            // False until a checked query runs, and afterwards reflects only the most recent one,
            // from either interface.
            return errorOccur;
        }

    }
}
