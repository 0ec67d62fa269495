/*
 * Programs a hex firmware image into a device's microcontroller through a serial port on an FTDI
 * USB bridge. The window collects the file, the port and the baud rate. The download button starts
 * a background thread. That thread sends a text trigger at 8N1, finds the FTDI device whose COM
 * name matches the port, drives its CBUS into the bootloader reset, and then hands the port to
 * SerialPort at even parity. After a one-byte handshake, two identity bytes from getMCUSN pick one
 * of two paths: hexAnalysis with strToBytes, eraseMemeroy and writeMemeroy, or PagePacket with
 * eraseMemeroyH7 and writeMemeroyH7. A result code picks the message, the device is restarted over
 * CBUS only on success, and the isDownloading flag makes OnClosing refuse to close while the
 * thread runs.
 */
using FTD2XX_NET;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.IO;


namespace TorraDor
{
    namespace subInterface
    {
    
        public partial class UpgradeHexWindow : System.Windows.Window
        {
            /// <summary>
            /// View model bound as the window's DataContext. The download thread reads and writes
            /// its properties too: it reads SerielPort and Baudrate, overwrites SerielPort with a
            /// COM name, and sets the progress strings.
            /// </summary>
            DownLoadHexViewModel vm;
            /// <summary>
            /// Filled from Get_FT232EEPROM. Entries 0, 1 and 2 back the labels "EMC", "DC" and
            /// "SG", and a null entry means that label is not offered. The download replaces a
            /// chosen label with the matching entry here before it opens any port.
            /// </summary>
            String[] com_array;

        

            public UpgradeHexWindow()
            {
                Console.WriteLine("1");
                InitializeComponent();
                vm = new DownLoadHexViewModel();
                // Bindings in the window resolve against vm from here on, so the assignments below
                // are what the controls are given.
                this.DataContext = vm;
                vm.Version = SystemPrameters.Version;
                vm.SofwareName = SystemPrameters.SoftName;
                // The "." prefix makes each image path relative to the working directory. For
                // example, a stored path "/img/icon.png" becomes "./img/icon.png".
                vm.SoftwareIconPath = "." + SystemPrameters.SoftIconPath;
                vm.OpenFileImagePath = "." + SystemPrameters.OpenFileImagePath;
                vm.DownloadImagePath = "." + SystemPrameters.DownalodImagePath;

                Console.WriteLine("1");
                // Copies the baud-rate list from SignalProcesser into vm.Baudrates in order.
                // Duplicates are kept as they are given.
                foreach (string baut in acquireData.SignalProcesser.Baudrates)
                {
                    vm.Baudrates.Add(baut);
                }

                // The default rate is stored as text. The download converts it with
                // Convert.ToInt32 and uses it for both the 8N1 trigger and the even-parity
                // bootloader session.
                vm.Baudrate = "115200";
                // Progress values are strings in the view model. The download thread sets them
                // with Convert.ToString.
                vm.ProgressBarvalue = "0";


                // Device details come from CurrentDeviceInfos only while SignalProcesser reports a
                // connection. Entries 2 and 3 form the "PN:...,SN:..." line, and entries 4 and 5
                // are joined with a space for the version. Without a connection both fields show "
                // /".
                if (acquireData.SignalProcesser.ConnectStatus == true)
                {
                    vm.Dn = "PN:" + SystemPrameters.CurrentDeviceInfos[2] + ",SN:" + SystemPrameters.CurrentDeviceInfos[3];
                    vm.CVersion = SystemPrameters.CurrentDeviceInfos[4] + " " + SystemPrameters.CurrentDeviceInfos[5];
                }
                else
                {
                    vm.Dn = " /";
                    vm.CVersion = " /";

                }
                // Get_FT232EEPROM must return at least three entries, because indexes 0 to 2 are
                // read below. cb_type.ItemsSource must already be an ObservableCollection<string>,
                // or v is null and Add throws. Unlike com_DropDownOpende, this call does not clear
                // v first.
                com_array = acquireData.ft232Ctl.Get_FT232EEPROM();
                var v = cb_type.ItemsSource as ObservableCollection<string>;
                if (com_array[0] != null)
                    v.Add("EMC");
                if (com_array[1] != null)
                    v.Add("DC");
                if (com_array[2] != null)
                    v.Add("SG");
            }

            /// <summary>
            /// Rebuilds the port list from SignalProcesser.refreshComs(true). A null or empty
            /// result leaves the list empty and vm.SerielPort unchanged.
            /// </summary>
            private void refreshComs()
            {
                vm.SerielPorts.Clear();
                string[] serialports = acquireData.SignalProcesser.refreshComs(true);

                if (serialports == null || serialports.Count() == 0)
                {
                    return;
                }
                else
                {
                    vm.SerielPorts.Clear();
                    foreach (string port in serialports)
                    {
                        vm.SerielPorts.Add(port);
                    }
                    // The first port becomes the selection. For example, ["COM3", "COM5"] selects
                    // "COM3".
                    vm.SerielPort = serialports[0];
                }
            }

            private void comComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
            {
            }

            //打开文件的方法
            private void openFile_btn_click(object sender, System.Windows.RoutedEventArgs e)
            {
                // The Windows Forms dialog is filtered to *.hex. The full path it returns goes
                // into _FileTextBox, which the download reads as its file path.
                OpenFileDialog file = new OpenFileDialog();
                file.Filter = "Files (*.hex)|*.hex";
                if (file.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Cancelling the dialog leaves the text box as it was.
                    _FileTextBox.Text = file.FileName;
                }
            }


