/*
 * Checks the TorraDor program's helpers that use no WPF type, each against a real endpoint. TCP
 * orders and raw send/receive go to a local Peer, which is built with the replies it gives and
 * lists the commands it got. The IP validators, ErrorDeal's static events and PagePacket's cutting
 * of an Intel HEX file into pages are checked directly. FTDI CBUS pin control needs a device at
 * index 0. Serial orders and device log reads run over the tty named by EMC_TTY at 115200 baud.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using TorraDor;
using TorraDor.acquireData;
using TorraDor.subInterface;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The WPF program's logic that touches no WPF type: TCP against a peer on 127.0.0.1, serial
    /// against the device stand-in's pty (EMC_TTY, default /dev/ttyUSB0).
    /// </summary>
    public class TorraDorTests
    {
        /// <summary>
        /// Both serial tests open this one device path; set EMC_TTY to point them at another tty.
        /// </summary>
        static readonly string Tty = Environment.GetEnvironmentVariable("EMC_TTY") ?? "/dev/ttyUSB0";

        [Fact]
        public void SendOrderTcpReturnsTheReply()
        {
            // sendOrderTCP connects, sends the one command and returns the reply text; in the
            // identity reply the fifth comma field, index 4, is the maker name.
            using (var peer = new Peer("REMC,0,PN,SN,GALRETRO,V1,MAC,IP,MASK,GW,5100,X"))
            {
                string rec = SignalProcesser.sendOrderTCP("127.0.0.1", "127.0.0.1", peer.Port, "Get52Device46Information;");
                Assert.Equal("GALRETRO", rec.Split(',')[4]);
                Assert.Equal(new[] { "Get52Device46Information;" }, peer.Received);
            }
            // a device that refuses the connection
            Assert.Equal("Failure", SignalProcesser.sendOrderTCP("127.0.0.1", "127.0.0.1", Peer.ClosedPort(), "Reset;"));
        }

        [Fact]
        public void ReceiveStrTcpIsTrueOnlyWithAReply()
        {
            // The peer holds a single reply, so the first receive gets it and the second finds
            // nothing and must report false.
            using (var peer = new Peer("18.500"))
            {
                var s = peer.Connect();
                Assert.True(SignalProcesser.sendStrTCP(s, "EMC:GetFreq?;"));
                Assert.True(SignalProcesser.receiveStrTCP(s, out string rec));
                Assert.Equal("18.500", rec);
                Assert.False(SignalProcesser.receiveStrTCP(s, out rec));
            }
        }

        [Fact]
        public void IpChecks()
        {
            // checkIP is expected to refuse the loopback address as well as a three-part address.
            Assert.True(SignalProcesser.checkIP("192.168.1.225"));
            Assert.False(SignalProcesser.checkIP("127.0.0.1"));
            Assert.False(SignalProcesser.checkIP("192.168.1"));
            // ip_check is expected to refuse a part above 255 and a part holding a letter.
            Assert.True(SignalProcesser.ip_check("192.168.1.225"));
            Assert.False(SignalProcesser.ip_check("192.168.1.256"));
            Assert.False(SignalProcesser.ip_check("192.168.a.1"));
        }

        [Fact]
        public void ErrorDealRaisesItsThreeEvents()
        {
            string got = "";
            // Each handler adds a prefix, so the final string shows which property raised which
            // event and in what order.
            ErrorDeal.ErrorEventHandler e1 = m => got += "E:" + m, e2 = m => got += "S:" + m;
            ErrorDeal.SuccessEventHandler ok = m => got += "O:" + m;
            ErrorDeal.errorChanged += e1; ErrorDeal.errorChangedShow += e2; ErrorDeal.successChanged += ok;
            ErrorDeal.Error = "a"; ErrorDeal.Error2 = "b"; ErrorDeal.Success = "c";
            // The events are static, so the handlers are removed again before asserting; otherwise
            // they would stay attached and fire during other tests.
            ErrorDeal.errorChanged -= e1; ErrorDeal.errorChangedShow -= e2; ErrorDeal.successChanged -= ok;
            Assert.Equal("E:aS:bO:c", got);
        }

        [Fact]
        public void HexFileIsCutInto256BytePagesAtTheExtendedAddress()
        {
            // The first record sets the upper address 0x0800. Next come 255 bytes of 0x11 at
            // offset 0, then 01 02 03 at offset 0x00FF, then the end-of-file record. Page 0
            // therefore ends 0x11, 0x01, and page 1, at 0x0800_0100, starts 02 03 and is filled
            // with 0xFF.
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { ":020000040800F2", ":FF000000" + string.Concat(Enumerable.Repeat("11", 255)) + "00",
                ":0300FF00010203F7", ":00000001FF" });
            var pp = new PagePacket();
            Assert.True(pp.praseFile(path));
            File.Delete(path);
            Assert.Equal(2, pp.Packets.Count);
            Assert.Equal(new byte[] { 8, 0, 1, 0 }, pp.Packets[1].Address);
            Assert.Equal(new byte[] { 0x11, 1, 2, 3, 0xFF }, new[] { pp.Packets[0].Data[254], pp.Packets[0].Data[255], pp.Packets[1].Data[0], pp.Packets[1].Data[1], pp.Packets[1].Data[2] });
            // Page 1 holds 02, 03 and 253 bytes of 0xFF. An odd count of 0xFF XORs to 0xFF, so the
            // expected checksum matches the XOR of all 256 bytes.
            Assert.Equal(2 ^ 3 ^ 0xFF, pp.Packets[1].CheckSum);
            // Address bytes 8, 0, 1, 0 XOR to 9.
            Assert.Equal(9, pp.Packets[1].AddressCheckSum);
        }

        [Fact]
        public void SetCbusOutSetsEveryListedPinAndFailsWithoutADevice()
        {
            // Pins 0, 1 and 2 are set in two separate calls. Reading back 0x07 shows the second
            // call kept pin 0 set, with the low three bits standing for those pins.
            ft232Ctl.cuFTindex = 0;
            Assert.True(ft232Ctl.setCBUSxOut(new[] { 0 }, new[] { true }));
            Assert.True(ft232Ctl.setCBUSxOut(new[] { 1, 2 }, new[] { true, true }));
            byte pins = 0;
            ft232Ctl.cuFtdiDevice.OpenByIndex(0);
            ft232Ctl.cuFtdiDevice.GetPinStates(ref pins);
            ft232Ctl.cuFtdiDevice.Close();
            Assert.Equal(0x07, pins);
            // Index 99 names no device, so both copies of ft232Ctl must report failure.
            ft232Ctl.cuFTindex = 99;
            Assert.False(ft232Ctl.setCBUSxOut(new[] { 0 }, new[] { false }));
            USB_Control_Panel.ft232Ctl.cuFTindex = 99;
            Assert.False(USB_Control_Panel.ft232Ctl.setCBUSxOut(new[] { 0 }, new[] { false }));
        }

        [Fact]
        public void SendOrderUsbAsksTheDevice()
        {
            // sendOrderUSB opens the named port itself; a path that cannot be opened yields the
            // string Failure, as a refused TCP order does.
            Assert.StartsWith("REMC,", SignalProcesser.sendOrderUSB(Tty, 115200, "Get52Device46Information;"));
            Assert.Equal("Failure", SignalProcesser.sendOrderUSB("/dev/nonexistent-tty", 115200, "Reset;"));
        }

        [Fact]
        public void AccquireCommandReturnReadsTheReplyOfAnOpenPort()
        {
            using (var port = new SerialPort(Tty, 115200))
            {
                // While the port is still closed, the call returns an empty string and
                // IsSerialPortAvailable reads false; after Open the same property reads true.
                Assert.Equal("", SignalProcesser.accquireCommandReturn(port, "EMC:GetFreq?;"));
                Assert.False(SignalProcesser.IsSerialPortAvailable);
                port.Open();
                // A set is read back by the following get, so the device keeps the value between
                // commands.
                Assert.Equal("SF:18.500", SignalProcesser.accquireCommandReturn(port, "EMC:SetFreq 18.500;"));
                Assert.Equal("18.500", SignalProcesser.accquireCommandReturn(port, "EMC:GetFreq?;"));
                Assert.True(SignalProcesser.IsSerialPortAvailable);
            }
        }

        [Fact]
        public void LogOperationReadsTheDeviceLog()
        {
            // receiveStrCOM reads 0 bytes once the reply is in: .NET returns at once, Mono waits
            // for ReadTimeout (infinite by default), so the port gets one.
            using (var port = new SerialPort(Tty, 115200) { ReadTimeout = 100 })
            {
                port.Open();
                // calTime is given an empty string and must succeed. getTime gives 14 digits. Each
                // listFiles entry starts with the file name before its first comma, and readFile
                // takes that name.
                Assert.True(logOperation.calTime(port, ""));
                Assert.Matches("^[0-9]{14}$", logOperation.getTime(port));
                string[] files = logOperation.listFiles(port);
                string[] lines = logOperation.readFile(port, files[0].Split(',')[0]);
                Assert.StartsWith("A", lines[0]);
            }
        }
    }
}
