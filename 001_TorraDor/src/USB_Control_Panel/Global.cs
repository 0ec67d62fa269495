using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using usbLan;
using USB_Control_Panel.Properties;
using System.Net;
using System.Linq;

// 自定义命名空间类信息，即可方便地做库外公用

namespace USB_Control_Panel
{
    //直接引用命名空间，即可直接使用命名空间类成员变量
  
 
    /// <summary>
    /// 在应用中，常用变量，设置在静态类中作为全局变量
    /// 用法：如下，一般在应用程序开始时定义值，在应用程序过程中使用该全局变量
    /// </summary>
    public class Global
    {
        // A Direct Type of Control Device
        public static bool connect_s = false;

        // alcOrAgc-the command bits
        public static bool ALCorAGC = true;

        // ALC_ENABLE-the command bits
        public static bool ALC_ENABLE = true;

        // AGC_ENABLE-the command bits
        public static bool AGC_ENABLE = true;

        // INPOWER-the command bits
        public static bool INPOWER_ENABLE = true;

        // VSWR-the command bits
        public static bool VSWR_ENABLE = true;

        // LOG_ENABLE
        public static bool LOG_ENABLE = true;

        // ConnectState
        public static bool connectstate = false;

        // version
        public static string ver = "06/2024 v1.01";

        // Form name
        public static string formName = "EMC Amplifier Control Panel";

        // Logo Image for USBLanhost
        public static Image formLogo = Resources.Logo;

        // LogoSize
        public static Size LogoSize = new Size(200, 41);

        // Form Ico
        public static Icon formIco = Resources.Forms;

        // Manufacturer
        public static string manufacturerName = "GALRETRO";

        // Interface-communication mode
        public static bool isUSBconnect = true;

        // TCP-Socket
        public static Socket cuTCPconnect = null;

        // deviceCode
        public static int deviceCode = 0;
        public static string deviceStr = "REMC";

        // Device Name String Array
        public static string[] deviceName = { "EMC Benchtop Amplifier" };

        // max-Input power of current device
        public static decimal max_inpower = 0;

        // min-Input power of current device
        public static decimal min_inpower = 0;

        // min-Output power of current device
        public static decimal min_powerout = 0;

        // max-Output power of current device
        public static decimal max_powerout = 0;

        // PortOrSockect of the control device
        //com-port of control
        public static string ctlPort = "COMx";

        // Baudrate - UsbCtl 
        public static int ctlBaud = 115200;

        // current COM port
        public static SerialPort cuCOMport;

        // local IP address
        public static string localIP;

        // new values of the device
        public static decimal newValueEMC;
        public static decimal newValueAGC;
        public static decimal newCuGain;

        // Err Messege
        public static string[] e2Str = 
        { 
            "Missing semicolon",
            "Incorrect command",
            "Missing space character",
            "Incorrect parameters",
            "Out of range parameters"
        };

        // current Information of Control Device
        public static string[] currDeviceInfos = null;

        // new ALC/AGC status
        public static bool newAlcStatusEMC = false;
        public static bool newAgcStatusEMC = false;

        // query pause flags
        public static bool pauseQuery = false;
        public static bool pausedQuery = false;

        // frequency range
        public static decimal[] emcFreqRange = { 18m, 40m };

        // attenuation range
        public static decimal[] emcAttRange = { 0m, Convert.ToDecimal(31.5) };