            //拖拽文件的方法1
            private void textBox_DragEnter(object sender, System.Windows.DragEventArgs e)
            {
                // A drag that carries no files returns before any effect is set.
                if (!e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
                    return;
                // Copy is the only effect offered for file drops.
                e.Effects = System.Windows.DragDropEffects.Copy;
                Console.WriteLine("DragEnter");
            }


    
            //拖拽文件的方法2
            private void TextBox_Drop(object sender, System.Windows.DragEventArgs e)
            {
                // Writes a trace line to the console only.
                Console.WriteLine("DragEnter");
                // Only the first dropped file is used, and only its name without the folder is
                // written to the text box. The download later opens whatever text the box holds as
                // a path.
                string[] all_files = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
                if (all_files != null && all_files.Length != 0)
                {
                    string source_name = System.IO.Path.GetFileName(all_files[0]);
                    _FileTextBox.Text = source_name;
                }
            }

            private void TextBox_PreviewDrop(object sender, System.Windows.DragEventArgs e)
            {
                // Checks the data before the text box handles the drop itself. The first file is
                // accepted only if its extension is ".hex", compared without case, so "FW.HEX"
                // passes. Any other extension sets an error and keeps the previous text.
                if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
                {
                    // 通过 GetData 获取拖入的文件路径
                    string[] files = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
                    if (files != null && files.Length > 0)
                    {
                        string filePath = files[0]; // 只取第一个文件
                        if (Path.GetExtension(filePath).Equals(".hex", StringComparison.OrdinalIgnoreCase))
                        {
                            _FileTextBox.Text = filePath;
                        }
                        else
                        {
                            ErrorDeal.Error = "Please select a hex file!";
                        }
                    }
                }
            }

            private void TextBox_PreviewDragEnter(object sender, System.Windows.DragEventArgs e)
            {
                // Every drag entering the box gets a Copy effect. Marking the event handled keeps
                // the TextBox's built-in text drag handling from setting its own effect.
                e.Effects = System.Windows.DragDropEffects.Copy;
                e.Handled = true;
            }

            /// <summary>
            /// During the drag, Copy is shown only for file data and None for anything else.
            /// Handled is set so this result is the one that stands.
            /// </summary>
            private void TextBox_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
            {
                if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
                {
                    e.Effects = System.Windows.DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = System.Windows.DragDropEffects.None;
                }
                e.Handled = true;
            }


            //下载文件的方法,放在这里主要做防止主线程阻塞的工作
            private void downloadFile_btn_click(object sender, System.Windows.RoutedEventArgs e)
            {

                // All serial and FTDI work runs on this thread. Every read or write of a WPF
                // control goes through Dispatcher.Invoke, because those controls belong to the UI
                // thread.
                var thread_downloadFile_btn_click = new Thread(() =>
                {
                    // With no port chosen, only the error is set. The thread then ends without the
                    // warning dialog, and the window is never disabled.
                    if (vm.SerielPort == "" || vm.SerielPort == null)
                    {
                        ErrorDeal.Error = "Please Select COM Port!";
                    }
                    else
                    {
                        string filePath = "";
                        // The path is read on the UI thread, and the background thread waits for
                        // it.
                        Dispatcher.Invoke(() =>
                        {
                            filePath = _FileTextBox.Text;
                        });
                        string[] fileName = Path.GetFileNameWithoutExtension(filePath).Split('_');
                        string hexName = Path.GetFileName(filePath);
                        bool dialogResult = false;
                        // The warning dialog is shown modally on the UI thread, centred over this
                        // window. Invoke blocks this thread until the dialog closes. A false
                        // result ends the download with no message.
                        Dispatcher.Invoke(() =>
                        {
                            WarningWindow warning = new WarningWindow();
                            warning.Owner = this;
                            warning.Left = this.Left + (this.Width - warning.Width) / 2;
                            warning.Top = this.Top + (this.Height - warning.Height) / 2;
                            warning.ShowDialog();
                            dialogResult = warning.DialogResult;
                        });

                        if (dialogResult)
                        {
                            // The path checks run only after the user confirms. An empty path and
                            // a non-.hex extension give the same message. Because of ToLower,
                            // "fw.HEX" passes.
                            if (filePath == "")
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    ErrorDeal.Error = "Please confirm the hex file path is correct!";
                                });
                            }
                            else if (Path.GetExtension(filePath).ToLower() != ".hex")
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    ErrorDeal.Error = "Please confirm the hex file path is correct!";
                                });
                            }
                            else
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    // The whole window is disabled for the rest of the download.
                                    // From the next line on, isDownloading also makes OnClosing
                                    // refuse to close.
                                    IsEnabled = false;
                                });
                                isDownloading = true;
                                uint devCount;
                                string CMCOM;
                                bool exist_flag;
                                int DeviceIdx;
                                string CheckSmString;
                                // Text trigger written at 8N1 before any FTDI or bootloader step.
                                CheckSmString = "StartUpdateFW;";
                                // The "StartUpdateFW;" text goes out at 8N1, before the bootloader
                                // session, which opens the same port later at 8E1. The port is
                                // closed again so the bridge can be opened through the FTDI driver
                                // for the CBUS reset.
                                SerialPort spPortCheck = new SerialPort();
                                // A label chosen in the type box is replaced by its COM name. For
                                // example, "DC" becomes com_array[1]. vm.SerielPort is overwritten
                                // too, so the FTDI name match and the bootloader port below use
                                // the real COM name. Any other value is used as a port name
                                // unchanged.
                                if (vm.SerielPort == "EMC")
                                    spPortCheck.PortName = vm.SerielPort = com_array[0];
                                else if (vm.SerielPort == "DC")
                                    spPortCheck.PortName = vm.SerielPort = com_array[1];
                                else if (vm.SerielPort == "SG")
                                    spPortCheck.PortName = vm.SerielPort = com_array[2];
                                else
                                    spPortCheck.PortName = vm.SerielPort;

                                // The same converted rate is used again for the bootloader port,
                                // so both sessions run at one baud rate.
                                spPortCheck.BaudRate = Convert.ToInt32(vm.Baudrate);
                                spPortCheck.Parity = System.IO.Ports.Parity.None;
                                spPortCheck.DataBits = 8;
                                spPortCheck.StopBits = System.IO.Ports.StopBits.One;
                                try
                                {
                                    // Open, Write and Close are all inside the try. A failure at
                                    // any of them ends the thread through the catch below.
                                    spPortCheck.Open();
                                    spPortCheck.Write(CheckSmString);
                                    Thread.Sleep(100);
                                    spPortCheck.Close();
                                }
                                catch (Exception)
                                {
                                    // A busy or missing port ends the download here, with the
                                    // window enabled again.
                                    Dispatcher.Invoke(() =>
                                    {
                                        ErrorDeal.Error = "The port may be occupied!";
                                        IsEnabled = true;
                                    });
                                    isDownloading = false;
                                    return;
                                }

