/*
 * Connects by the chosen interface, checks the identity reply, reads the feature bits and display
 * ranges, then swaps itself for the monitoring form. btConnect_Click drives the sequence. Every
 * order goes through sendOrder, which picks USB or TCP from Global.isUSBconnect, so the Global
 * link fields must be set before any order is sent. When emcForm is disposed, the connection flags
 * are cleared and this form reappears.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace USB_Control_Panel
{
    /// <summary>
    /// Start form: finds the amplifier over USB or LAN, reads its identity, modules and power
    /// ranges into Global, then opens emcForm; also opens the firmware upgrade.
    /// </summary>
    public class formConnect : Form
    {
        private System.Windows.Forms.RadioButton rbUSB;
        private System.Windows.Forms.RadioButton rbLAN;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.ComboBox cbBaud;
        private System.Windows.Forms.ComboBox cbLocalIP;
        private System.Windows.Forms.TextBox tbDeviceIP;
        private System.Windows.Forms.TextBox tbTcpPort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btConnect;
        private System.Windows.Forms.Button btDownload;
        private System.Windows.Forms.PictureBox pbLogo;

        public formConnect()
        {
            InitializeComponent();
            this.Icon = Global.formIco;
            this.Text = Global.formName;
            pbLogo.Image = Global.formLogo;
            cbPort.Items.AddRange(Global.getCOMnames(true));
            if (cbPort.Items.Count > 0) cbPort.SelectedIndex = 0;
            // Index 1 is "115200" in the list InitializeComponent filled, so that call must come
            // first.
            cbBaud.SelectedIndex = 1;
            cbLocalIP.Items.AddRange(Global.getLocalIPs());
            if (cbLocalIP.Items.Count > 0) cbLocalIP.SelectedIndex = 0;
        }

        // send one order over the selected interface
        private string sendOrder(string orderStr)
        {
            if (Global.isUSBconnect)
                return Global.sendOrderUSB(Global.ctlPort, Global.ctlBaud, orderStr);
            return Global.sendOrderTCP(Global.localIP, Global.ctlPort, Global.ctlBaud, orderStr);
        }

        private void btConnect_Click(object sender, EventArgs e)
        {
            Global.isUSBconnect = rbUSB.Checked;
            // For LAN the device IP goes in ctlPort and, below, the TCP port number goes in
            // ctlBaud, so sendOrder hands the same fields to either transport.
            Global.ctlPort = Global.isUSBconnect ? cbPort.Text : tbDeviceIP.Text;
            Global.localIP = cbLocalIP.Text;
            string recStr = "";
            try
            {
                // Port text that is not a number throws here, and a failed send throws too; either
                // way the empty catch leaves recStr as "", which splits to one field and ends in
                // the "No device found" hint.
                Global.ctlBaud = Convert.ToInt32(Global.isUSBconnect ? cbBaud.Text : tbTcpPort.Text);
                recStr = sendOrder("Get52Device46Information;");
            }
            catch { }
            // Only the text before the first ';' is kept; a reply with no ';', or one starting
            // with it, is split whole.
            int idx = recStr.IndexOf(';');
            if (idx > 0)
                recStr = recStr.Substring(0, idx);
            // queryEMC later reads fields up to index 10 from this array, which the length check
            // of 12 keeps in range.
            string[] infos = recStr.Split(',');
            // identity: [0] device string, [4] manufacturer
            if (infos.Length < 12 || string.Compare(infos[0], Global.deviceStr, true) != 0 || string.Compare(infos[4], Global.manufacturerName, true) != 0)
            {
                Form hintForm = new hintsForm(Global.formName, "No device found!\r\nPlease check the port or the network setting.", Color.Red);
                hintForm.ShowDialog();
                return;
            }
            // Both reads run before emcForm opens the link, so they still go through this form's
            // own sendOrder.
            getFunctionModules();
            getPowerRange();
            Global.currDeviceInfos = infos;
            Global.deviceCode = 0;
            Global.connect_s = true;
            Global.connectstate = true;
            // the monitoring form opens the link itself; when it closes, this form is back
            Form monitor = new ctlInterface.emcForm();
            monitor.Disposed += (s, a) => { Global.connect_s = false; Global.connectstate = false; this.Show(); };
            // a monitoring form that could not open the link has closed itself already
            if (monitor.IsDisposed) { Global.connect_s = false; Global.connectstate = false; return; }
            this.Hide();
            monitor.Show();
        }

        // bit0 VSWR, bit1 ALC, bit2 AGC, bit3 LOG, bit4 input power; E2: old firmware
        private void getFunctionModules()
        {
            string recStr = sendOrder("GetFunctionModules?;");
            byte modules;
            // On "E2" only VSWR, AGC and input power are turned off, and ALC and LOG keep their
            // earlier values. A reply that is neither "E2" nor a byte from 0 to 255 leaves every
            // flag as it was.
            if (recStr == "E2")
            {
                Global.VSWR_ENABLE = false;
                Global.AGC_ENABLE = false;
                Global.INPOWER_ENABLE = false;
            }
            else if (byte.TryParse(recStr, out modules))
            {
                // Example: a reply of "5" is binary 00101, so VSWR and AGC are on and ALC, LOG and
                // input power are off.
                Global.VSWR_ENABLE = (modules & 0x01) != 0;
                Global.ALC_ENABLE = (modules & 0x02) != 0;
                Global.AGC_ENABLE = (modules & 0x04) != 0;
                Global.LOG_ENABLE = (modules & 0x08) != 0;
                Global.INPOWER_ENABLE = (modules & 0x10) != 0;
            }
        }

        // "min,max"; E2: old firmware, 30,60 and -20,5
        private void getPowerRange()
        {
            // A reply like "25.5,58" gives 25.5 and 58; one with fewer than two comma-separated
            // fields keeps the defaults.
            decimal[] pout = parseRange(sendOrder("GetDisplayPoutRange?;"), 30, 60);
            decimal[] pin = parseRange(sendOrder("GetDisplayPinRange?;"), -20, 5);
            Global.min_powerout = pout[0];
            Global.max_powerout = pout[1];
            Global.min_inpower = pin[0];
            Global.max_inpower = pin[1];
        }

        private decimal[] parseRange(string recStr, decimal min, decimal max)
        {
            string[] strs = recStr.Split(',');
            if (recStr != "E2" && strs.Length >= 2)
            {
                // Parsing is culture-invariant, so "25.5" reads the same on any locale; a field
                // that fails to parse becomes 0, since TryParse zeroes its out argument.
                decimal.TryParse(strs[0], NumberStyles.Any, CultureInfo.InvariantCulture, out min);
                decimal.TryParse(strs[1], NumberStyles.Any, CultureInfo.InvariantCulture, out max);
            }
            return new decimal[] { min, max };
        }

        private void btDownload_Click(object sender, EventArgs e)
        {
            Form download = new formDownload();
            download.ShowDialog();
        }

        private void formConnect_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form exit = new exitPrompt();
            // The form closes only when exitPrompt returns Yes; any other answer, including
            // closing the prompt itself, keeps it open.
            e.Cancel = exit.ShowDialog() != DialogResult.Yes;
        }

        private void InitializeComponent()
        {
            this.rbUSB = new System.Windows.Forms.RadioButton();
            this.rbLAN = new System.Windows.Forms.RadioButton();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.cbBaud = new System.Windows.Forms.ComboBox();
            this.cbLocalIP = new System.Windows.Forms.ComboBox();
            this.tbDeviceIP = new System.Windows.Forms.TextBox();
            this.tbTcpPort = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btConnect = new System.Windows.Forms.Button();
            this.btDownload = new System.Windows.Forms.Button();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // pbLogo
            this.pbLogo.Location = new System.Drawing.Point(12, 9);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(200, 41);
            // rbUSB
            this.rbUSB.AutoSize = true;
            this.rbUSB.Checked = true;
            this.rbUSB.Location = new System.Drawing.Point(12, 60);
            this.rbUSB.Name = "rbUSB";
            this.rbUSB.TabIndex = 0;
            this.rbUSB.Text = "USB";
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 92);
            this.label1.Name = "label1";
            this.label1.Text = "Port:";
            // cbPort
            this.cbPort.Location = new System.Drawing.Point(130, 89);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(150, 27);
            this.cbPort.TabIndex = 1;
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 125);
            this.label2.Name = "label2";
            this.label2.Text = "Baudrate:";
            // cbBaud
            this.cbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaud.Items.AddRange(new object[] { "9600", "115200" });
            this.cbBaud.Location = new System.Drawing.Point(130, 122);
            this.cbBaud.Name = "cbBaud";
            this.cbBaud.Size = new System.Drawing.Size(150, 27);
            this.cbBaud.TabIndex = 2;
            // rbLAN
            this.rbLAN.AutoSize = true;
            this.rbLAN.Location = new System.Drawing.Point(12, 160);
            this.rbLAN.Name = "rbLAN";
            this.rbLAN.TabIndex = 3;
            this.rbLAN.Text = "LAN";
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 192);
            this.label3.Name = "label3";
            this.label3.Text = "Local IP:";
            // cbLocalIP
            this.cbLocalIP.Location = new System.Drawing.Point(130, 189);
            this.cbLocalIP.Name = "cbLocalIP";
            this.cbLocalIP.Size = new System.Drawing.Size(150, 27);
            this.cbLocalIP.TabIndex = 4;
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(30, 225);
            this.label4.Name = "label4";
            this.label4.Text = "Device IP:";
            // tbDeviceIP
            this.tbDeviceIP.Location = new System.Drawing.Point(130, 222);
            this.tbDeviceIP.Name = "tbDeviceIP";
            this.tbDeviceIP.Size = new System.Drawing.Size(150, 27);
            this.tbDeviceIP.TabIndex = 5;
            this.tbDeviceIP.Text = "192.168.1.225";
            // label5
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(30, 258);
            this.label5.Name = "label5";
            this.label5.Text = "Port:";
            // tbTcpPort
            this.tbTcpPort.Location = new System.Drawing.Point(130, 255);
            this.tbTcpPort.Name = "tbTcpPort";
            this.tbTcpPort.Size = new System.Drawing.Size(150, 27);
            this.tbTcpPort.TabIndex = 6;
            this.tbTcpPort.Text = "5100";
            // btConnect
            this.btConnect.Location = new System.Drawing.Point(12, 295);
            this.btConnect.Name = "btConnect";
            this.btConnect.Size = new System.Drawing.Size(130, 32);
            this.btConnect.TabIndex = 7;
            this.btConnect.Text = "Connect";
            this.btConnect.Click += new System.EventHandler(this.btConnect_Click);
            // btDownload
            this.btDownload.Location = new System.Drawing.Point(150, 295);
            this.btDownload.Name = "btDownload";
            this.btDownload.Size = new System.Drawing.Size(130, 32);
            this.btDownload.TabIndex = 8;
            this.btDownload.Text = "Upgrade";
            this.btDownload.Click += new System.EventHandler(this.btDownload_Click);
            // formConnect
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 340);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.rbUSB);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbBaud);
            this.Controls.Add(this.rbLAN);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbLocalIP);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbDeviceIP);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbTcpPort);
            this.Controls.Add(this.btConnect);
            this.Controls.Add(this.btDownload);
            this.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "formConnect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EMC Amplifier Control Panel";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formConnect_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