        /// <summary>
        /// 获取COM名称数组
        /// </summary>
        /// <param name="onlyFT232R">是否仅为FT232R</param>
        /// <returns></returns>
        public static string[] getCOMnames(bool onlyFT232R)
        {
            // get system all available COM ports
            string[] allCOM = null;
            List<string> cuListCOM = new List<string>();
            try
            {
                allCOM = System.IO.Ports.SerialPort.GetPortNames();
                // get only available FT_COM ports
                if (onlyFT232R)
                {
                    // get only FT232R COM ports
                    string ComNum = null;
                    // ftIndex is rebuilt in step with the returned list, so ftIndex[k] is the
                    // driver index of the k-th returned port name.
                    ft232Ctl.ftIndex.Clear();
                    uint devCount = 0;
                    ft232Ctl.getFT232DevCount(out devCount);
                    for (int i = 0; i < devCount; i++)
                    {
                        try
                        {
                            // Each device is opened only long enough to read its COM name, then
                            // closed even if the lookup throws.
                            ft232Ctl.cuFtdiDevice.OpenByIndex(Convert.ToUInt32(i));
                            ft232Ctl.cuFtdiDevice.GetCOMPort(out ComNum);
                            // A port is listed only if the driver reports it and Windows also
                            // lists it.
                            if (Array.IndexOf(allCOM, ComNum, 0) >= 0)
                            {
                                // if occured in system available ports, then can be opened!
                                cuListCOM.Add(ComNum);
                                // set index exsiting COM
                                ft232Ctl.ftIndex.Add(i);
                            }
                        }
                        catch { }
                        ft232Ctl.cuFtdiDevice.Close();		//close Port to reopen
                    }
                }
                else
                {
                    // all system regular COM ports
                    for (int i = 0; i < allCOM.Count(); i++)
                    {
                        cuListCOM.Add(allCOM[i]);
                    }
                }
            }
            catch
            { }
            // Any failure returns the ports collected so far, possibly an empty array, never null.
            string[] getArray = cuListCOM.ToArray();
            return getArray;
        }

        /// <summary>
        /// 获取本机所有可用的IPv4地址数组
        /// </summary>
        /// <returns></returns>
        public static string[] getLocalIPs()
        {
            string[] getIpArray = null;
            List<string> cuListIP = new List<string>();
            try
            {
                // 获得本机局域网IP地址   
                NetworkInterface[] NetCards = NetworkInterface.GetAllNetworkInterfaces();
                // Keeps adapters that are not loopback, PPP, tunnel or 802.11 wireless and whose
                // description does not mention a virtual adapter.
                foreach (NetworkInterface netCard in NetCards)
                {
                    // 判断网卡是否可用
                    if (!(netCard.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                        netCard.NetworkInterfaceType != NetworkInterfaceType.Ppp &&
                        netCard.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                        netCard.NetworkInterfaceType != NetworkInterfaceType.Wireless80211 &&
                        !netCard.Description.Contains("Virtual") &&
                        !netCard.Description.Contains("VMware")) ||
                        netCard.Description.Contains("VirtualBox"))
                    {
                        continue;
                    }
                    IPInterfaceProperties ips = netCard.GetIPProperties();
                        
                        // Only IPv4 unicast addresses are collected, and one adapter can
                        // contribute several.
                        foreach (UnicastIPAddressInformation ip in ips.UnicastAddresses)
                        {
                            // 判断IPV4地址
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                // 保存IPV4地址字符串
                                cuListIP.Add(ip.Address.ToString());
                            } 
                    }
                }
            }
            catch (Exception)
            { }
            // Never null, and empty when nothing qualifies.
            getIpArray = cuListIP.ToArray();
            return getIpArray;  
        }

        /// <summary>
        /// 打开USB串口
        /// </summary>
        /// <param name="comPort"></param>
        /// <param name="baudrate"></param>
        /// <returns></returns>
        public static SerialPort openUSBport(string comPort, int baudrate)
        {
            // Returns null after a modal popup when opening throws, so callers must check for
            // null.
            SerialPort retSerialPort = new SerialPort();
            try
            {
                // open connect of usb
                retSerialPort = commonModule.openConnectUSB(comPort, baudrate);
            }
            catch (Exception)
            {
                retSerialPort = null;
                Form getForm = new hintsForm(formName, "The port may be occupied!", Color.Red);
                getForm.ShowDialog();
            }
            return retSerialPort;
        }

