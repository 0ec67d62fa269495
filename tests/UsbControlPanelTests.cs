/*
 * Drives the WinForms panel and its dialogs on the test thread. Each test fills Global the way the
 * connect step does, opens a form, presses its buttons with PerformClick and reads private
 * controls by reflection. Dialogs that open meanwhile are answered by WinForms timers, which tick
 * only while WaitFor or a dialog pumps messages. A local Peer replays fixed replies in order and
 * lists the commands the forms sent. The log, upgrade and connect tests use the serial device at
 * EMC_TTY or a listener at EMC_PORT instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using USB_Control_Panel;
using USB_Control_Panel.ctlInterface;
using USB_Control_Panel.subInterface;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The WinForms program (USB_Control_Panel): emcForm and its dialogs against a peer on
    /// 127.0.0.1, with Global filled as the connect step fills it; the device log over the serial
    /// link of the device stand-in (EMC_TTY). Forms need a display (test.sh runs under Xvfb).
    /// </summary>
    public class UsbControlPanelTests : IDisposable
    {
        /// <summary>
        /// The identity as the connect step stores it: index 2 is the PN, 4 the maker, 6 the MAC, 7
        /// the device IP and 10 the TCP port.
        /// </summary>
        const string Identity = "REMC,0,PN-1,SN-2,GALRETRO,V1.0,00:11:22:33:44:55,127.0.0.1,255.255.255.0,127.0.0.254,5100,X";
        /// <summary>
        /// Instance members only: the forms' designer controls and their private handlers.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly string cwd = Environment.CurrentDirectory;
        /// <summary>
        /// The WinForms timers made by Answer, disposed at the end so they do not act on dialogs
        /// opened by later tests.
        /// </summary>
        readonly List<IDisposable> timers = new List<IDisposable>();
        /// <summary>
        /// The panel a test opened; Dispose closes it if the test left it open.
        /// </summary>
        emcForm panel;

        // emcForm writes its "Operation Record" folder into the current directory.
        public UsbControlPanelTests() => Environment.CurrentDirectory = Path.GetTempPath();

        public void Dispose()
        {
            // A test that fails early never reaches its own close, so a panel still open is closed
            // here, before the timers are stopped.
            if (panel != null && !panel.IsDisposed)
                panel.Close();
            timers.ForEach(t => t.Dispose());
            Environment.CurrentDirectory = cwd;
        }

        static T Get<T>(object o, string name)
        {
            var type = o.GetType();
            // GetField with NonPublic finds only fields declared on that exact type, so the loop
            // walks up the base types. A name found nowhere runs the type to null and throws.
            while (type.GetField(name, Private) == null)
                type = type.BaseType;
            return (T)type.GetField(name, Private).GetValue(o);
        }

        static string Record(Form form) => Get<TextBox>(form, "tbAlarmInfo").Text;

        /// <summary>Pumps this thread's messages until the condition holds (10 s at most).</summary>
        static void WaitFor(Func<bool> condition)
        {
            // 200 turns of 50 ms give the 10 s. DoEvents runs queued work such as BeginInvoke
            // calls and timer ticks, which run only while this thread pumps.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // The condition is asserted once more, so running out of time fails the test instead
            // of passing silently.
            Assert.True(condition());
        }

        /// <summary>Acts once on each dialog of type T that opens, on any thread, until the test ends.</summary>
        HashSet<Form> Answer<T>(Action<T> act) where T : Form
        {
            var done = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // ToList copies OpenForms because act may close a form while it is being listed.
                // done.Add returns false for a form already seen, so each dialog is handled once,
                // and only after it is visible.
                foreach (var f in Application.OpenForms.OfType<T>().ToList().Where(f => f.Visible && done.Add(f)))
                    act(f);
            };
            timer.Start();
            timers.Add(timer);
            return done;
        }

        /// <summary>
        /// BeginInvoke queues the close on the form's own thread; it runs after the handler that
        /// found the form has returned.
        /// </summary>
        static void Close(Form f) => f.BeginInvoke(new Action(f.Close));

        /// <summary>Opens emcForm over TCP to the peer; without monitor it stops polling at once.</summary>
        emcForm OpenPanel(Peer peer, bool monitor)
        {
            // The values formConnect would store after a LAN connect: ctlPort holds the device
            // address and ctlBaud the peer's TCP port.
            Global.isUSBconnect = false;
            Global.ctlPort = "127.0.0.1";
            Global.ctlBaud = peer.Port;
            Global.localIP = "127.0.0.1";
            Global.currDeviceInfos = Identity.Split(',');
            Global.min_powerout = 30;
            Global.max_powerout = 60;
            Global.min_inpower = -20;
            Global.max_inpower = 5;
            Global.ALCorAGC = true;
            Global.connect_s = true;
            panel = new emcForm();
            // The start-monitor handler is invoked once to switch polling off, so only the two
            // range replies are used up before the test's own commands.
            if (!monitor)
                typeof(emcForm).GetMethod("btStartMonitor_Click", Private).Invoke(panel, new object[] { null, null });
            panel.Show();
            return panel;
        }

        [Fact]
        public void OnePollPassFillsTheFields()
        {
            // Replies in the order one polling pass asks, as the assertions map them: frequency
            // range, attenuation range, output status, frequency, output power, ALC status and
            // level, attenuation, temperature, input power, VSWR, AGC status with level and gain,
            // then six alarm flags.
            using (var peer = new Peer("18-40", "0-31.5", "1", "18.500", "45.0", "0,45.0", "10.5", "25.0", "-3.2", "1.20", "0,30.0,42.5", "0,0,1,0,0,0"))
            {
                var form = OpenPanel(peer, true);
                WaitFor(() => Record(form).Contains("Over Temperature Alarm!"));
                Assert.Equal("18.500", Get<TextBox>(form, "tbFreq").Text);
                Assert.Equal("10.5", Get<TextBox>(form, "tbAtt").Text);
                // Worked values: 45.0 dBm is 10^4.5 mW, about 31.6 W; 25.0 °C is 77.0 °F; -3.2 dBm
                // is 10^-0.32 mW, about 0.48 mW, shown as 0.5.
                Assert.Equal("45.0/31.6", Get<TextBox>(form, "tbOutPower").Text);
                Assert.Equal("77.0  /  25.0", Get<TextBox>(form, "tb_Temp").Text);
                Assert.Equal("-3.2/0.5", Get<TextBox>(form, "tb_inpower").Text);
                Assert.Equal("1.20", Get<TextBox>(form, "tb_vswr").Text);
                // Only the third alarm flag is 1, so the temperature line is recorded and the
                // current line is not.
                Assert.DoesNotContain("Over Current Alarm!", Record(form));
                Assert.True(Get<bool>(form, "rfOutputStatus"));
                // The frequency range reply 18-40 is split and kept in Global for the dialogs.
                Assert.Equal(new[] { 18m, 40m }, Global.emcFreqRange);
            }
        }

        [Fact]
        public void FifthFailedStepIsReportedWithItsOwnText()
        {
            // Replies 3 to 6 and 11 are not numbers, so the AGC query is the fifth failure. The
            // test expects it to stop monitoring, show one hint and record its own text.
            using (var peer = new Peer("18-40", "0-31.5", "x", "x", "x", "x", "10.5", "25.0", "-3.2", "1.20", "x"))
            {
                var form = OpenPanel(peer, true);
                var hints = Answer<hintsForm>(Close);
                // The test waits until the hint is closed as well as shown, so the close posted by
                // Answer has run before the record is read.
                WaitFor(() => hints.Count == 1 && !hints.First().Visible);
                Assert.Contains("Get AGC Status Failed!", Record(form));
                Assert.Equal("   Connect", Get<Button>(form, "btStartMonitor").Text);
            }
        }

        [Fact]
        public void RfButtonTogglesTheOutput()
        {
            using (var peer = new Peer("18-40", "0-31.5", "SS:1"))
            {
                var form = OpenPanel(peer, false);
                // The operation thread's line is written on the UI thread: Mono's WinForms deadlocks otherwise.
                var writers = new List<Thread>();
                // Each change to the record notes the thread it ran on; every one of them must be
                // the test thread.
                Get<TextBox>(form, "tbAlarmInfo").TextChanged += (s, e) => writers.Add(Thread.CurrentThread);
                Get<Button>(form, "btRFout").PerformClick();
                WaitFor(() => Record(form).Contains("Set RF-Output ON Successful!"));
                // The reply SS:1 confirms the set, and the panel's flag follows it.
                Assert.Equal("EMC:SetOutputStatus 1;", peer.Received.Last());
                Assert.True(Get<bool>(form, "rfOutputStatus"));
                Assert.All(writers, t => Assert.Same(Thread.CurrentThread, t));
            }
        }

        [Fact]
        public void FrequencyIsSetThroughItsDialog()
        {
            using (var peer = new Peer("18-40", "0-31.5", "SF:20.000"))
            {
                var form = OpenPanel(peer, false);
                // The timer finds the dialog while WaitFor pumps; OK with 20 sends the value with
                // three decimals.
                Answer<SetFreqAttEMC>(d => { Get<NumericUpDown>(d, "nudValue").Value = 20m; Get<Button>(d, "btOK").PerformClick(); });
                Get<Button>(form, "btSetFreq").PerformClick();
                WaitFor(() => Record(form).Contains("Set Frequency as 20.000GHz Successful!"));
                Assert.Equal("EMC:SetFreq 20.000;", peer.Received.Last());
                Assert.Equal("20.000", Get<TextBox>(form, "tbFreq").Text);
            }
        }

        [Fact]
        public void AttenuationIsSetThroughItsDialog()
        {
            using (var peer = new Peer("18-40", "0-31.5", "SA:12.5"))
            {
                var form = OpenPanel(peer, false);
                // Attenuation is sent with one decimal, so 12.5 gives SetATT 12.5.
                Answer<SetFreqAttEMC>(d => { Get<NumericUpDown>(d, "nudValue").Value = 12.5m; Get<Button>(d, "btOK").PerformClick(); });
                Get<Button>(form, "btSetAtt").PerformClick();
                WaitFor(() => Record(form).Contains("Set Attenuation as 12.5dB Successful!"));
                Assert.Equal("EMC:SetATT 12.5;", peer.Received.Last());
                Assert.Equal("12.5", Get<TextBox>(form, "tbAtt").Text);
            }
        }

        [Fact]
        public void AlcIsSetThroughItsDialog()
        {
            using (var peer = new Peer("18-40", "0-31.5", "SOP:40.0", "SAS:1"))
            {
                var form = OpenPanel(peer, false);
                Answer<SetAlcEMC>(d => { Get<CheckBox>(d, "cbStatus").Checked = true; Get<NumericUpDown>(d, "nudValue").Value = 40m; Get<Button>(d, "btOK").PerformClick(); });
                Get<Button>(form, "btSetALC").PerformClick();
                WaitFor(() => Record(form).Contains("Set ALC(40.0dBm,ON) Successful!"));
                // Skip(2) passes over the two range queries made when the panel opened. Output
                // power is set before the ALC switch, and each gets its own reply.
                Assert.Equal(new[] { "EMC:SetOutPower 40.0;", "EMC:SetAlcStatus 1;" }, peer.Received.Skip(2));
                Assert.Equal("ON", Get<Label>(form, "lbALCstatus").Text);
                Assert.Equal("40.0 dBm", Get<Label>(form, "lbALCvalue").Text);
            }
        }

        [Fact]
        public void AgcIsSetThroughItsDialog()
        {
            using (var peer = new Peer("18-40", "0-31.5", "AGC:1,30.0"))
            {
                var form = OpenPanel(peer, false);
                var shown = new List<decimal>();
                // The value the dialog opens with is stored before the test overwrites it; the
                // command sends the status first, then the level.
                Answer<SetAgcEMC>(d => { shown.Add(Get<NumericUpDown>(d, "nudValue").Value); Get<CheckBox>(d, "cbStatus").Checked = true; Get<NumericUpDown>(d, "nudValue").Value = 30m; Get<Button>(d, "btOK").PerformClick(); });
                Get<Button>(form, "bt_agc").PerformClick();
                WaitFor(() => Record(form).Contains("Set AGC(30.0dB,ON) Successful!"));
                Assert.Equal("EMC:SetAGC 1,30.0;", peer.Received.Last());
                Assert.Equal("AGC Status", Get<Label>(form, "lb_alc").Text);
                // the dialog starts from the AGC level (0.0 dB), not the ALC one (45.0 dBm), and the
                // new level goes to the AGC labels
                Assert.Equal(new[] { 0m }, shown);
                Assert.Equal("30.0 dB", Get<Label>(form, "lb_AgcValue").Text);
                Assert.Equal("45.0 dBm", Get<Label>(form, "lbALCvalue").Text);
            }
        }

        [Fact]
        public void RefusedSetIsRecordedAsFailed()
        {
            using (var peer = new Peer("18-40", "0-31.5", "E5"))
            {
                var form = OpenPanel(peer, false);
                // OK is pressed on the value the dialog offers, which the expected record shows is
                // 18.000, the bottom of the 18-40 range. The E5 reply makes the set fail, and the
                // hint it opens is closed.
                Answer<SetFreqAttEMC>(d => Get<Button>(d, "btOK").PerformClick());
                Answer<hintsForm>(Close);
                Get<Button>(form, "btSetFreq").PerformClick();
                WaitFor(() => Record(form).Contains("Set Frequency as 18.000GHz Failed!"));
                // The raw reply is shown as received, and the frequency field keeps its
                // placeholder.
                Assert.Equal("E5", Get<TextBox>(form, "tbRecStr").Text);
                Assert.Equal("--", Get<TextBox>(form, "tbFreq").Text);
            }
        }

        [Fact]
        public void ResetRestartsTheDeviceAndClosesThePanel()
        {
            using (var peer = new Peer("18-40", "0-31.5"))
            {
                var form = OpenPanel(peer, false);
                // Answering Yes to the warning lets the reset go out; the panel then closes and
                // disposes itself.
                Answer<warningPrompt>(w => Get<Button>(w, "buttonY").PerformClick());
                Get<Button>(form, "btReset").PerformClick();
                WaitFor(() => form.IsDisposed && peer.Received.Contains("Reset;"));
            }
        }

        [Fact]
        public void FreqAttDialogKeepsToTheDeviceRange()
        {
            // With 1 as the first argument the dialog is held to emcAttRange. 40.0 is above 31.5,
            // so OK stores the top of the range and still closes with Yes.
            Global.emcAttRange = new[] { 0m, 31.5m };
            using (var dialog = new SetFreqAttEMC(1, "40.0"))
            {
                dialog.Show();
                Get<Button>(dialog, "btOK").PerformClick();
                Assert.Equal(31.5m, Global.newValueEMC);
                Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            }
        }

        [Fact]
        public void QueryDialogShowsTheStoredIdentity()
        {
            Global.currDeviceInfos = Identity.Split(',');
            using (var dialog = new queryEMC())
            {
                // Each identity field appears as a labelled line taken from its index in
                // currDeviceInfos.
                string text = Get<TextBox>(dialog, "tbInfos").Text;
                Assert.Contains("PN: PN-1", text);
                Assert.Contains("MAC: 00:11:22:33:44:55", text);
                Assert.Contains("Port: 5100", text);
            }
        }

        [Fact]
        public void ReadLogDialogReadsTheDeviceLogOverItsOwnPort()
        {
            // The log port is not the amplifier's port: the replies must come from the dialog's.
            Global.cuCOMport = null;
            // Any hint the dialog raises is closed, so a failing step cannot stop the clicks that
            // follow.
            Answer<hintsForm>(Close);
            using (var dialog = new readLogEMC())
            {
                dialog.Show();
                Get<ComboBox>(dialog, "cbPort").SelectedItem = Environment.GetEnvironmentVariable("EMC_TTY") ?? "/dev/ttyUSB0";
                // Open, list, pick the first file, read: listing needs the opened port and reading
                // needs a chosen file, so the order matters.
                Get<Button>(dialog, "btOpen").PerformClick();
                Get<Button>(dialog, "btList").PerformClick();
                Get<ListBox>(dialog, "lbFiles").SelectedIndex = 0;
                Get<Button>(dialog, "btRead").PerformClick();
                Assert.StartsWith("A", Get<TextBox>(dialog, "tbLog").Text);
                Get<Button>(dialog, "btGetTime").PerformClick();
                Assert.Matches(@"^\d{14}$", Get<TextBox>(dialog, "tbTime").Text);
                // A successful time set is reported on lbResult.
                Get<Button>(dialog, "btSetTime").PerformClick();
                Assert.Equal("Time set", Get<Label>(dialog, "lbResult").Text);
                dialog.Close();
            }
        }

        /// <summary>
        /// The same device path the other test classes use.
        /// </summary>
        static readonly string Tty = Environment.GetEnvironmentVariable("EMC_TTY") ?? "/dev/ttyUSB0";

        /// <summary>The connect form set to LAN, to a device on 127.0.0.1 at the given port.</summary>
        static formConnect LanConnectForm(int port)
        {
            // Only the LAN fields are filled in.
            var form = new formConnect();
            Get<RadioButton>(form, "rbLAN").Checked = true;
            Get<ComboBox>(form, "cbLocalIP").Text = "127.0.0.1";
            Get<TextBox>(form, "tbDeviceIP").Text = "127.0.0.1";
            Get<TextBox>(form, "tbTcpPort").Text = port.ToString();
            return form;
        }

        [Fact]
        public void ConnectFillsGlobalAndOpensMonitoring()
        {
            // This test needs a device answering the whole connect sequence on EMC_PORT, 5100 by
            // default, rather than a Peer.
            var form = LanConnectForm(Convert.ToInt32(Environment.GetEnvironmentVariable("EMC_PORT") ?? "5100"));
            form.Show();
            Get<Button>(form, "btConnect").PerformClick();
            // Single fails if the connect left no panel open or more than one.
            panel = Application.OpenForms.OfType<emcForm>().Single();
            Assert.True(Global.connect_s && !Global.isUSBconnect && !form.Visible);
            Assert.Equal("GALRETRO", Global.currDeviceInfos[4]);
            Assert.Equal(new[] { 30m, 60m, -20m, 5m }, new[] { Global.min_powerout, Global.max_powerout, Global.min_inpower, Global.max_inpower });
            // The module flags and the power ranges come from the connect step's own queries to
            // the device.
            Assert.True(Global.VSWR_ENABLE && Global.ALC_ENABLE && Global.AGC_ENABLE && Global.LOG_ENABLE && Global.INPOWER_ENABLE);
            WaitFor(() => Get<TextBox>(panel, "tb_vswr").Text == "1.20");
            panel.Close();
            // Closing the panel shows the connect form again and clears connect_s; closing that
            // form then asks to exit, and the timer answers Yes.
            WaitFor(() => form.Visible && !Global.connect_s);
            Answer<exitPrompt>(w => Get<Button>(w, "buttonY").PerformClick());
            form.Close();
        }

        [Fact]
        public void ConnectRefusesAnotherMakerOrTooFewFields()
        {
            // Two identities: one from another maker and one with only five fields. Each click
            // must be refused with a hint, and nothing is stored.
            using (var peer = new Peer(Identity.Replace("GALRETRO", "OTHER"), "REMC,0,PN-1,SN-2,GALRETRO"))
            using (var form = LanConnectForm(peer.Port))
            {
                form.Show();
                Global.connect_s = false;
                var hints = Answer<hintsForm>(Close);
                Get<Button>(form, "btConnect").PerformClick();
                Get<Button>(form, "btConnect").PerformClick();
                Assert.Equal(2, hints.Count);
                Assert.False(Global.connect_s);
                // Each click sent only the identity query, so nothing after that check ran.
                Assert.Equal(new[] { "Get52Device46Information;", "Get52Device46Information;" }, peer.Received);
            }
        }

        [Fact]
        public void ModuleMaskAndOldFirmwareSetFlagsAndRanges()
        {
            // Replies for two passes of the two steps: module mask, output power range and input
            // power range, then three E2 errors.
            using (var peer = new Peer("5", "25.5,55", "-10,3", "E2", "E2", "E2"))
            using (var form = LanConnectForm(peer.Port))
            {
                Global.isUSBconnect = false;
                Global.localIP = Global.ctlPort = "127.0.0.1";
                Global.ctlBaud = peer.Port;
                Action step = () =>
                {
                    typeof(formConnect).GetMethod("getFunctionModules", Private).Invoke(form, null);
                    typeof(formConnect).GetMethod("getPowerRange", Private).Invoke(form, null);
                };
                step();
                // Mask 5 is binary 101, with bits 0 and 2 set; the test expects them to enable
                // VSWR and AGC and leave the other three clear.
                Assert.Equal(new[] { true, false, true, false, false }, new[] { Global.VSWR_ENABLE, Global.ALC_ENABLE, Global.AGC_ENABLE, Global.LOG_ENABLE, Global.INPOWER_ENABLE });
                Assert.Equal(new[] { 25.5m, 55m, -10m, 3m }, new[] { Global.min_powerout, Global.max_powerout, Global.min_inpower, Global.max_inpower });
                // VSWR and input power are set again, so the E2 pass shows that error replies
                // clear them.
                Global.VSWR_ENABLE = Global.INPOWER_ENABLE = true;
                step();
                Assert.False(Global.VSWR_ENABLE || Global.AGC_ENABLE || Global.INPOWER_ENABLE);
                // After error replies the ranges go back to 30 to 60 dBm out and -20 to 5 dBm in.
                Assert.Equal(new[] { 30m, 60m, -20m, 5m }, new[] { Global.min_powerout, Global.max_powerout, Global.min_inpower, Global.max_inpower });
            }
        }

        /// <summary>Runs formDownload's upgrade of the given hex file over the stand-in's serial link; gives the hints shown.</summary>
        List<string> Upgrade(string hex)
        {
            // The form reaches this file through tbPath; each run overwrites the same temp file.
            string path = Path.Combine(Path.GetTempPath(), "emc_1.0.hex");
            File.WriteAllText(path, hex);
            Global.currDeviceInfos = Identity.Split(',');
            Global.connect_s = true;
            Global.deviceCode = 0;
            Global.ctlPort = Tty;
            Global.ctlBaud = 115200;
            var shown = new List<string>();
            // Prompts are confirmed, and each hint's text is stored in order before the hint is
            // closed.
            Answer<warningPrompt>(w => Get<Button>(w, "buttonY").PerformClick());
            Answer<hintsForm>(h => { shown.Add(Get<TextBox>(h, "tbHints").Text); Close(h); });
            using (var form = new formDownload())
            {
                form.Show();
                Get<ComboBox>(form, "cb_port").Text = Tty;
                Get<ComboBox>(form, "cbbBaudrate").Text = "115200";
                Get<TextBox>(form, "tbPath").Text = path;
                Get<Button>(form, "btnStart").PerformClick();
            }
            // The hints collected during the click are returned once the form has been disposed.
            return shown;
        }

        [Fact]
        public void FirmwareUpgradeOfAHexFileSucceeds()
        {
            string hex = ":020000040800F2\n";
            // Eight 16-byte records of 0xAA at offsets 0x0000 to 0x0070; k = 1 gives :10001000,
            // then 32 A's and 00. Together they form one block after the 0x0800 upper address.
            for (int k = 0; k < 8; k++)
                hex += $":10{k * 16:X4}00{new string('A', 32)}00\n";
            Assert.Equal(new[] { "Upgrade Successful!\r\nPlease restart the device!" }, Upgrade(hex + ":00000001FF\n"));
        }

        [Fact]
        public void HexRecordsAfterAnAddressGapStartANewBlock()
        {
            string path = Path.GetTempFileName();
            // Records at 0x0000 and 0x0004 touch and merge into one block at 08000000. The record
            // at 0x0100 leaves a gap, so it starts a second block at 08000100.
            File.WriteAllText(path, ":020000040800F2\n:04000000AAAAAAAA00\n:04000400BBBBBBBB00\n:04010000CCCCCCCC00\n:00000001FF\n");
            using (var form = new formDownload())
            {
                // Each row of the returned table holds a start address and that block's data as
                // hex text.
                var rows = (string[,])typeof(formDownload).GetMethod("hexAnalysis", Private).Invoke(form, new object[] { path });
                Assert.Equal(new[] { "08000000", "AAAAAAAABBBBBBBB", "08000100", "CCCCCCCC" }, new[] { rows[0, 0], rows[0, 1], rows[1, 0], rows[1, 1] });
            }
            File.Delete(path);
        }

        [Fact]
        public void TcpOrderToARefusingDeviceIsAFailureAndSerialRepliesCarryNoPadding()
        {
            // Global.sendOrderTCP is held to the same rule as SignalProcesser's: a refused
            // connection yields Failure.
            Assert.Equal("Failure", Global.sendOrderTCP("127.0.0.1", "127.0.0.1", Peer.ClosedPort(), "Reset;"));
            using (var port2 = new System.IO.Ports.SerialPort(Tty, 115200) { ReadTimeout = 100 })
            {
                port2.Open();
                // The anchored pattern fails on trailing NUL characters, so the time must come
                // back without them.
                Assert.Matches(@"^\d{14}$", logOperation.getTime(port2));
            }
        }

        [Fact]
        public void FirmwareUpgradeRefusesAWrongHexFile()
        {
            // A file that is not hex gives these two hints, in this order.
            Assert.Equal(new[] { "Please confirm the hex file path is correct!", "The hex file is wrong!" }, Upgrade("not a hex file\n"));
        }
    }
}
