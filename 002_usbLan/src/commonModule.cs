/*
 * Opens, queries and closes the instrument's two links: a SerialPort set to 8 data bits, one stop
 * bit and no parity, and a TCP Socket bound to a chosen local IPv4 address and connected within 2
 * s. Each query builds a semicolon-terminated command and hands it to Global1's USB or TCP send
 * routine, returning the reply text unparsed, while the reset calls write directly and then only
 * wait. The open methods return the handles that the query, reset and close methods here and the
 * emcBenchtopAmplifier methods take, so a caller opens first, then queries, then closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;

namespace usbLan
{
    public class commonModule
    {

        //########################################################################
        //Basic module functions
        public static string[] getCOMnames()
        {
            // Stays null if listing the ports throws, so callers must check for null as well as
            // for an empty array.
            string[] ports = null;
            try
            {
                ports = SerialPort.GetPortNames();
            }
            catch (Exception)
            { }
            return ports;
        }

        //########################################################################
        //USB interfaces functions
        public static SerialPort openConnectUSB(string comPort, int baudrate)
        {
            SerialPort usbPort = new SerialPort();

            usbPort.PortName = comPort;//Set COM as necessary
            usbPort.BaudRate = baudrate;//Set baudrate as necessary
            usbPort.StopBits = StopBits.One;
            usbPort.DataBits = 8;
            usbPort.Parity = Parity.None;

            // Open throws if the port is missing or already in use, and that exception reaches the
            // caller.
            usbPort.Open();
            return usbPort;
        }

        public static void closeConnectUSB(SerialPort usbPort)
        {
            usbPort.Close();
        }

        public static string getProductInformationUSB(SerialPort usbPort)
        {
            // The identification reply is returned as raw text; an error-code reply is not checked
            // here.
            string str = "*IDN?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str);

            return rstStr;
        }

        public static void resetDeviceUSB(SerialPort usbPort)
        {
            // Written without Global1, so no reply is read; the 200 ms pause gives the device time
            // before the next command.
            usbPort.Write("Reset;");
            Thread.Sleep(200);//delay 200ms
        }

        public static string getMAC_USB(SerialPort usbPort)
        {

            string str = "GetMAC?;";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }

        public static string setBaudrateUSB(SerialPort usbPort, int baudrate)
        {
            // Only the device is told the new rate, e.g. 115200 gives "SetBaudrate 115200;"; this
            // port's own BaudRate is not changed here.
            string str = "SetBaudrate " + baudrate.ToString() + ";";
            string rstStr = Global1.sendOrderUSB(usbPort, str);
            return rstStr;
        }


        //Error string
        public static string queryErrorDescription(string errorCode)
        {
            string[] errorArray ={ "Missing semicolon", "Incorrect command", "Missing space character", "Incorrect parameter format", "Out of range parameters"};

            // Reads only the character at index 1, so "E3" gives 3, index 2, "Missing space
            // character"; a code shorter than two characters, a non-digit there, or a digit
            // outside 1 to 5 throws.
            string rstErrorStr = errorArray[Convert.ToInt32(errorCode.Substring(1, 1))-1];
            return rstErrorStr;
        }

        //##############################################################################
        // LAN interfaces functions
        public static string[] getLocalIPs()
        {
            string[] iPs = null;
            List<string> iPs_temp = new List<string>();
            try
            {
                string hostName = Dns.GetHostName();
                IPAddress[] addresses = Dns.GetHostAddresses(hostName);
                foreach (var address in addresses)
                {
                    // Keeps IPv4 addresses only, matching the InterNetwork socket that
                    // openConnectTCP creates and binds to one of them.
                    if (address.AddressFamily.ToString() == "InterNetwork")
                    {
                        iPs_temp.Add(address.ToString());
                    }
                }
            }
            catch (Exception)
            { }
            // On a lookup failure the addresses gathered so far are returned, so the result is
            // never null but may be empty.
            iPs = iPs_temp.ToArray();
 
            return iPs;
        }

        public static Socket openConnectTCP(string localIP, string productIP, int productPort)
        {
            //Product ip and port
            EndPoint remoteEP = new IPEndPoint(IPAddress.Parse(productIP), productPort);
            //Local ip and port
            EndPoint localEP = new IPEndPoint(IPAddress.Parse(localIP), 0);

            //Create socket connect
            Socket tcpConnect = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            
            //Bind the local ip and port
            tcpConnect.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // Binding to port 0 picks the outgoing interface and leaves the local port to the OS.
            // A local address no longer assigned fails here, and the socket is closed.
            try
            {
                tcpConnect.Bind(localEP);
            }
            catch
            {
                tcpConnect.Close();
                throw;
            }

            //Connect LAN interfaces with product
            IAsyncResult result = tcpConnect.BeginConnect(productIP, productPort, null, null);
            // Waits at most 2 s; a connection refused or not made by then closes the socket and
            // throws, as a failed open.
            result.AsyncWaitHandle.WaitOne(2000, true);//Connect time set
            if (!tcpConnect.Connected)
            {
                tcpConnect.Close();
                throw new SocketException((int)SocketError.TimedOut);
            }

            return tcpConnect;
        }

        public static void closeConnectTCP(Socket tcpConnect)
        {
            tcpConnect.Close();
        }

        public static string getProductInformationTCP(Socket tcpConnect)
        {
            string str = "*IDN?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);

            return rstStr;
        }

        public static void resetDeviceTCP(Socket tcpConnect)
        {
            // Sent directly, without Global1's timeouts or reply read, so a send failure throws to
            // the caller; the pause here is 100 ms against 200 ms for the USB reset.
            tcpConnect.Send(Encoding.UTF8.GetBytes("Reset;"));
            Thread.Sleep(100);//delay 100ms
        }

        public static string getMAC_TCP(Socket tcpConnect)
        {
            string str = "GetMAC?;";
            string rstStr = Global1.sendOrderTCP(tcpConnect, str);
            return rstStr;
        }
    }
}