        // send str to COM
        public  static bool sendStrCOM(SerialPort cuPortCOM, string sendStr)
        {
            // On failure a modal popup blocks until it is dismissed, then false is returned.
            bool opRet = false;
            try
            {
                cuPortCOM.Write(sendStr);
                opRet = true;
            }
            catch
            {
                Form getForm = new hintsForm(formName, "Data Sending Failure!\r\nThe port may be occupied!", Color.Red);
                getForm.ShowDialog();
            }
            return opRet;
        }

        // receive str from COM(maybe no return)
        public static bool receiveStrCOM(SerialPort cuPortCOM, out string recStr)
        {
            bool opRet=false;
            int readIndex = 0;
            int waitTimes = 0;
            recStr = "";
            try
            {            
                // A reply is gathered into this buffer, and the bytes read are decoded.
                byte[] ReadBuffer = new byte[1024];

                #region Thread.Sleep is very important!!
                // Wait for data to return
                int bytes_count = cuPortCOM.BytesToRead;
                for (int i = 0; i < 50; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    if (bytes_count > 0)
                    {
                        break;
                    }
                }
                System.Threading.Thread.Sleep(10);
                #endregion
                //Read data .For some MCU maybe need to cycle to read ofsted data, MCU send string must have ';'
                try
                {
                    // Reads until more than 10 empty polls in a row, about 110 ms of silence, or
                    // 150 passes. Read errors here are swallowed and the bytes read so far are
                    // still decoded.
                    for (int i = 0; i < 150; i++)
                    {
                        bytes_count = cuPortCOM.BytesToRead;
                        // A read of 0 bytes would wait for data under Mono, so it is skipped. A reply
                        // longer than the buffer grows it, so no byte is dropped.
                        if (readIndex + bytes_count > ReadBuffer.Length) Array.Resize(ref ReadBuffer, readIndex + bytes_count);
                        if (bytes_count > 0) cuPortCOM.Read(ReadBuffer, readIndex, bytes_count);

                        if (bytes_count == 0)
                        {
                            System.Threading.Thread.Sleep(10);
                            waitTimes++;
                            // do not have data for a long time
                            if (waitTimes > 10)
                            {
                                break;
                            }
                        }
                        else
                        {
                            waitTimes = 0;
                            readIndex += bytes_count;
                        }
                    }
                   }
                catch
                { }
                // Convert output to string format
                recStr = System.Text.Encoding.UTF8.GetString(ReadBuffer, 0, readIndex).TrimEnd('\n');
                // True whenever decoding is reached, however many bytes came in.
                opRet = true;
            }
            catch
            {
 
            }
            return opRet;
        }

        // close USB port
        public static void closeUSBport(SerialPort cuPortCOM)
        {
            try
            {
                // Errors on close are ignored, so teardown never throws.
                commonModule.closeConnectUSB(cuPortCOM);
            }
            catch
            {
 
            }
        }

        /// <summary>
        /// 通过USB串口发送控制命令
        /// 单片机ACK1#
        /// </summary>
        /// <param name="comPort"></param>
        /// <param name="baudrate"></param>
        /// <param name="orderStr"></param>
        /// <returns></returns>
        public static string  sendOrderUSB(string comPort,int baudrate,string orderStr)
        {
            // Opens its own port for one command and closes it afterwards, so the same port cannot
            // be held open elsewhere at the same time.
            string retMsg = "";
            SerialPort cuPortCOM = new SerialPort();
            cuPortCOM.PortName = comPort;
            cuPortCOM.BaudRate = baudrate;
            bool is115200 = (baudrate == 115200);

            cuPortCOM.StopBits = StopBits.One;
            cuPortCOM.DataBits = 8;
            cuPortCOM.Parity = Parity.None;
            bool isOk = false;
            try
            {
                cuPortCOM.Open();
                cuPortCOM.Write(orderStr);
                isOk = true;
            }
            catch (Exception)
            {
                Form getForm = new hintsForm(formName, "The port may be occupied!", Color.Red);
                getForm.ShowDialog();
                isOk = false;
                // Returns "Failure" when open or write fails, and an empty string when reading
                // fails or times out.
                retMsg = "Failure";
            }
            if (isOk)
            {
                try
                {
                    cuPortCOM.ReadTimeout = 500;
                    System.Threading.Thread.Sleep(100);
                    byte[] ReadBuffer = new byte[1024];
                    // Slower baud rates get another 300 ms because the reply takes longer on the
                    // wire.
                    if (!is115200)
                    {
                        System.Threading.Thread.Sleep(300);
                    }
                    // Polls for up to about 1 s for the first byte.
                    for (int i = 0; i < 100; i++)
                    {
                        if (cuPortCOM.BytesToRead > 0)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(10);
                    }
                    // One Read returns only what is buffered at that moment, up to 1024 bytes. If
                    // nothing has arrived, ReadTimeout throws after 500 ms.
                    cuPortCOM.Read(ReadBuffer, 0, ReadBuffer.Length);
                    // 转换成字符形式输出
                    retMsg = System.Text.Encoding.UTF8.GetString(ReadBuffer).TrimEnd('\0');
                }
                catch (Exception)
                {
                    retMsg = "";
                }
            }
            cuPortCOM.Close();
            return retMsg;
        }
        
