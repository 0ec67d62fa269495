using System;
using System.Linq;
using System.Threading;
using System.Text;
using System.IO.Ports;
using System.Net.Sockets;

namespace usbLan
{
    class Global1
    {
        //===================================================
        // Primary interface commands
        public static string sendOrderUSB(SerialPort usbPort, string sendStr)
        {
            // Sends the command and then polls for the reply; the result is whatever bytes
            // arrived, decoded as UTF-8 with trailing newlines cut off.
            usbPort.Write(sendStr);//send command from USB serial port
            int byteRead = 0;
            int tempLen = 0;
            int count = 0;
            Byte[] tempBuff = new byte[512];
            string rtnStr;
            try
            {
                // Waits up to 150 polls of 10 ms, about 1.5 s, for the first reply byte; if none
                // arrives the read loop below still runs.
                for (int i = 0; i < 150; i++)//Give true data enough time to prevent fake data
                {
                    tempLen = usbPort.BytesToRead;
                    if (tempLen > 0)
                        break;
                    else
                        Thread.Sleep(10);
                }

                // Keeps reading until more than five empty polls have occurred; the counter is not
                // reset by later data, so gaps add up across the whole reply.
                for (int i = 0; i < 150; i++) //read data from serial port, bytesCount is the number of bytes waiting
                {
                    int bytesCount = usbPort.BytesToRead;
                    // Appends at offset byteRead; a reply longer than the 512-byte buffer makes
                    // Read throw, and the catch keeps only what was stored. A read of 0 bytes
                    // would wait for data under Mono, so it is skipped.
                    if (bytesCount > 0) usbPort.Read(tempBuff, byteRead, bytesCount);
                    if (bytesCount == 0)
                    {
                        count++;
                        Thread.Sleep(10);
                        if (count > 5) break;
                    }
                    else
                        byteRead += bytesCount;
                }
            }
            catch
            { }
            //UTF8 encoding
            rtnStr = Encoding.UTF8.GetString(tempBuff, 0, byteRead).TrimEnd('\n');

            // Only the bytes read are decoded, so the unused, zeroed rest of the buffer is left out.
            return rtnStr;
        }

        //===================================================
        //LAN interface commands
        public static string sendOrderTCP(Socket tcpConnect, string sendStr)
        {
            //Send command from socket
            //Send and receive timeout setting
            tcpConnect.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 100);
            // A failed send is swallowed, so the method still waits for a reply and returns an
            // empty string if none comes.
            try
            {
                //UTF8 encoding
                tcpConnect.Send(Encoding.UTF8.GetBytes(sendStr));
            }
            catch
            {
                Thread.Sleep(10);
            }

            tcpConnect.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);

            string rtnStr = "";
            int dataLen = 0;
            int count = 0;

            // Waits up to 100 polls of 10 ms, about 1 s, for the first reply bytes.
            for (int i = 0; i < 100; i++)//Give true data enough time to prevent fake data
            {
                if (tcpConnect.Available > 0)
                    break;
                else
                    Thread.Sleep(10);
            }

            // Each Receive times out after 100 ms and throws; two timeouts in a row end the reply,
            // and data received in between resets the count.
            for (int i = 0; i < 50; i++)//read data from tcp connect
            {
                Byte[] tempBuff = new byte[1024];
                try
                {
                    // A fresh zeroed buffer per pass lets the '\0' trim below remove the unused
                    // tail; dataLen is not used for slicing.
                    dataLen = tcpConnect.Receive(tempBuff);
                    //UTF8 encoding
                    rtnStr += Encoding.UTF8.GetString(tempBuff).TrimEnd('\0');
                    count = 0;
                }
                catch
                {
                    count++;
                    if (count >= 2) break;
                }
            }
            return rtnStr;
        }
    }
}
