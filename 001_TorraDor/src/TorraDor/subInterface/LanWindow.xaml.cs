/*
 * Finds devices on the local network and changes their IP settings. The constructor sets a
 * LanViewModel as DataContext and fills the local address list. The search button sends a
 * discovery command over UDP from the chosen local address, then parses each reply line into a
 * Device. The set button validates the selected device's edited fields and sends a SetIP command
 * addressed by its MAC. Outcomes are reported by assigning ErrorDeal messages, and double-clicking
 * a grid cell copies its text.
 */
using TorraDor.acquireData;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorraDor.subInterface
{
    /// <summary>
    /// LanWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LanWindow : Window
    {
        LanViewModel vm;
        string oldIPaddress;
        string oldPort;
        public LanWindow()
        {
            InitializeComponent();
            vm = new LanViewModel();
            this.DataContext = vm;
            vm.Version = SystemPrameters.Version;
            vm.SofwareName = SystemPrameters.SoftName;
            vm.SoftwareIconPath = "."+ SystemPrameters.SoftIconPath;
            vm.OpenFileImagePath = "."+ SystemPrameters.OpenFileImagePath;
            vm.RefreshImgaePath = "." + SystemPrameters.RefreshImgaePath;
            refreshLocalIP();
            // Set stays disabled until a device row is selected, since set_btn_clicked reads
            // vm.Device.
            set_btn.IsEnabled = false;
        }
        void refreshLocalIP()
        {
            vm.LoaclIpAddresses.Clear();
            foreach (var localIP in SignalProcesser.refreshLocalIPs())
            {
                vm.LoaclIpAddresses.Add(localIP);
            }
            // Picks the first address as the sending address; with an empty list the previous
            // LoaclIpAddress is kept.
            if (vm.LoaclIpAddresses.Count > 0) vm.LoaclIpAddress = vm.LoaclIpAddresses[0];
        }

        bool setIP(string MAC, string newIP, string newSubmask, string newGateway, int newPort, int bPort)
        {
            int oldPortt = Convert.ToInt32(oldPort);
            bool flag = false;
            string order = "SetIP(" + MAC + "," + newIP + "," + newSubmask + "," + newGateway + "," + newPort.ToString() + ");";
            // Trailing NUL characters are trimmed, and the reply counts as success if it contains
            // "Successful" anywhere, so any other reply or an empty one returns false.
            string str = SignalProcesser.sendOrderUDP(vm.LoaclIpAddress, 35754, order, 500).TrimEnd('\0');
            if (str.IndexOf("Successful") > -1)
            {
                flag = true;
            }
            return flag;
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Console.WriteLine("search_btn_clicked");
        }

        private void search_btn_clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                set_btn.IsEnabled = false;
                vm.Devices.Clear();
                string[] lines = SignalProcesser.sendOrderUDP(vm.LoaclIpAddress, 35754, "Get52Device46Information;", 10).Split('\r');
                // Blanks each line that repeats the one before it, so consecutive duplicates yield
                // one device; Remove(0) returns an empty string. For lines A, A, A the second is
                // blanked, and the third is then compared with the blank line and kept, giving two
                // devices.
                for (int i = 0; i < lines.Length - 1; i++)
                {
                    if (string.Compare(lines[i], lines[i + 1]) == 0)
                    {
                        lines[i + 1] = lines[i + 1].Remove(0);
                    }
                }
                int count = 0;
                vm.Devices.Clear();
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i] != "")
                    {
                        string temp1 = lines[i];
                        // Anything from the first semicolon onward is dropped before splitting on
                        // commas; a semicolon at position 0 is left in place.
                        int index = temp1.IndexOf(';');
                        if (index > 0)
                        {
                            temp1 = temp1.Substring(0, index);
                        }
                        string[] fields = temp1.Split(',');
                        // Only lines whose fifth field matches SystemPrameters.Manufacture,
                        // ignoring case, become devices. Fields 2, 3 and 6 to 10 supply PN, SN,
                        // MAC, IP, mask, gateway and port, so a matching line needs at least 11
                        // fields or the catch below reports a network error.
                        if (string.Compare(fields[4], SystemPrameters.Manufacture, true) == 0)
                        {
                            Device device = new Device();
                            device.ID = (count + 1).ToString();
                            device.PN = fields[2].Trim();
                            device.SN = fields[3].Trim();
                            device.MAC = fields[6];
                            device.IPAddress = fields[7];
                            device.Mask = fields[8];
                            device.Gateway = fields[9];
                            device.Port = fields[10];
                            vm.Devices.Add(device);
                            count++;
                        }
                    }
                    // Pauses 200 ms after every line, blank or not, on the calling thread.
                    Thread.Sleep(200);
                }
                if (vm.Devices.Count == 0)
                {
                    ErrorDeal.Error = "No devices found!";
                }
            }
            catch
            {
                // Any exception ends the search here; devices already added stay in the list.
                ErrorDeal.Error = "Please check the network or device status!";
            }
        }


        private void refresh_btn_click(object sender, RoutedEventArgs e)
        {
            refreshLocalIP();
        }

        private void selectChange_listview(object sender, SelectionChangedEventArgs e)
        {
            Console.WriteLine("12");
            // Set is enabled only while a device row is selected.
            set_btn.IsEnabled = e.AddedItems.Count > 0;
        }

        private void set_btn_clicked(object sender, RoutedEventArgs e)
        {
            Console.WriteLine(vm.Device.IPAddress);
            // Port must parse as an int and not exceed 65535, and IP, mask and gateway must each
            // pass ip_check; otherwise nothing is sent.
            if (!int.TryParse(vm.Device.Port, out _))
            {
                ErrorDeal.Error = "Input format is incorrect";
                return;
            }
            if (Convert.ToInt32(vm.Device.Port) > 65535)
            {
                ErrorDeal.Error = "Port number is out of range!";
                return;
            }
            if(SignalProcesser.ip_check(vm.Device.IPAddress) && SignalProcesser.ip_check(vm.Device.Mask) && SignalProcesser.ip_check(vm.Device.Gateway))
            { 
                var b = setIP(vm.Device.MAC, vm.Device.IPAddress, vm.Device.Mask, vm.Device.Gateway, Convert.ToInt32(vm.Device.Port), 35754);
                if (b)
                {
                    ErrorDeal.Success="Set successful!\r\nPlease restart the device!";
                }
                else
                {
                    ErrorDeal.Error = "Set failed!";
                }
            }
            else
            {
                ErrorDeal.Error = "Input format is incorrect";
            }
        }

        private void DataGridCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Clears the grid selection so only the double-clicked cell is selected, then copies
            // its text when the content is a TextBlock or string; other content copies nothing,
            // and clipboard errors are only logged.
            DataGridCell cell = sender as DataGridCell;
            if (cell != null)
            {
                dataGrid.UnselectAllCells();
                dataGrid.UnselectAll();
                cell.IsSelected = true;

                // 获取单元格内容并复制
                try
                {
                    if (cell.Content is TextBlock textBlock)
                    {
                        Clipboard.SetText(textBlock.Text);
                    }
                    else if (cell.Content is string stringValue)
                    {
                        Clipboard.SetText(stringValue);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("复制失败: " + ex.Message);
                }
            }
        }

    }
}