        /// <summary>
        /// 通过本机局域网以太网发送控制命令(TCP-Socket发送方式，客户端借助本地端口发送)
        /// 单片机ACK1#
        /// </summary>
        /// <param name="localIP">本机IP地址</param>
        /// <param name="productIP">设备IP地址</param>
        /// <param name="productPort">设备端口</param>
        /// <param name="orderStr">控制命令帧</param>
        /// <returns></returns>
        public static string sendOrderTCP(string localIP, string productIP, int productPort, string orderStr)
        {
            string retMsg = "";
            // productIP must be a literal address, because IPAddress.Parse throws otherwise and
            // nothing here catches it. The socket is created only after both addresses parse.
            EndPoint hostPoint = new IPEndPoint(IPAddress.Parse(productIP), productPort);
            // Port 0 lets the OS choose the local port while binding to the chosen adapter's
            // address.
            EndPoint localPoint = new IPEndPoint(IPAddress.Parse(localIP), 0);

            // create and init TCP/IP socket
            Socket clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // After the socket is closed, the local port can be immediately occupied
            clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

            // Local IP and Port; a failed bind closes the socket before the error goes on.
            try
            {
                clientSocket.Bind(localPoint);
            }
            catch
            {
                clientSocket.Close();
                throw;
            }

            //Connection with sever in asynchronous mode
            IAsyncResult connResult = clientSocket.BeginConnect(productIP, productPort, null, null);
            // Waits at most 1 s for the connection. If it has not been made by then, the socket is
            // closed and "Failure" is returned.
            connResult.AsyncWaitHandle.WaitOne(1000, true);
            if (connResult.IsCompleted && clientSocket.Connected)
            {
                try
                {
                    // Send connecting state
                    clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 500);
                    clientSocket.Send(Encoding.UTF8.GetBytes(orderStr));
                    // 100 ms gives the device time to answer before a single Receive of up to 1024
                    // bytes.
                    System.Threading.Thread.Sleep(100);
                    
                        // Recive application connected ask
                        clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 500);
                        byte[] askRec = new byte[1024];
                        clientSocket.Receive(askRec);
                        // Send or receive errors, including the 500 ms timeouts, leave retMsg
                        // empty rather than "Failure".
                        retMsg += Encoding.UTF8.GetString(askRec).TrimEnd('\0');
                }
                catch (Exception)
                {
                }
                // 设置Socket.Close()不等待
                clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
                clientSocket.Shutdown(SocketShutdown.Both);
                clientSocket.Close();
            }
            else
            {
                clientSocket.Close();
                retMsg = "Failure";
            }
            return retMsg;
        }
        
        /// <summary>
        /// 通过本机局域网以太网发送控制命令
        /// 广播发送方式
        /// </summary>
        /// <param name="localIP">本机IP地址</param>
        /// <param name="remotePort">设备端口</param>
        /// <param name="orderStr">控制命令帧</param>
        /// <returns></returns>
        public static string sendOrderUDP(string localIP, int remotePort, string orderStr, int waitTime)
        {
            // Broadcasts to the local segment and collects every reply, one datagram per entry,
            // joined with '\r'.
            string retMsg = "";
            // create udp scoket
            Socket udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // create broadcast endpoint
            IPEndPoint remoteBroadEndPoint = new IPEndPoint(IPAddress.Broadcast, remotePort);

            // create send array
            byte[] sendArray = Encoding.UTF8.GetBytes(orderStr);

            // enable socket
            udpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);

            // send UDP array message
            udpSocket.SendTo(sendArray, remoteBroadEndPoint);
            
            // create another remote endpoint 
            IPEndPoint remoteAnyEndPoint = new IPEndPoint(IPAddress.Any, 0);
            // ReceiveFrom overwrites this with each sender's address.
            EndPoint remotePointEP = remoteAnyEndPoint;//定义远程Host实体

            // set maky receive UDP message
            udpSocket.ReceiveTimeout = 10;

            // wait for answer 
            System.Threading.Thread.Sleep(100);
            // Counts timeouts in total, not in a row. On a silent network the call returns after
            // about three quarters of a second.
            int canNotReceive = 0;
            for(;;)
            {
                System.Threading.Thread.Sleep(100);
                byte[] rcvBuffer = new byte[1024];

                int recLen = 0;
                try
                {
                    string cuRecMsg = "";

                    // receive from server position
                    recLen = udpSocket.ReceiveFrom(rcvBuffer, ref remotePointEP);

                    // convert bytes to string
                    cuRecMsg = Encoding.UTF8.GetString(rcvBuffer).TrimEnd('\0');

                    // add to 
                    retMsg = retMsg + "\r" + cuRecMsg;
                }
                catch (Exception)
                {
                    // can't get any answer in this host and add count
                    canNotReceive++;

                    // consider this host is empty and exit
                    if (canNotReceive > 5)
                    {
                        break;
                    }
                }
            }

            // TRIM begin of message
            if (retMsg != "")
            {
                // Drops the '\r' added before the first reply. Example: replies "A" and "B" build
                // "\rA\rB", which is returned as "A\rB".
                retMsg = retMsg.Substring("\r".Length, retMsg.Length - "\r".Length);
            }


            udpSocket.Close();

            return retMsg;
        }

        // get value Precision
        public static int getValuePrecision(decimal inValue)
        {
            // Number of decimal places from 0 to 6. 31.5 gives 1, 0.25 gives 2 and 18 gives 0.
            // Anything finer than 6 places gives 6.
            int retDig = 0;
            decimal cuValue = inValue;
            for (int i = 0; i < 6; i++)
            {
                cuValue = inValue*Convert.ToInt32(System.Math.Pow(10, i));
                if (cuValue == Convert.ToInt32(cuValue))
                {
                    // extract current Precision
                    retDig=i;
                    break;

                }
                // set max Precision in this type
                retDig = 6;
            }
            return retDig;
        }

        // open pdf of communication host command
        public static bool openPDF(string pdfName)
        {
            bool opRet=false;
            try
            {
                // Get full current path and name in  c# windows application
                string cuPath = Path.GetFullPath(Path.Combine(System.Environment.CurrentDirectory, pdfName));
                System.Diagnostics.Process.Start(cuPath);
                opRet = true;
            }
            catch(Exception)
            {
                Form getForm = new hintsForm(formName, "Can't open file:\r\n" + pdfName + ",\r\nMake sure you have a PDF reader!", Color.Red);
                getForm.ShowDialog();
            }
            return opRet;
        }

        // use in another mode of LAN connect
        // open LAN connection
        public static Socket openConnectTCP(string localIP, string productIP, int productPort)
        {
            Socket retConnect = null;
            try
            {
                // Returns null after a modal popup when the connection fails.
                retConnect = commonModule.openConnectTCP(localIP, productIP, productPort);
            }
            catch
            {
                retConnect = null;
                Form getForm = new hintsForm(formName, "Open connection failed!", Color.Red);
                getForm.ShowDialog();
            }            
            return retConnect;
        }

        // close LAN connection
        public static void closeConnectTCP(Socket tcpConnect)
        {
            // 设置Socket.Close()不等待
            tcpConnect.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
            commonModule.closeConnectTCP(tcpConnect);
        }

        // send string TCP
        public static bool sendStrTCP(Socket tcpConnect, string sendStr)
        {
            bool opRet=false;
            try
            {
                // 500 ms send timeout, and a failure shows a modal popup.
                tcpConnect.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 500);
                tcpConnect.Send(Encoding.UTF8.GetBytes(sendStr));
                opRet=true;
            }
            catch
            {
                Form getForm = new hintsForm(formName, "Send string failure!\r\nThe port may be occupied!", Color.Red);
                getForm.ShowDialog();
            }
            return opRet;
        }

        // receive str from TCP(maybe no return)
        public static bool receiveStrTCP(Socket tcpConnect, out string recStr)
        {
            bool opRet=false;
            recStr="";
            int dataNone=0;
            // Determines whether the incoming message has timed out
            tcpConnect.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 10);
            // Each Receive waits at most 10 ms. Five failures in a row, or 30 passes, end the
            // read, so a silent peer returns after about 200 ms.
            System.Threading.Thread.Sleep(100);      
            for (int i = 0; i < 30; i++)
            {
                // Read in 256-byte chunks, with each chunk's trailing NULs trimmed before joining.
                byte[] receiveArray = new byte[256];
                System.Threading.Thread.Sleep(10);
                
                // Receive Data
                try
                {
                    // Recive application connected ask
                    tcpConnect.Receive(receiveArray);
                    // concat 
                    recStr += Encoding.UTF8.GetString(receiveArray).TrimEnd('\0');
                    // no received data counts
                    dataNone = 0;
                }
                catch
                {
                    dataNone++;
                    if (dataNone >= 5)
                    {
                        break;
                    }        
                }            
            }
            // True only when some text arrived.
            opRet = (recStr.Length > 0);
            return opRet;
        }

        // receive log str from COM(maybe no return)
        public static bool recLongStrCOM(SerialPort cuPortCOM, out string recStr)
        {
            bool opRet = false;
            // Stays null when no bytes arrive, and listFiles and readFile test for that.
            recStr = null;
            // read by byte
            cuPortCOM.ReadTimeout = 500;
            // read buffer
            byte[] ReadBuffer = new byte[1024];
            int bytes_count = 0;
            int waitTimes = 0;
            #region Thread.Sleep is very important!!
            // Wait for data to return
            try
            {
                // Waits up to about 300 ms for the first byte.
                for (int i = 0; i < 30; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    if (cuPortCOM.BytesToRead > 0)
                    {
                        break;
                    }
                }
                
                // Keeps reading while data arrives. Ten empty 30 ms polls in a row, about 300 ms
                // of silence, or 100 passes end the reply.
                for (int i = 0; i < 100; i++)
                {
                    System.Threading.Thread.Sleep(30);
                    bytes_count = cuPortCOM.BytesToRead;
                    if (bytes_count > 0)
                    {
                        // At most 1024 bytes per read, matching the buffer size.
                        int readLen = cuPortCOM.Read(ReadBuffer, 0, (bytes_count > 1024?1024:bytes_count));
                        // Convert output to string format
                        recStr += System.Text.Encoding.UTF8.GetString(ReadBuffer, 0, readLen).TrimEnd('\0');
                        waitTimes = 0;
                    }
                    else
                    {
                        // do not have data for a while and add counts
                        waitTimes++;
                    }
                    // consider this time is end of data communication
                    if (waitTimes >= 10)
                    {
                        break;
                    }
                }
                opRet = true;
            }
            catch
            { }
            #endregion
            return opRet;
        }
    }
}
