/*
 * Window for a signal source that talks to one COM port at 115200 baud using text commands. Every
 * command starts with a prefix ("SIG:" or "EMC:") that the two mode radio buttons choose. Set and
 * Get first check the device type with Check_com. They then act on whichever of three pages is
 * checked: single tone, sweep, or an 81-row hop table held in the DataGrid. Each step compares the
 * device reply with an expected string and reports the result through ErrorDeal. The radio-button
 * handlers only resize the window and enable, disable, show or hide controls.
 */
using TorraDor.acquireData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;


namespace TorraDor.subInterface
{
    /// <summary>
    /// SignalSource.xaml 的交互逻辑
    /// </summary>
    public partial class SignalSource : System.Windows.Window
    {
        /// <summary>
        /// Index 0 is the EMC prefix and index 1 the SIG prefix; signal_mode_str always holds one
        /// of the two.
        /// </summary>
        string[] command_buffer = new string[] { "EMC:", "SIG:" };
        string signal_mode_str = "";
        private TextBox[,] textBoxes;
        /// <summary>
        /// Number of hop table rows. InitializeGrid creates this many, and the upload and read
        /// loops walk the same count.
        /// </summary>
        private const int Rows = 81;
        private const int Columns = 4;

        /// <summary>
        /// Starts in SIG mode at 540x300: the EMC-only controls are disabled and the hop switch is
        /// hidden. The port box lists every system port and selects the first, if any.
        /// </summary>
        public SignalSource()
        {
            InitializeComponent();
            InitializeGrid();
            string[] ports = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string port in ports)
            {
                cmbComPort.Items.Add(port);
            }
            if (ports.Length != 0)
            {
                cmbComPort.Text = ports[0];
            }
            this.Width = 540;
            this.Height = 300;
            signal_mode_str = command_buffer[1];
            rb_EXSIG.IsEnabled = false;
            rb_INSIG.IsEnabled = false;
            txtLevelRange.IsEnabled = false;
            txtHopSwitch.Visibility = System.Windows.Visibility.Hidden;
            rb_hop_on.Visibility = System.Windows.Visibility.Hidden;
            rb_hop_off.Visibility = System.Windows.Visibility.Hidden;
        }
        #region Dialog Response Region
        /// <summary>
        /// Fills the grid with Rows empty ConfigRow objects. The Set and Get handlers cast
        /// ItemsSource back to List&lt;ConfigRow&gt; and index it up to Rows, so ItemsSource must
        /// stay a list of that type and length.
        /// </summary>
        private void InitializeGrid()
        {
            List<ConfigRow> rows = new List<ConfigRow>();
            for (int i = 0; i < Rows; i++)
            {
                rows.Add(new ConfigRow());
            }
            dataGrid.ItemsSource = rows;
        }
        private void rb_single_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Width =540;
            this.Height = 300;
            txtHopSwitch.Visibility = System.Windows.Visibility.Hidden;
            rb_hop_on.Visibility = System.Windows.Visibility.Hidden;
            rb_hop_off.Visibility = System.Windows.Visibility.Hidden;
        }
        private void rb_swep_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Width = 540;
            this.Height = 300;
            txtHopSwitch.Visibility = System.Windows.Visibility.Hidden;
            rb_hop_on.Visibility = System.Windows.Visibility.Hidden;
            rb_hop_off.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// Only the hop page grows the window to 320 high, to make room for the hop on/off switch
        /// that the other pages hide.
        /// </summary>
        private void rb_hop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Width = 540;
            this.Height = 320;
            txtHopSwitch.Visibility = System.Windows.Visibility.Visible;
            rb_hop_on.Visibility = System.Windows.Visibility.Visible;
            rb_hop_off.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Sends the switch state first through Set_SwitchStatus. It then uploads the page that is
        /// checked, and any exception is reported as a parameter acquisition error.
        /// </summary>
        private void bt_Setfreq_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!Check_com())
                return;
            try
            {
                string satus = "";
                Dictionary<int, List<TextBox>> pageData = new Dictionary<int, List<TextBox>>();
                List<string> dataRows = new List<string>();
            
                Dictionary<(int row, int col), TextBox> textboxDictionary = new Dictionary<(int, int), TextBox>();

                // Always runs before the page-specific commands and sends at most one sweep or hop
                // status command. Its result is not checked here.
                bool state = Set_SwitchStatus();

                if (rbSingle.IsChecked == true)
                {
                    if (rb_SIG.IsChecked == true)
                    {
                        if (txtSetFreq.Text != "")
                        {
                            // With "1000" in the frequency box and SIG mode, this sends
                            // "SIG:SetFreq 1000;". A reply containing "SSF:" lets the power step
                            // run after a 100 ms pause.
                            satus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetFreq " + txtSetFreq.Text + ";");
                            if (satus.Contains("SSF:"))
                            {
                                System.Threading.Thread.Sleep(100);
                                if (txtSetLevel.Text != "")
                                {
                                    satus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetPower " + txtSetLevel.Text + ";");
                                    if (satus.Contains("SP:"))
                                    {
                                        // The output state check requires exact replies: "SO:1"
                                        // for on and "SO:0" for off.
                                        if (rb_single_on.IsChecked == true)
                                        {                                            
                                            satus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetoutputStatus 1;");
                                            if (satus == "SO:1")
                                                ErrorDeal.Success = "Set Successful!";
                                            else
                                                ErrorDeal.Error2 = "Set OutputStatus Error!";                                            
                                        }
                                        else
                                        {
                                            satus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetoutputStatus 0;");
                                            if (satus == "SO:0")
                                                ErrorDeal.Success = "Set Successful!";
                                            else
                                                ErrorDeal.Error2 = "Set OutputStatus Error!";
                                        }
                                    }
                                    else
                                        ErrorDeal.Error2 = "Set power error!";
                                }
                                else
                                {
                                    ErrorDeal.Error2 = "Plese input power!";
                                    return;
                                }
                            }
                            else
                            {
                                ErrorDeal.Error2 = "Set Frequency Error!";
                                return;
                            }
                        }
                        else
                        {
                            ErrorDeal.Error2 = "Please input Frequency!";
                            return;
                        }
                    }
                    else//EMC
                    {
                        // In EMC mode no frequency is sent. The level goes out as SetSigLevel, and
                        // a reply containing "SP:" leads to the input mode command after a 50 ms
                        // pause.
                        satus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetSigLevel " + txtSetLevel.Text + ";");
                        if (satus.Contains("SP:"))
                        {
                            System.Threading.Thread.Sleep(50);
                            if (rb_INSIG.IsChecked == true)
                            {
                                // These input-mode commands always use the "EMC:" prefix, whatever
                                // signal_mode_str holds.
                                satus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, "EMC:SetSigInputMode 1;");
                                if (satus == "SSM:1")
                                    ErrorDeal.Success = "Set Successful!";
                                else
                                    ErrorDeal.Error2 = "Set SIGMode Error!";
                            }
                            else
                            {
                                satus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, "EMC:SetSigInputMode 0;");
                                if (satus == "SSM:0")
                                    ErrorDeal.Success = "Set Successful!";
                                else
                                    ErrorDeal.Error2 = "Set SIGMode Error!";
                            }
                        }
                        else
                        {
                            ErrorDeal.Error2 = "Set Level Error!";
                            return;
                        }
                    }

                }
                else if (rbSweep.IsChecked == true)
                {
                    // Sends all five sweep fields in one command, in this order: start, step,
                    // stop, delay, level. For example "SIG:SetFreqSweep 1,2,3,4,5;". Only the
                    // exact reply "Successful" counts as success.
                    satus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetFreqSweep "+ txtStart.Text + "," + txtStep.Text + "," + txtStop.Text + "," + txtDelay.Text + "," + txtLevel.Text + ";");
                    if (satus == "Successful")
                    {
                        ErrorDeal.Success = "Set Successful!";
                    }
                    else
                    {
                        ErrorDeal.Error2 = "Set sweep parameters failed!";
                        return;
                    }
                }
                else if (rbHopping.IsChecked == true)
                {
                    // Rows are sent in grid order, one SetFreqHop command each, with the fields
                    // ID, Freq, Attn and Delay.
                    var rows = dataGrid.ItemsSource as List<ConfigRow>;
                    int row = 0;
                    for (; row < Rows; row++)
                    {
                        // Rows never edited keep an empty Freq and are skipped, so blank rows
                        // between filled ones do not end the upload.
                        if (!string.IsNullOrEmpty(rows[row].Freq))
                        {
                            string stepid = rows[row].ID; // "1";
                            string frequency = rows[row].Freq; // "10000000";
                            string amplification = rows[row].Attn; // "33000";
                            string delay = rows[row].Delay; // "3000";
                            if (!string.IsNullOrWhiteSpace(stepid) && !string.IsNullOrWhiteSpace(frequency) &&
                                !string.IsNullOrWhiteSpace(amplification) && !string.IsNullOrWhiteSpace(delay))
                            {
                                satus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetFreqHop " + stepid + "," + frequency + "," + amplification+ "," + delay + ";");
                                // Each row must get the exact reply "Successful" before the loop
                                // moves to the next row; any other reply stops the upload.
                                if (satus == "Successful")
                                    continue;
                                ErrorDeal.Error2 = "Set Failed!";
                                break;
                            }
                            // This runs only for the first row whose Freq is non-empty but has a
                            // blank field, after every earlier complete row has been sent.
                            ErrorDeal.Error2 = "Please input parameters!";
                            break;                        
                        }                                                
                    }
                    // Only an upload that went through every row without stopping succeeded.
                    if (row == Rows)
                        ErrorDeal.Success = "Set Successful!";
                }                                
            }
            catch (Exception)
            {
                ErrorDeal.Error2 = "Parameter acquisition error!";
                return;
            }                      
                
        }
        /// <summary>
        /// Reads the checked page back from the device and writes the replies into its controls. An
        /// exception, such as a reply with too few comma fields, is reported as a parameter
        /// acquisition error.
        /// </summary>
        private void bt_Get_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!Check_com())
                return;
            try
            {
                string staus = "" ;
                string[] get_surity=new string[10];

                if (rbSingle.IsChecked == true)
                {
                    if (rb_SIG.IsChecked == true)
                    {
                        // Fields are blanked first so a stale value does not remain if a query
                        // fails partway. Each is then replaced by the raw reply.
                        txtSetFreq.Text = " "; //clean
                        txtSetLevel.Text = " ";
                        staus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "GetFreq?;");
                        txtSetFreq.Text = staus;
                        staus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "GetPower?;");
                        txtSetLevel.Text = staus;
                        staus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "GetoutputStatus?;");
                        // Any reply other than "1", including an error reply, selects the off
                        // button.
                        if (staus == "1")
                            rb_single_on.IsChecked = true;
                        else
                            rb_single_off.IsChecked = true;
                    }
                    else
                    {
                        staus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "GetSigInputMode?;");
                        if (staus == "1")
                            rb_INSIG.IsChecked = true;
                        else if (staus == "0")
                            rb_EXSIG.IsChecked = true;
                        else
                            ErrorDeal.Error2 = "Query Mode error";
                        staus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "GetLevelRange?;");
                        txtLevelRange.Text = staus;
                    }

                }
                else if (rbSweep.IsChecked == true)
                {
                    txtStart.Text = txtStep.Text = txtStop.Text = txtDelay.Text = txtLevel.Text = " ";
                    staus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "GetFreqSweep?;");
                    // The reply is split on commas and needs at least five fields. For example
                    // "1,2,3,4,5" fills start through level; fewer fields throw and end up in the
                    // catch.
                    get_surity = staus.Split(',');                    
                    txtStart.Text = get_surity[0];
                    txtStep.Text = get_surity[1];
                    txtStop.Text = get_surity[2];
                    txtDelay.Text = get_surity[3];
                    txtLevel.Text = get_surity[4];
                    staus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "GetFreqSweepStatus?;");                   
                    if (staus == "1")
                        rb_sweep_on.IsChecked = true;
                    else if (staus == "0")
                        rb_sweep_off.IsChecked = true;
                    else
                        ErrorDeal.Error2 = "Get Status Error!";
                }
                else if (rbHopping.IsChecked == true)
                {
                    var rows = dataGrid.ItemsSource as List<ConfigRow>;
                    for (int row = 0; row < Rows; row++)
                    {                        
                        // Device step numbers are 1-based, so grid row 0 queries "GetFreqHop 1?;".
                        staus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "GetFreqHop "+ (row +1).ToString() + "?;");
                        get_surity = staus.Split(',');

                        // The second field is parsed with the invariant culture. If it does not
                        // parse, the row is skipped without change and the loop goes on. A value
                        // above 100 ends the read at that row with "Reading completed".
                        if (decimal.TryParse(get_surity[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out decimal value))
                        {
                            if (value > 100)
                            {
                                ErrorDeal.Success = "Reading completed";
                                break;
                            }
                            rows[row].ID = get_surity[0];
                            rows[row].Freq = get_surity[1];
                            rows[row].Attn = get_surity[2];
                            rows[row].Delay = get_surity[3];
                            // Refreshes the grid after each row so the values just written into
                            // that ConfigRow appear.
                            dataGrid.Items.Refresh();
                        }
                    }
                    System.Threading.Thread.Sleep(50);                    
                    staus = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "GetFreqHopStatus?;");
                    if (staus == "1")
                        rb_hop_on.IsChecked = true;
                    else if (staus == "0")
                        rb_hop_off.IsChecked = true;
                    else
                        ErrorDeal.Error2 = "Get Status Error!";
                }                
            }
            catch(Exception)
            {
                ErrorDeal.Error2 = "Parameter acquisition error!";
                return;
            }
            
        }
        private void window_closing(object sender, CancelEventArgs e)
        {
        }
        /// <summary>
        /// Sends a device query on the selected port and splits the reply on commas. It passes only
        /// when the first field is "SG" with SIG selected, or "REMC" with EMC selected. For example
        /// "SG,..." with EMC selected is rejected.
        /// </summary>
        private bool Check_com()
        {            
            string state = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, "Get52device46information;");
            string[] get_surity = state.Split(',');
            if ((get_surity[0] == "SG" && rb_SIG.IsChecked == true) || (get_surity[0] == "REMC" && rb_EMC.IsChecked == true)) 
            {
                return true;
            }
            else
            {
                ErrorDeal.Error2 = "The current COM port is incorrect.";
                return false;
            }        
        }
        #endregion Dialog Response Region
        #region Common Function
        /// <summary>
        /// Switches to the "SIG:" prefix, enables the frequency and output controls, and disables
        /// and clears the EMC-only controls.
        /// </summary>
        private void rb_SIG_clicked(object sender, System.Windows.RoutedEventArgs e)
        {            
            signal_mode_str = command_buffer[1];
            rb_EXSIG.IsEnabled = false;
            rb_INSIG.IsEnabled = false;
            txtLevelRange.IsEnabled = false;
            txtSetFreq.IsEnabled = true;
            rb_single_on.IsEnabled = true;
            rb_single_off.IsEnabled = true;
            txtLevelRange.Text = "";

        }
        /// <summary>
        /// Switches to the "EMC:" prefix, disables the frequency and output controls and clears the
        /// frequency text, and enables the EMC input-mode and level-range controls.
        /// </summary>
        private void rb_EMC_clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            signal_mode_str = command_buffer[0];
            txtSetFreq.IsEnabled = false;
            rb_EXSIG.IsEnabled = true;
            rb_INSIG.IsEnabled = true;
            txtLevelRange.IsEnabled = true;
            rb_single_off.IsEnabled = false;
            rb_single_on.IsEnabled = false;
            txtSetFreq.Text = "";
        }
        /// <summary>
        /// Checks the sweep buttons first, then the hop buttons, and sends a command only for the
        /// first checked one. It returns true only when the reply exactly matches, for example
        /// "SW:1" for sweep on or "SH:0" for hop off. It returns false when nothing is checked or
        /// the reply differs.
        /// </summary>
        private bool Set_SwitchStatus()
        {
            string state = "";
            if (rb_sweep_on.IsChecked == true)
            {
                state = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetFreqSweepStatus 1;");
                if (state == "SW:1")
                    return true;
            }
            else if (rb_sweep_off.IsChecked == true)
            {
                state = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetFreqSweepStatus 0;");
                if (state == "SW:0")
                    return true;
            }
            else if (rb_hop_on.IsChecked == true)
            {
                state = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetFreqHopStatus 1;");
                if (state == "SH:1")
                    return true;
            }
            else if (rb_hop_off.IsChecked == true)
            {
                state = SignalProcesser.sendOrderUSB(cmbComPort.Text, 115200, signal_mode_str + "SetFreqHopStatus 0;");
                if (state == "SH:0")
                    return true;
            }
            

            return false;

        }

        #endregion Common Function
    }
}
