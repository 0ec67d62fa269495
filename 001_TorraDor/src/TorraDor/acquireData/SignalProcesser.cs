/*
 * Talks to the product over a serial port, TCP or UDP broadcast, and keeps the current connection
 * settings in static properties. getComs and getLocalIPs supply the port names and adapter
 * addresses to choose from. The sendOrder methods open a connection, send one command, read one
 * reply and close again. openUSBport and openConnectTCP instead return a connection the caller
 * keeps and passes to the send and receive helpers. Each receive path polls with short sleeps and
 * timeouts, decodes UTF-8 and trims padding, and most failures become false, an empty string,
 * "Failure" or a message in ErrorDeal.Error rather than an exception.
 */
using FTD2XX_NET;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TorraDor.acquireData
{
    internal class SignalProcesser
    {

        /// <summary>
        /// One shared instance, though every member shown here is static and reachable without it.
        /// </summary>
        public static SignalProcesser Instance
        {
            get { return instance; }
        }

        public static string CurrentBaudrate { get; set; } = "";

        public static string CurrentSerielPortName { get; set; } = "";

        public static System.IO.Ports.SerialPort SerialPort { get; set; } = new System.IO.Ports.SerialPort();

        public static string[] Baudrates { get; set; } = { "9600", "115200" };

        public static string CurrentLocalIP { get; set; } = "";

        /// <summary>
        /// The default product address and port are kept as text; sendOrderTCP takes the port as an
        /// int, so callers convert it.
        /// </summary>
        public static string CurrentProductIP { get; set; } = "192.168.1.225";

        public static string CurrentProductPort { get; set; } = "5100";

        public static bool ConnectStatus { get; set; } = false;



        private static bool _isSerialPortAvailable;
        private static bool usb;
        public static Socket TcpSocket;

        static SignalProcesser()
        {
            // accquireCommandReturn rewrites this flag after each command, and the
            // IsSerialPortAvailable setter lets callers change it too.
            _isSerialPortAvailable = true;
            usb = false;
            TcpSocket = null;
        }
        private SignalProcesser()
        {

        }

        private static readonly SignalProcesser instance = new SignalProcesser();

        public static bool Usb { get => usb; set => usb = value; }

        public static bool IsSerialPortAvailable { get => _isSerialPortAvailable; set => _isSerialPortAvailable = value; }

        /// <summary>
        /// 获取Com端口数组
        /// </summary>
        /// <param name="onlyFT232R">是否仅获取FT232R设备</param>
        /// <returns></returns>
        public static string[] getComs(bool onlyFT232R)
        {
            string[] rc=null;

            List<string> cc = new List<string>();
            try
            {
                // The system's port list filters the FTDI results: a device whose COM name is not
                // currently listed is skipped.
                rc = System.IO.Ports.SerialPort.GetPortNames();
                if (onlyFT232R)
                {
                    string upCom =null;
                    // ftIndex is rebuilt in step with cc, so ftIndex[k] is the device index behind
                    // the k-th returned name; if devices 0 and 2 map to listed ports, the result
                    // has two names and ftIndex holds 0 and 2.
                    ft232Ctl.ftIndex.Clear();
                    uint numDevices = 0;
                    ft232Ctl.getFT232DevCount(out numDevices);
                    for (int i = 0; i < Convert.ToInt32(numDevices); i++)
                    {
                        try{
                        // Each device is opened only to ask for its COM name and is closed in
                        // finally; a device that fails to open or answer is skipped.
                        ft232Ctl.cuFtdiDevice.OpenByIndex(Convert.ToUInt32(i));
                        ft232Ctl.cuFtdiDevice.GetCOMPort(out upCom);
                        if (Array.IndexOf(rc, upCom, 0) >= 0)
                        {
                            cc.Add(upCom);
                            ft232Ctl.ftIndex.Add(i);
                        }
                        }
                        catch { } finally
                        {
                            ft232Ctl.cuFtdiDevice.Close();
                        }
                       
                    }
                }
                else
                {
                    for(int i = 0; i < rc.Count(); i++)
                    {
                        cc.Add(rc[i]);
                    }
                }
            }
            catch { }
            string[] result= cc.ToArray();
            return result;
        }

        /// <summary>
        /// 刷新Com端口数组
        /// </summary>
        /// <param name="onlyFT232R">是否仅获取FT232R设备</param>
        /// <returns></returns>
        public static string[] refreshComs(bool onlyFT232R)
        {
            string[] carr = null;
            carr = getComs(onlyFT232R);
            return carr;
        }

        /// <summary>
        /// 获取本机IP地址
        /// </summary>
        /// <returns></returns>
        public static string[] getLocalIPs()
        {
            string[] ipArr = null;
            List<string> lip = new List<string>();
            try
            {
                //获得本机网络接口的信息
                NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface adapter in adapters)
                {

                    // Only wired, physical adapters pass: loopback, PPP, tunnel and Wi-Fi types
                    // are dropped, as is any adapter whose description contains Virtual, VMware or
                    // VirtualBox.
                    if ((adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                    adapter.NetworkInterfaceType != NetworkInterfaceType.Ppp &&
                    adapter.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                    adapter.NetworkInterfaceType != NetworkInterfaceType.Wireless80211 &&
                    !adapter.Description.Contains("Virtual") &&
                    !adapter.Description.Contains("VMware"))
                        &&
                        !adapter.Description.Contains("VirtualBox")
                        )
                    {
                        IPInterfaceProperties adapterProperties = adapter.GetIPProperties();

                        foreach (UnicastIPAddressInformation ip in adapterProperties.UnicastAddresses)
                        {
                            // Only IPv4 addresses are listed, matching the InterNetwork sockets
                            // used by the send methods.
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                lip.Add(ip.Address.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            ipArr = lip.ToArray();
            return ipArr;
        }

        /// <summary>
        /// 刷新本机IP地址
        /// </summary>
        /// <returns></returns>
        public static string[] refreshLocalIPs()
        {
            return getLocalIPs();
        }

        /// <summary>
        /// 通用USB发送数据
        /// </summary>
        /// <param name="comPort"></param>
        /// <param name="baudrate"></param>
        /// <param name="orderStr"></param>
        /// <returns></returns>
        public static string sendOrderUSB(string comPort, int baudrate, string orderStr)
        {
            string recStr = "";
            System.IO.Ports.SerialPort port = new System.IO.Ports.SerialPort();
            port.PortName = comPort;
            port.BaudRate = baudrate;
            // Any rate other than 115200 counts as the slow case and gets extra waiting below.
            bool bool9600 = baudrate != 115200;
            port.StopBits = System.IO.Ports.StopBits.One;
            port.DataBits = 8;
            port.Parity = System.IO.Ports.Parity.None;
            bool openSuccess = false;
            try
            {
                port.Open();
                // An open or write failure returns "Failure" without reading, while a read failure
                // further down returns an empty string, so callers can tell the two apart.
                port.Write(orderStr);
                openSuccess = true;
            }
            catch (Exception ex)
            {
                ErrorDeal.Error = "The port may be occupied!";
                openSuccess = false;
                recStr = "Failure";
            }
            if (openSuccess)
            {
                try
                {
                    port.ReadTimeout = 500;
                    // The wait before reading is 100 ms, plus 300 ms at the slow rate, then up to
                    // 100 polls of 10 ms for the first byte; at 9600 at least 400 ms pass and at
                    // most about 1.4 s.
                    System.Threading.Thread.Sleep(100);
                    byte[] bytesBuffer = new byte[1024];
                    if (bool9600)
                    {
                        System.Threading.Thread.Sleep(300);
                    }
                    for (int i = 0; i < 100; i++)
                    {
                        if (port.BytesToRead > 0) break;
                        System.Threading.Thread.Sleep(10);
                    }
                    // One read takes whatever has arrived, up to 1024 bytes, or throws after the
                    // 500 ms ReadTimeout; bytes arriving after it are not read, and TrimEnd drops
                    // the zero padding of the unused buffer.
                    port.Read(bytesBuffer, 0, bytesBuffer.Length); //获取串口中的数据
                    recStr = System.Text.Encoding.UTF8.GetString(bytesBuffer).TrimEnd('\0'); // 调用本地方法获取数据字符串
                }
                catch (Exception ex)
                {
                    recStr = "";
                }
            }
            port.Close();
            return recStr;
        }

        /// <summary>
        /// 通用TCP发送数据
        /// </summary>
        /// <param name="localIP"></param>
        /// <param name="productIP"></param>
        /// <param name="productPort"></param>
        /// <param name="orderStr"></param>
        /// <returns></returns>
        public static string sendOrderTCP(string localIP, string productIP, int productPort, string orderStr)
        {
            string receivedInformation = "";
            // IPAddress.Parse throws on malformed text, and this happens before any socket exists.
            EndPoint realEndPoint = new IPEndPoint(IPAddress.Parse(productIP), productPort);
            EndPoint localEndPoint = new IPEndPoint(IPAddress.Parse(localIP), 0);
            Socket clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // Binding to the given local IP with port 0 picks the outgoing adapter while letting
            // the system choose the port. A failed bind closes the socket before the error goes on.
            try
            {
                // Port 0 leaves the choice of local port to the system.
                clientSocket.Bind(localEndPoint);
            }
            catch
            {
                clientSocket.Close();
                throw;
            }
            // The connect gets one second; if it has not both completed and connected by then, the
            // socket is closed and "Failure" is returned.
            IAsyncResult result = clientSocket.BeginConnect(productIP, productPort, null, null);
            result.AsyncWaitHandle.WaitOne(1000, true);
            if (result.IsCompleted && clientSocket.Connected)
            {
                try
                {
                    clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 500);
                    //发送
                    clientSocket.Send(System.Text.Encoding.UTF8.GetBytes(orderStr));
                    clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 500);
                    byte[] receiveBytes = new byte[1024];
                    // A single Receive with a 500 ms timeout keeps only the first chunk, up to
                    // 1024 bytes; a send or receive error leaves the reply empty but still shuts
                    // the connection down.
                    int receiveLen = clientSocket.Receive(receiveBytes);
                    receivedInformation += System.Text.Encoding.UTF8.GetString(receiveBytes).TrimEnd('\0');
                }
                catch (Exception ex)
                {
                }
                //关闭
                clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
                clientSocket.Shutdown(SocketShutdown.Both);
                clientSocket.Close();

            }
            else
            {
                clientSocket.Close();
                receivedInformation = "Failure";
            }
            return receivedInformation;
        }

        public static string sendOrderUDP(string localIP, int remotePort, string orderStr, int waitTime)
        {
            string recDataStr = "";
            Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            IPEndPoint localEP = new IPEndPoint(IPAddress.Parse(localIP), 0);
            client.Bind(localEP);
            // The command goes to the limited broadcast address, so every device on the segment
            // listening on remotePort can answer; binding to localIP selects the sending adapter.
            IPEndPoint remote = new IPEndPoint(IPAddress.Broadcast, remotePort);
            byte[] bs = Encoding.UTF8.GetBytes(orderStr); //转化为字节
            client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            client.SendTo(bs, remote);  //进行广播            
            IPEndPoint local = new IPEndPoint(IPAddress.Any, 0);
            EndPoint sender = local;
            // Each receive waits only 10 ms, so the caller's waitTime is the main wait for replies
            // to arrive.
            client.ReceiveTimeout = 10;
            Thread.Sleep(waitTime);
            int okTimes = 0;
            // Replies are collected until more than five receives have failed in total; failures
            // are not reset by a success, so polling continues every 100 ms while replies arrive
            // and stops after the sixth empty poll.
            while (true)
            {
                Thread.Sleep(100);
                byte[] data = new byte[1024];
                int recvLen = 0;
                try
                {
                    string recStr = "";
                    recvLen = client.ReceiveFrom(data, ref sender);
                    recStr = Encoding.UTF8.GetString(data).TrimEnd('\0');
                    // Each reply gets a leading carriage return; the first one is cut off below,
                    // so replies A and B become "\rA\rB" and then "A\rB".
                    recDataStr += "\r" + recStr;
                }
                catch (Exception ex)
                {
                    okTimes++;
                    if (okTimes > 5)
                        break;
                }
            }
            if (recDataStr != "")
            {
                recDataStr = recDataStr.Substring("\r".Length, recDataStr.Length - "\r".Length);
            }
            client.Close();
            return recDataStr;
        }

        public static bool sendStrCOM(System.IO.Ports.SerialPort cuPortCOM, string sendStr)
        {
            bool bStatus = false;
            try
            {
                // The port must already be open, as from openUSBport; nothing here opens or closes
                // it.
                cuPortCOM.Write(sendStr);
                bStatus = true;
            }
            catch
            {
                ErrorDeal.Error = "Data Sending Failure!\r\nThe port may be occupied!";
            }
            return bStatus;
        }

        public static bool receiveStrCOM(System.IO.Ports.SerialPort cuPortCOM, out string recStr)
        {
            bool bStatus = false;
            int recCode = 0;
            int readNum = 0;
            recStr = "";
            try
            {
                byte[] bytesBuffer = new byte[1024];
                // rxBytes is sampled once before this loop and not re-read inside it, so the loop
                // ends at once when bytes were already waiting and otherwise sleeps all 50 passes,
                // about 500 ms.
                int rxBytes = cuPortCOM.BytesToRead;
                for (int i = 0; i < 50; i++)
                {
                    Thread.Sleep(10);
                    if (rxBytes > 0)
                        break;
                }
                Thread.Sleep(10);
                try
                {
                    // Each pass reads whatever is pending at offset recCode; eleven empty polls in
                    // a row end the read, and any data resets that count, so a reply arriving in
                    // one piece ends the read after about 110 ms of silence.
                    for (int i = 0; i < 150; i++)
                    {
                        rxBytes = cuPortCOM.BytesToRead;
                        // A reply longer than the buffer grows it, so no byte is dropped.
                        if (recCode + rxBytes > bytesBuffer.Length) Array.Resize(ref bytesBuffer, recCode + rxBytes);
                        cuPortCOM.Read(bytesBuffer, recCode, rxBytes); //获取串口中的数据
                        if (rxBytes == 0)
                        {
                            Thread.Sleep(10);
                            readNum++;
                            if (readNum > 10)
                            {
                                break;
                            }
                        }
                        else
                        {
                            readNum = 0;
                            recCode = recCode + rxBytes;
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                // Only the recCode bytes actually received are decoded and a trailing newline is
                // trimmed; read errors inside still return true with what was gathered.
                recStr = System.Text.Encoding.UTF8.GetString(bytesBuffer, 0, recCode).TrimEnd('\n');  // 调用本地方法获取数据字符串
                bStatus = true;
            }
            catch
            {
            }
            return bStatus;
        }

        public static bool sendStrTCP(Socket tcpConnect, string sendStr)
        {
            bool bStatus = false;
            try
            {
                // The 500 ms send timeout stops a stalled connection from blocking the caller; a
                // failure returns false with a message in ErrorDeal.Error.
                tcpConnect.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 500);
                tcpConnect.Send(System.Text.Encoding.UTF8.GetBytes(sendStr));
                bStatus = true;
            }
            catch
            {
                ErrorDeal.Error = "Data Sending Failure!\r\nThe port may be occupied!";
            }
            return bStatus;
        }

        public static bool receiveStrTCP(Socket tcpConnect, out string recStr)
        {
            bool bStatus = false;
            recStr = "";
            int nullRecord = 0;
            // A 10 ms receive timeout turns each empty poll into a caught exception, which is how
            // silence is counted below.
            tcpConnect.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 10);
            System.Threading.Thread.Sleep(100);
            // At most 30 polls of a fresh 256-byte buffer run, and five timeouts in a row end the
            // read, with any data resetting that count. A closed connection makes Receive return 0
            // without throwing, which adds nothing and is not counted as silence.
            for (int i = 0; i < 30; i++)
            {
                byte[] bytesBuffer = new byte[256];
                System.Threading.Thread.Sleep(10);
                try
                {
                    tcpConnect.Receive(bytesBuffer);
                    recStr = recStr + System.Text.Encoding.UTF8.GetString(bytesBuffer).TrimEnd('\0');
                    nullRecord = 0;
                }
                catch
                {
                    nullRecord++;
                    if (nullRecord >= 5)
                    {
                        break;
                    }
                }
            }
            // Success means at least one character arrived.
            bStatus = recStr.Length > 0;
            return bStatus;
        }

        public static bool checkIP(string ip)
        {
            string[] ipSpan = ip.Split('.');
            if (ipSpan.Length < 4)
                return false;
            if (int.Parse(ipSpan[0]) < 1 || int.Parse(ipSpan[0]) > 223
                || int.Parse(ipSpan[0]) == 127)
                return false;

            return true;
        }

        public static bool ip_check(string str)
        {
            bool flag = true;
            if (str.Contains("."))
            {
                string[] strArray = new string[4];
                string chData = ".";
                // Splitting into at most four parts leaves extra dots in the last part, which then
                // fails the digits-only test, so 1.2.3.4.5 is rejected.
                strArray = str.Split(chData.ToCharArray(), 4);
                if (strArray.Count().Equals(4))
                {

                    for (int i = 0; i < 4; i++)
                    {
                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^\d+$");
                        // Each part must be one or more digits and at most 255; empty parts fail
                        // the pattern, leading zeros pass, and a digit run beyond int range makes
                        // Convert.ToInt32 throw.
                        if (regex.IsMatch(strArray[i]))
                        {
                            if (Convert.ToInt32(strArray[i]) > 255)
                            {
                                flag = false;
                                break;
                            }
                            else
                            {
                                flag = true;
                            }
                        }
                        else
                        {
                            flag = false;
                            break;
                        }
                    }
                }
                else
                {
                    flag = false;
                }
            }
            else
            {
                flag = false;
            }
            return flag;
        }



        public static System.IO.Ports.SerialPort openUSBport(string comPort, int baudrate) 
        {
            System.IO.Ports.SerialPort port = new System.IO.Ports.SerialPort();            
            try
            {
                // The port comes from usbLan.commonModule; on failure null is returned with
                // ErrorDeal.Error set, so callers must check for null.
                port = usbLan.commonModule.openConnectUSB(comPort, baudrate);
            }
            catch(Exception ex)
            {
                port=null;
                ErrorDeal.Error = "The port may be occupied!";
            }
            return port;
        }

        public static Socket openConnectTCP(string localIP, string productIP, int productPort) 
        {
            Socket connectTCP = null;
            try
            {
                // Null on failure, with the reason in ErrorDeal.Error.
                connectTCP = usbLan.commonModule.openConnectTCP(localIP, productIP, productPort);
            }
            catch (Exception ex)
            {
                connectTCP = null;
                ErrorDeal.Error = "Open connection failed!";
            }
            return connectTCP;
        }

        public static bool recLongStrCOM(System.IO.Ports.SerialPort cuPortCOM, out string recStr)
        {
            bool bStatus = false;
            recStr = null;
            // First bytes are awaited for up to 30 polls of 10 ms, about 300 ms; if none arrive,
            // recStr stays null yet true is returned.
            cuPortCOM.ReadTimeout = 500;
            byte[] bytesBuffer = new byte[1024]; //1024
            int availableBytes = 0;
            int okTimes = 0;
            try
            {
                for (int i = 0; i < 30; i++)
                {
                    Thread.Sleep(10);
                    if (cuPortCOM.BytesToRead > 0)
                    {
                        availableBytes = cuPortCOM.BytesToRead;
                        break;
                    }
                }
                while (availableBytes > 0)
                {
                    // Each pass reads at most 1024 bytes and clears the buffer afterwards, so
                    // TrimEnd only drops padding and bytes from an earlier chunk never carry into
                    // the next.
                    cuPortCOM.Read(bytesBuffer, 0, availableBytes > 1024 ? 1024 : availableBytes); //获取串口中的数据
                    recStr += System.Text.Encoding.UTF8.GetString(bytesBuffer).TrimEnd('\0');  // 调用本地方法获取数据字符串
                    Array.Clear(bytesBuffer, 0, bytesBuffer.Length);
                    // A backlog over one buffer gets 300 ms before the next check and a smaller
                    // one 50 ms; the read ends when a check after the pause finds nothing, so 1500
                    // pending bytes are read as 1024, then after 300 ms the rest.
                    if (availableBytes > 1024)
                    {
                        Thread.Sleep(300);
                    }
                    else
                    {
                        Thread.Sleep(50);
                    }
                    availableBytes = cuPortCOM.BytesToRead;
                }
                bStatus = true;
            }
            catch
            {
            }
            return bStatus;
        }

        /// <summary>
        /// 使用串口得到返回的字符串
        /// </summary>
        /// <param name="serialport"></param>
        /// <param name="orderStr"></param>
        /// <returns></returns>
        public static string accquireCommandReturn(System.IO.Ports.SerialPort serialport, string orderStr, int waitTime = 100)
        {
            string returnStr = "";
            try
            {
                // A closed port goes through the same catch as a write or read error, giving an
                // empty result and a cleared availability flag.
                if (!serialport.IsOpen)
                {
                    throw new Exception("Serial port is not open!");
                }
                serialport.Write(orderStr);//把指定的字符串写到输出缓冲区
                // waitTime, 100 ms by default, is the only wait for the first reply bytes; if none
                // are pending after it, the loop never runs and an empty string returns with the
                // flag set to true.
                Thread.Sleep(waitTime);
                // Reading continues while bytes are pending, in chunks of up to 1024, and the 50
                // ms pause lets late bytes extend the reply.
                while (serialport.BytesToRead > 0)
                {
                    byte[] bytesBuffer = new byte[1024];
                    int length = serialport.Read(bytesBuffer, 0, serialport.BytesToRead > 1024 ? 1024 : serialport.BytesToRead);
                    returnStr += System.Text.Encoding.UTF8.GetString(bytesBuffer).TrimEnd('\0');
                    Thread.Sleep(50);
                }
                _isSerialPortAvailable = true;
            }
            catch (Exception ex)
            {
                _isSerialPortAvailable = false;
                returnStr = "";
            }
            return returnStr;
        }

    }
}