                                int E2 = 6;
                                // The index into this table is the result code E2. 0 is success, 5
                                // is erase, 6 is write, 1 is a communication exception, 8 is
                                // restart, 9 is a bad hex file and 10 is no matching bridge. E2
                                // starts at 6, so any path that never sets it reports "Upgrade
                                // failed!".
                                string[] E2prompt = {"Upgrade Successful!\r\nPlease restart the device!","Connect failed!","Handshake failed","Write unprotect failed!","reHandshake failed!","Erase Memeroy failed!","Upgrade failed!","Set Product Information failed!","Restart Failed!","The hex file is wrong!","No product found!" };
                                // Resets the scan state before the FTDI device scan. If
                                // getFT232DevCount reports 0, the loop never runs, exist_flag
                                // stays false, and E2 becomes 10.
                                devCount = 0;
                                CMCOM = "";
                                exist_flag = false;
                                DeviceIdx = 0;
                                Stopwatch stopwatch = new Stopwatch();
                                stopwatch.Start();
                                acquireData.ft232Ctl.getFT232DevCount(out devCount);
                                // This walks every FTDI device and keeps open only the one whose
                                // COM name matches the chosen port. The match ignores case. Every
                                // non-matching device is closed again before the next index is
                                // tried.
                                for (int iDev = 0; iDev < devCount; iDev++)
                                {
                                    // Each index is opened in turn so its COM name can be read
                                    // through the FTDI driver.
                                    acquireData.ft232Ctl.ftOpenDev(iDev);
                                    acquireData.ft232Ctl.getCuFT232COM(out CMCOM);
                                    // The third argument makes the comparison ignore case, so
                                    // "com5" matches "COM5".
                                    if (String.Compare(CMCOM, vm.SerielPort, true) == 0)
                                    {
                                        // The matching device stays open here because
                                        // setCbusToRestartMCU below needs it. DeviceIdx is kept so
                                        // the same device can be reopened for the restart after
                                        // programming.
                                        acquireData.ft232Ctl.setCbusAsIOmode();
                                        exist_flag = true;
                                        DeviceIdx = iDev;
                                        break;
                                    }
                                    else
                                    {
                                        // exist_flag is set back to false after each miss. The
                                        // flag therefore reflects only whether the loop stopped on
                                        // a match.
                                        acquireData.ft232Ctl.closeDev();
                                        exist_flag = false;
                                    }
                                }
                                if (exist_flag == true)
                                {
                                    // CBUS is driven into the reset-to-bootloader state. The FTDI
                                    // handle is then closed so that SerialPort can claim the COM
                                    // port.
                                    if (acquireData.ft232Ctl.setCbusToRestartMCU(true))
                                    {
                                        // The bootloader port is configured after the FTDI handle
                                        // is closed. It uses the COM name and baud rate resolved
                                        // above.
                                        bool test_close = acquireData.ft232Ctl.closeDev();
                                        SerialPort spPort = new SerialPort();
                                        spPort.PortName = vm.SerielPort;
                                        spPort.BaudRate = Convert.ToInt32(vm.Baudrate);
                                        spPort.StopBits = System.IO.Ports.StopBits.One;
                                        spPort.DataBits = 8;
                                        // The bootloader session uses even parity with 8 data
                                        // bits, unlike the 8N1 trigger frame sent earlier.
                                        spPort.Parity = System.IO.Ports.Parity.Even;//偶检验
                                        // No flow control is used, so the exchange relies on the
                                        // fixed sleeps and read timeouts in the helper methods.
                                        spPort.Handshake = System.IO.Ports.Handshake.None;//无流控
                                        spPort.ReadTimeout = 100;//若串口100ms内不响应，则抛出异常
                                        // The port is opened before the try block. Everything from
                                        // the handshake on is guarded by the catch that logs the
                                        // exception and closes the port.
                                        spPort.Open();   //先打开串口
                                        try
                                        {
                                            // A handshake that returns false skips everything
                                            // inside. E2 then stays 6 and "Upgrade failed!" is
                                            // shown. A handshake timeout throws into the outer
                                            // catch, with the same result.
                                            if (handshake(spPort))
                                            {
                                                //let spcific SN  connected instead of  other SN,  become invalid to establish connect 
                                                string sn_xy = getMCUSN(spPort);
                                                // The two bytes returned by getMCUSN choose the
                                                // programming path. "0414" uses the record-grouped
                                                // write, and "0450" uses the 256-byte page packets.
                                                // Any other value leaves E2 at 6.
                                                if (sn_xy == "0414")
                                                {

                                                    // The progress bar starts from zero for this path.
                                                    vm.ProgressBarvalue = "0";

                                                    // Each row of arr is a group address and its data as
                                                    // hex text. strToBytes turns both into frames.
                                                    string[,] arr = hexAnalysis(filePath);
                                                    // hexAnalysis returns null when parsing throws, and
                                                    // that is reported as code 9.
                                                    if (arr != null && arr[0, 0] != null)
                                                    {
                                                        // ack holds the result of the latest writeMemeroy
                                                        // call.
                                                        bool ack = false;
                                                        try
                                                        {
                                                            // A 200 ms pause comes between the identity read and
                                                            // the erase command.
                                                            Thread.Sleep(200);
                                                            if (eraseMemeroy(spPort))
                                                            {
                                                                // The maximum is the number of groups divided by 8,
                                                                // plus 10. The loop reports i + 1 per group, so the
                                                                // bar can pass this maximum. Example: 400 groups
                                                                // gives a maximum of 60, while the loop reports up
                                                                // to 400.
                                                                vm.ProgressBarMaxvalue = Convert.ToString(arr.GetLength(0) / 8 + 10);
                                                                for (int i = 0; i < arr.GetLength(0); i++)
                                                                {
                                                                    // Trailing rows of arr can be null because arr is
                                                                    // sized by line count, so those rows are skipped.
                                                                    if (arr[i, 0] != null)
                                                                    {
                                                                        // The address becomes its bytes plus an XOR check
                                                                        // byte. The data becomes a length-minus-one byte,
                                                                        // the data bytes and an XOR check byte.
                                                                        byte[] addr = strToBytes(arr[i, 0], true);
                                                                        byte[] data = strToBytes(arr[i, 1], false);
                                                                        ack = writeMemeroy(spPort, addr, data);
                                                                        // Progress is reported before ack is checked, so a
                                                                        // refused group still moves the bar.
                                                                        updataProgress(i + 1);
                                                                        if (ack)
                                                                        {
                                                                            // E2 becomes 0 after each acknowledged group. After
                                                                            // the loop, 0 therefore means no group was refused.
                                                                            E2 = 0;
                                                                        }
                                                                        else
                                                                        {
                                                                            // The first refused group stops the loop. The final
                                                                            // block is then skipped and no restart is done.
                                                                            E2 = 6;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                // A final block goes to a fixed address only after
                                                                // every group was acknowledged. A refused final block
                                                                // sets E2 to 6.
                                                                if (E2 == 0)
                                                                {
                                                                    // The final block is sent like any other group. A
                                                                    // timeout inside writeMemeroy throws to the catch
                                                                    // below and gives E2 = 1.
                                                                    byte[] addr = { 0x1F, 0xFF, 0xF8, 0x00, 0x18 };
                                                                    byte[] data = { 0x0F, 0xA5, 0x5A, 0xFF, 0x00, 0xFF, 0x00, 0xFF, 0x00, 0xFF, 0x00, 0xFF, 0x00, 0xFF, 0x00, 0xFF, 0x00, 0x0F };
                                                                    ack = writeMemeroy(spPort, addr, data);
                                                                    if (!ack) E2 = 6;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A refused erase means no group is written.
                                                                E2 = 5;
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                            // Any exception from the erase or a write, such as a
                                                            // read timeout, is reported as "Connect failed!".
                                                            E2 = 1;
                                                        }
                                                        // The port is closed before the restart, because the
                                                        // restart reopens the bridge through the FTDI
                                                        // driver.
                                                        spPort.Close();
                                                        // The restart runs only on success. CBUS is released
                                                        // (false) on the same device index found during the
                                                        // scan.
                                                        if (E2 == 0)
                                                        {
                                                            // The 1 s pause comes between closing the serial
                                                            // port and reopening the FTDI device.
                                                            Thread.Sleep(1000);
                                                            try
                                                            {
                                                                // The index kept from the scan reopens the same
                                                                // bridge, as long as the device list has not changed
                                                                // since the scan.
                                                                acquireData.ft232Ctl.ftOpenDev(DeviceIdx);
                                                                acquireData.ft232Ctl.setCbusToRestartMCU(false);
                                                                acquireData.ft232Ctl.closeDev();
                                                                // Sets the bar to its full value once the restart
                                                                // succeeds.
                                                                vm.ProgressBarvalue = vm.ProgressBarMaxvalue;
                                                            }
                                                            catch
                                                            {
                                                                // A failed reopen or CBUS change turns a successful
                                                                // write into "Restart Failed!".
                                                                E2 = 8;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Reached when hexAnalysis returns null or a table
                                                        // with no first address, for example a file with no
                                                        // data records.
                                                        E2 = 9;

                                                    }
                                                }
                                                else
                                                       if (sn_xy == "0450")
                                                {
                                                    // On this path every exception, including timeouts
                                                    // from writeMemeroyH7, is caught here and gives E2 =
                                                    // 1 with the port closed.
                                                    try
                                                    {
                                                        // The progress bar restarts at zero for the page
                                                        // path.
                                                        vm.ProgressBarvalue = Convert.ToString(0);
                                                        if (eraseMemeroyH7(spPort))
                                                        {
                                                            // The 300 ms pause comes between the end of the
                                                            // erase and parsing the file.
                                                            Thread.Sleep(300);
                                                            PagePacket packet = new PagePacket();
                                                            // A file that cannot be read leaves no page, and
                                                            // is reported as a wrong hex file.
                                                            if (!packet.praseFile(filePath)) E2 = 9;
                                                            // The maximum is the page count plus 10. For
                                                            // example, 120 pages give 130, while the loop below
                                                            // reports 0 to 119.
                                                            vm.ProgressBarMaxvalue = Convert.ToString(packet.Packets.Count + 10);
                                                            for (int i = 0; i < packet.Packets.Count; i++)
                                                            {
                                                                // Each H7 data frame is 258 bytes: a length byte,
                                                                // then 256 data bytes, then a checksum. The address
                                                                // frame is 4 address bytes plus their checksum.
                                                                byte[] data = new byte[256 + 2];
                                                                // The frames are built from the PagePacket entries
                                                                // for this page, with their stored length, checksum
                                                                // and address checksum.
                                                                data[0] = packet.Packets[i].DataLength;
                                                                data[257] = packet.Packets[i].CheckSum;
                                                                Array.Copy(packet.Packets[i].Data, 0, data, 1, 256);
                                                                byte[] addr = new byte[4 + 1];
                                                                addr[4] = packet.Packets[i].AddressCheckSum;
                                                                Array.Copy(packet.Packets[i].Address, 0, addr, 0, 4);
                                                                // Each page goes out as a command, an address frame
                                                                // and a data frame, and each needs its own
                                                                // acknowledgement.
                                                                bool ack = writeMemeroyH7(spPort, addr, data);
                                                                // A failed page sets E2 to 6 and stops the loop, so
                                                                // no later page can reset it to success.
                                                                if (ack)
                                                                {
                                                                    E2 = 0;
                                                                    // Progress uses the zero-based index, so the last
                                                                    // acknowledged page shows Count − 1 until the
                                                                    // restart sets the maximum.
                                                                    vm.ProgressBarvalue = Convert.ToString(i);
                                                                }
                                                                else
                                                                {
                                                                    E2 = 6;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A refused erase chain writes no page and shows
                                                            // "Erase Memeroy failed!".
                                                            E2 = 5;
                                                        }
                                                        // Closed before the FTDI reopen, as on the other
                                                        // path.
                                                        spPort.Close();
                                                        if (E2 == 0)
                                                        {
                                                            Thread.Sleep(1000);
                                                            try
                                                            {
                                                                // This path does not call setCbusToRestartMCU. It
                                                                // sets the CBUS bit-bang value directly on
                                                                // cuFtdiDevice: the first value, then a second value
                                                                // for 500 ms, then the first value again, and then
                                                                // it closes the device.
                                                                acquireData.ft232Ctl.ftOpenDev(DeviceIdx);
                                                                //重启单片机
                                                                acquireData.ft232Ctl.cuFtdiDevice.SetBitMode(0xF0, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                                                                Thread.Sleep(500);
                                                                acquireData.ft232Ctl.cuFtdiDevice.SetBitMode(0xF4, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                                                                Thread.Sleep(500);
                                                                acquireData.ft232Ctl.cuFtdiDevice.SetBitMode(0xF0, FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
                                                                acquireData.ft232Ctl.closeDev();
                                                                vm.ProgressBarvalue = vm.ProgressBarMaxvalue;
                                                            }
                                                            catch
                                                            {
                                                                E2 = 8;
                                                            }
                                                        }
                                                    }
                                                    catch (Exception exc)
                                                    {
                                                        // The exception message goes to the console. The
                                                        // user sees only "Connect failed!".
                                                        E2 = 1;
                                                        Console.WriteLine(exc.Message);
                                                        spPort.Close();
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            // Exceptions here come from the handshake, getMCUSN or
                                            // code outside the two path catches. E2 keeps its
                                            // current value, usually 6, and the CBUS restart is
                                            // not run.
                                            spPort.Close();
                                            Console.WriteLine(exc.Message);
                                        }
                                        // The port is closed again on every route out of the try.
                                        spPort.Close();
                                    }
                                    else
                                    {
                                        // When the CBUS reset is refused, the FTDI handle is
                                        // closed and no serial session starts. E2 stays 6.
                                        bool test = acquireData.ft232Ctl.closeDev();
                                    }
                                }
                                else
                                {
                                    // Covers both no FTDI devices and no device whose COM name
                                    // matches the port.
                                    E2 = 10;
                                }
                                // Success and error messages are set on the UI thread. The window
                                // is re-enabled whatever the outcome.
                                if (E2 == 0)
                                {
                                    // Focusable is set back on the window only after a success.
                                    Dispatcher.Invoke(() =>
                                    {
                                        ErrorDeal.Success = E2prompt[E2];
                                        Focusable = true;
                                    });
                                }
                                else
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        ErrorDeal.Error = E2prompt[E2];
                                    });
                                }
                                Dispatcher.Invoke(() =>
                                {
                                    IsEnabled = true;
                                });
                                // Cleared after the window is enabled again, so the window can be
                                // closed from here on.
                                isDownloading = false;
                            }
                        }
                    }
                });
                // As a background thread, the download does not keep the process alive after the
                // application exits.
                thread_downloadFile_btn_click.IsBackground = true;
                thread_downloadFile_btn_click.Start();

            }

            /// <summary>
            /// Progress sink for the record-grouped path. It sets _ProgressBar.Value directly
            /// instead of vm.ProgressBarvalue. Queued pool items can run in any order, so the bar
            /// can briefly show an earlier group count.
            /// </summary>
            private void updataProgress(int i)
            {
                // The UI update is queued onto the pool and then marshalled to the application
                // dispatcher, so the download thread does not block on the UI.
                ThreadPool.QueueUserWorkItem(
                  new WaitCallback(state =>
                  {
                      System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate ()
                      {
                          _ProgressBar.Value = i;
                      }));
                  })
                );
            }



            /// <summary>
            /// Sends 0x7F and expects 0x79 within 100 ms. A missing reply throws TimeoutException,
            /// which the caller's outer catch handles.
            /// </summary>
            private bool handshake(SerialPort spPort)
            {
                // ack is false unless the single reply byte matches.
                bool ack = false;
                byte[] command = new byte[1];
                command[0] = 0x7F;
                spPort.Write(command, 0, 1);
                // A read timeout here throws TimeoutException rather than returning false.
                spPort.ReadTimeout = 100;
                byte[] response = new byte[1];
                spPort.Read(response, 0, 1);
                // Any reply byte other than 0x79 returns false, and the caller then writes
                // nothing.
                ack = response[0] == 0x79;
                return ack;
            }

            /// <summary>
            /// Sends 0x02 0xFD and reads 5 bytes. Bytes 2 and 3 become a hex string such as "0414".
            /// An empty string is returned unless the first byte is 0x79.
            /// </summary>
            private string getMCUSN(SerialPort spPort)
            {
                // An empty result matches neither "0414" nor "0450", so the caller programs
                // nothing and E2 stays 6.
                string sn = "";
                byte[] command = new byte[2] { 0x02, 0xFD };
                spPort.Write(command, 0, 2);
                spPort.ReadTimeout = 100;
                // SerialPort.Read can return as soon as any bytes arrive, so the 100 ms pause
                // gives the 5-byte reply time to arrive in full.
                Thread.Sleep(100);
                byte[] response = new byte[5];
                spPort.Read(response, 0, 5);
                if (response[0] == 0x79)
                {
                    // Only bytes 2 and 3 are used. For example, a reply whose bytes 2 and 3 are
                    // 0x04 and 0x14 gives "0414".
                    sn = response[2].ToString("X2") + response[3].ToString("X2");
                }
                return sn;
            }

            /// <summary>
            /// The file is parsed as Intel HEX. Type 04 records set the upper 16 bits of the
            /// address, and type 00 records are prefixed with that address. Data records are then
            /// grouped 8 at a time, and each group is keyed by the address of its first record.
            /// Example: base "0800" with record address "1000" gives "08001000".
            /// </summary>
            private string[,] hexAnalysis(string hexPath)
            {
                // This first buffer is replaced once the file is read. It is only written to in
                // the catch when ReadAllLines itself throws.
                string[,] arr = new string[2000, 2];
                string[,] arr_rt = null;
                try
                {
                    string[] hexdata = File.ReadAllLines(@hexPath);
                    // Room for one row per line plus one is enough, because there are at most
                    // entries / 8 + 1 groups and never more entries than lines.
                    arr_rt = new string[hexdata.Length + 1, 2];
                    // Room for the entries a new group after an address gap leaves empty.
                    arr = new string[hexdata.Length * 8, 2];
                    // Data records before the first type 04 record are prefixed with "0000".
                    string baseAddr = "0000";
                    byte[] baseAddrByte = new byte[4];
                    int len = 0;
                    for (int i = 0; i < hexdata.Length; i++)
                    {
                        // The byte count at characters 1 and 2 sets how many data characters to
                        // take. A short or malformed line throws and falls into the catch.
                        int dataLen = Convert.ToInt32(hexdata[i].Substring(1, 2), 16);
                        string addr = hexdata[i].Substring(3, 4);
                        string type = hexdata[i].Substring(7, 2);
                        // The byte count is doubled to get hex characters. For example, a count of
                        // 0x10 takes 32 characters. The checksum after the data is not read or
                        // checked.
                        string data = hexdata[i].Substring(9, dataLen * 2);
                        // Every other record type, including the end record, is ignored.
                        if (type == "04")
                        {
                            // The type 04 data is the two-byte upper address as four hex
                            // characters, such as "0800".
                            baseAddr = data;
                        }
                        else if (type == "00")
                        {
                            // For example, base "0800" and record address "1000" give the
                            // eight-character address "08001000".
                            addr = baseAddr + addr;
                            // A record that does not follow on from the one before starts a new
                            // group, so the data of each group lies at consecutive addresses.
                            if (len % 8 != 0 && Convert.ToInt64(addr, 16) != Convert.ToInt64(arr[len - 1, 0], 16) + arr[len - 1, 1].Length / 2)
                                len += 8 - len % 8;
                            // The eight-character address and the data text are stored at the next
                            // free slot.
                            arr[len, 0] = addr;
                            arr[len, 1] = data;
                            // len counts slots used, including the empty slots skipped after a
                            // gap. For example, 3 records and then a gap move len from 3 to 8.
                            len++;
                        }
                    }
                    // The groups are counted over the entries filled, not the lines read.
                    // Example: 17 entries give 3 groups.
                    hexdata = new string[len];

                    // There is one slot per full group plus one for a partial group.
                    string[] allData = new string[hexdata.Length / 8 + 1];//每8条数据记录为一组，存储一次
                    string[] allAdress = new string[hexdata.Length / 8 + 1];
                    //读取所有需要写地址的首地址
                    if (hexdata.Length % 8 == 0)
                    {
                        // When the slot count is a multiple of 8, the extra address slot stays
                        // null. For example, 16 slots fill addresses 0 and 1 and leave slot 2
                        // null.
                        for (int i = 0; i < hexdata.Length / 8; i++)
                        {
                            allAdress[i] = arr[8 * i, 0];
                        }
                    }
                    else
                    {
                        // Otherwise the partial last group also gets its first address. For
                        // example, 17 slots give addresses from slots 0, 8 and 16.
                        for (int i = 0; i < hexdata.Length / 8 + 1; i++)
                        {
                            allAdress[i] = arr[8 * i, 0];
                        }
                    }
                    //读取所有地址的数据
                    for (int i = 0; i < hexdata.Length / 8 + 1; i++)
                    {
                        // The last group takes only the leftover records. When the entry count is a
                        // multiple of 8, this is an empty group.
                        if (i == (hexdata.Length / 8))
                        {
                            // Null slots add nothing when they are concatenated, so a partial
                            // group holds only the data it has.
                            for (int j = 0; j < hexdata.Length - i * 8; j++)
                            {
                                allData[i] += arr[8 * i + j, 1];
                            }
                            break;
                        }
                        // Padding slots left after a gap are null and add nothing. A group that
                        // starts at slot 8 after three records joins only its own data.
                        allData[i] = arr[8 * i + 0, 1] + arr[8 * i + 1, 1] + arr[8 * i + 2, 1] + arr[8 * i + 3, 1] + arr[8 * i + 4, 1]
                           + arr[8 * i + 5, 1] + arr[8 * i + 6, 1] + arr[8 * i + 7, 1];
                    }
                    // The addresses and data are copied into the returned table row by row. Rows
                    // beyond the group count stay null.
                    for (int i = 0; i < hexdata.Length / 8 + 1; i++)
                    {
                        arr_rt[i, 0] = allAdress[i];
                    }
                    for (int i = 0; i < hexdata.Length / 8 + 1; i++)
                    {
                        arr_rt[i, 1] = allData[i];
                    }
                }
                catch (Exception)
                {
                    // The message is set from the download thread that called this method.
                    ErrorDeal.Error = "Please confirm the hex file path is correct!";
                    arr[0, 0] = null;
                }
                // After a parse failure, arr_rt is either null or holds only null rows. The
                // caller's arr[0, 0] check reports both as code 9. An empty file gives one null
                // row and ends the same way.
                return arr_rt;
            }

            /// <summary>
            /// Sends erase command 0x43 0xBC. After a 0x79 acknowledgement it sends 0xFF 0x00, and
            /// success needs a second 0x79.
            /// </summary>
            private bool eraseMemeroy(SerialPort spPort)
            {
                // ack stays false unless both acknowledgements arrive.
                bool ack = false;
                byte[] command = new byte[3];
                command[0] = 0x43;
                command[1] = 0xBC;
                // Only two bytes of the three-byte buffer are sent.
                spPort.Write(command, 0, 2);
                Thread.Sleep(10);
                // With a 300 ms read timeout, a missing reply throws to the caller's catch instead
                // of returning false.
                spPort.ReadTimeout = 300;
                byte[] response = new byte[2];
                spPort.Read(response, 0, 1);
                if (response[0] == 0x79)
                {
                    command[0] = 0xFF;
                    command[1] = 0x0;
                    spPort.Write(command, 0, 2);
                    // The erase gets 200 ms before its second acknowledgement is read.
                    Thread.Sleep(200);
                    spPort.Read(response, 0, 1);
                    ack = (response[0] == 0x79);
                }
                return ack;
            }


            /// <summary>
            /// Erase chain for the "0450" path. The two local delegates send a frame or read a
            /// reply and report failure as false, so this method returns false instead of throwing.
            /// </summary>
            private bool eraseMemeroyH7(SerialPort spPort)
            {
                bool erraseFlag;
                // Sets the write timeout to the given delay and turns any write exception into
                // false.
                Func<byte[], int, int, int, bool> sendCommand = delegate (byte[] command, int offset, int length, int delay)
                    {
                        // The delay argument becomes the write timeout, so a blocked write fails
                        // within it.
                        try
                        {
                            spPort.WriteTimeout = delay;
                            spPort.Write(command, offset, length);
                            return true;
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                            return false;
                        }

                    };

                // Reads the given number of bytes, reversing them when there are several. It
                // returns true only when one of them is the expected value.
                Func<byte[], int, int, int, bool> readResponse = delegate (byte[] response, int offset, int length, int delay)
                    {
                        // The reply buffer is sized by length. Bytes the read does not fill stay
                        // zero.
                        byte[] receiveData = new byte[length];

                        try
                        {
                            spPort.ReadTimeout = delay;
                            spPort.Read(receiveData, offset, length);
                            if (length > 1)
                                Array.Reverse(receiveData);
                            for (int i = 0; i < length; i++)
                            {
                                // Only response[0] is compared. In the two-byte read of step 5,
                                // either byte being 0x79 counts as an acknowledgement.
                                if (receiveData[i] == response[0])
                                {

                                return (true);
                                
                                }
                            }
                            return (false);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                            return false;
                        }
                    };
                // The erase runs as a chain of steps, and each step must be acknowledged before
                // the next one is sent. Any failed step stops the chain and returns false.
                byte[] data;
                // The steps run in this order: command, parameters, command, parameters, command,
                // frame. After each one, a 0x79 acknowledgement is awaited within 300 ms, except
                // the last, which gets 500 ms.
                data = new byte[2];
                data[0] = 0x11;
                data[1] = 0xEE;
                if (!sendCommand(data, 0, data.Length, 500))
                {
                    Console.WriteLine("erase 2 step write 0x7f failed");
                    erraseFlag = false;
                }
                else
                {
                    Thread.Sleep(10);
                    byte[] responseData;
                    responseData = new byte[1];
                    responseData[0] = 0x79;

                    if (!readResponse(responseData, 0, responseData.Length, 300))
                    {
                        Console.WriteLine("erase 2 step read 0x79 response failed");
                        erraseFlag = false;
                    }
                    else
                    {
                        data = new byte[5];
                        data[0] = 0x08;
                        data[1] = 0x00;
                        data[2] = 0x00;
                        data[3] = 0x00;
                        data[4] = 0x08;

                        if (!sendCommand(data, 0, data.Length, 500))
                        {
                            Console.WriteLine("erase 3 step write 0x7f failed");
                            erraseFlag = false;
                        }
                        else
                        {
                            Thread.Sleep(10);
                            responseData = new byte[1];
                            responseData[0] = 0x79;
                            if (!readResponse(responseData, 0, responseData.Length, 300))
                            {
                                Console.WriteLine("erase 3 step read 0x79 response failed");
                                erraseFlag = false;
                            }
                            else
                            {
                                data = new byte[2];
                                data[0] = 0x00;
                                data[1] = 0xFF;
                                if (!sendCommand(data, 0, data.Length, 500))
                                {
                                    Console.WriteLine("erase 4 step write 0x7f failed");
                                    erraseFlag = false;
                                }
                                else
                                {
                                    Thread.Sleep(10);
                                    responseData = new byte[1];
                                    responseData[0] = 0x79;
                                    if (!readResponse(responseData, 0, responseData.Length, 300))
                                    {
                                        Console.WriteLine("erase 4 step read 0x79 response failed");
                                        erraseFlag = false;
                                    }
                                    else
                                    {
                                        data = new byte[2];
                                        data[0] = 0x44;
                                        data[1] = 0xBB;
                                        if (!sendCommand(data, 0, data.Length, 500))
                                        {
                                            Console.WriteLine(" 5 step write 0x7f failed");
                                            erraseFlag = false;
                                        }
                                        else
                                        {
                                            Thread.Sleep(10);

                                            // This step expects two reply bytes, so readResponse
                                            // reads two and reverses them before matching.
                                            responseData = new byte[2];
                                            responseData[0] = 0x79;
                                            if (!readResponse(responseData, 0, responseData.Length, 300))
                                            {
                                                Console.WriteLine("5 step read 0x79 response failed");
                                                erraseFlag = false;
                                            }
                                            else
                                            {
                                                // This 19-byte frame is sent as one write in the
                                                // last step.
                                                data = new byte[7 + 12];
                                                data[0] = 0x00;
                                                data[1] = 0x07;
                                                data[2] = 0x00;
                                                data[3] = 0x00;
                                                data[4] = 0x00;
                                                data[5] = 0x01;
                                                data[6] = 0x00;
                                                data[7] = 0x02;
                                                data[8] = 0x00;
                                                data[9] = 0x03;
                                                data[10] = 0x00;
                                                data[11] = 0x04;
                                                data[12] = 0x00;
                                                data[13] = 0x05;
                                                data[14] = 0x00;
                                                data[15] = 0x06;
                                                data[16] = 0x00;
                                                data[17] = 0x07;
                                                data[18] = 0x07;

                                                if (!sendCommand(data, 0, data.Length, 500))
                                                {
                                                    Console.WriteLine("erase 6 step write 0x7f failed");
                                                    erraseFlag = false;
                                                }
                                                else
                                                {
                                                    // The erase needs a long wait before the final
                                                    // acknowledgement is read, so the thread sleeps 7.1
                                                    // s.
                                                    Thread.Sleep(7100);
                                                    // The last reply is read with a 500 ms timeout after
                                                    // the long sleep.
                                                    responseData = new byte[1];
                                                    responseData[0] = 0x79;
                                                    if (!readResponse(responseData, 0, responseData.Length, 500))
                                                    {
                                                        Console.WriteLine("erase 6 step read 0x79 response failed");
                                                        erraseFlag = false;
                                                    }
                                                    else
                                                    {
                                                        erraseFlag = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // erraseFlag is true only when the last step is acknowledged. Every failing branch
                // sets it to false.
                return erraseFlag;
            }

            //传地址时addrORdata为true，传数据时为false，注意高低位
            private byte[] strToBytes(string strIn, bool addrORdata)
            {
                // Both branches below replace this buffer, so its size of 20 is never used.
                byte[] bytes = new byte[20];
                /*传送地址时，末字节为8位异或校验*/
                if (addrORdata)
                {
                    // Address frame: one byte per hex pair plus an XOR check byte. For example,
                    // "08001000" becomes 08 00 10 00 18, since 0x08 ^ 0x10 = 0x18.
                    bytes = new byte[strIn.Length / 2 + 1];
                    Byte check = 0x00;
                    // A trailing odd character is ignored, because the loop uses Length / 2.
                    for (int i = 0; i < strIn.Length / 2; i++)
                    {
                        string tem = strIn.Substring(2 * i, 2);
                        bytes[i] = Convert.ToByte(tem, 16);
                        check = Convert.ToByte(check ^ bytes[i]);//进行8位异或校验

                    }
                    bytes[strIn.Length / 2] = check;
                }
                /*传数据时，首字节为数据长度减1，末字节为包括首字节在内的8位异或校验*/
                else
                {
                    // Data frame: a length-minus-one byte, the data bytes, and an XOR check over
                    // all of them. For example, "AABB" becomes 01 AA BB 10.
                    bytes = new byte[strIn.Length / 2 + 2];
                    // Convert.ToByte throws OverflowException when the data is empty (−1) or
                    // longer than 256 bytes.
                    bytes[0] = Convert.ToByte(strIn.Length / 2 - 1);//字节流的长度
                    Byte check = bytes[0];
                    for (int i = 0; i < strIn.Length / 2; i++)
                    {
                        string tem = strIn.Substring(2 * i, 2);
                        bytes[i + 1] = Convert.ToByte(tem, 16);
                        check = Convert.ToByte(check ^ bytes[i + 1]);//进行8位异或校验

                    }
                    bytes[strIn.Length / 2 + 1] = check;
                }
                return bytes;
            }

            /// <summary>
            /// Sends write command 0x31 0xCE, then the address frame, then the data frame. Each
            /// stage needs a 0x79 reply within 30 ms, otherwise it throws.
            /// </summary>
            private bool writeMemeroy(SerialPort spPort, byte[] addr, byte[] data)
            {
                // ack is false unless all three stages are acknowledged.
                bool ack = false;
                byte[] command = new byte[2];
                command[0] = 0x31;
                command[1] = 0xCE;
                spPort.Write(command, 0, 2);
                // Only 5 ms pass before the command acknowledgement is read, against 10 ms in
                // writeMemeroyH7.
                Thread.Sleep(5);
                spPort.ReadTimeout = 30;
                byte[] response = new byte[2];
                spPort.Read(response, 0, 1);
                if (response[0] == 0x79)
                {
                    // The address frame already carries its check byte from strToBytes.
                    spPort.Write(addr, 0, addr.Length);
                    Thread.Sleep(10);
                    spPort.Read(response, 0, 1);
                    if (response[0] == 0x79)
                    {

                        // The data frame carries its length byte and check byte from strToBytes.
                        spPort.Write(data, 0, data.Length);
                        Thread.Sleep(10);
                        spPort.Read(response, 0, 1);
                        ack = (response[0] == 0x79);
                    }
                }
                return ack;
            }


            /// <summary>
            /// Same three-stage exchange as writeMemeroy, with 10 ms waits and a 30 ms read
            /// timeout. Here the address and data frames come from PagePacket instead of
            /// strToBytes. A timeout throws into the page path's catch and gives E2 = 1.
            /// </summary>
            private bool writeMemeroyH7(SerialPort spPort, byte[] addr, byte[] data)
            {
                bool ack = false;
                byte[] command = new byte[2];
                command[0] = 0x31;
                command[1] = 0xCE;
                spPort.Write(command, 0, 2);
                Thread.Sleep(10);
                spPort.ReadTimeout = 30;
                byte[] response = new byte[2];
                spPort.Read(response, 0, 1);
                if (response[0] == 0x79)
                {
                    spPort.Write(addr, 0, addr.Length);
                    Thread.Sleep(10);
                    spPort.Read(response, 0, 1);
                    if (response[0] == 0x79)
                    {

                        spPort.Write(data, 0, data.Length);
                        Thread.Sleep(10);
                        spPort.Read(response, 0, 1);
                        ack = (response[0] == 0x79);
                    }
                }
                return ack;
            }
            /// <summary>
            /// Reads the bridge EEPROM again each time the type list opens. The labels are rebuilt
            /// and com_array is refreshed, so the download maps a label to the COM names read most
            /// recently.
            /// </summary>
            private void com_DropDownOpende(object sender, EventArgs e)
            {

                com_array = acquireData.ft232Ctl.Get_FT232EEPROM();
                var v = cb_type.ItemsSource as ObservableCollection<string>;
                // Clearing first keeps labels from repeating across openings.
                v.Clear();
                if (com_array[0] != null)
                    v.Add("EMC");
                if (com_array[1] != null)
                    v.Add("DC");
                if (com_array[2] != null)
                    v.Add("SG");
            }
            /// <summary>
            /// Set by the download thread after the path checks and cleared at its normal end.
            /// OnClosing reads it on the UI thread. Exits before the path checks never set it.
            /// </summary>
            private bool isDownloading = false;
            /// <summary>
            /// While a download is running, closing the window is refused, so the port and the
            /// device are not left midway through an update.
            /// </summary>
            protected override void OnClosing(CancelEventArgs e)
            {
                // A running download cancels the close request. Otherwise the close goes ahead.
                if (isDownloading)
                    e.Cancel = true;
                else
                    e.Cancel = false;
            }

            private void _ProgressBar_ValueChanged()
            {

            }
        }
    }
}
