/*
 * Edits one number within the range that emcForm stored in Global for frequency or attenuation;
 * any mode other than 0 is treated as attenuation. OK writes the value before its DialogResult of
 * Yes closes the form.
 */
using System;
using System.Windows.Forms;

namespace USB_Control_Panel.subInterface
{
    /// <summary>
    /// Asks for a new frequency (mode 0, GHz, 3 decimals) or attenuation (mode 1, dB, 1 decimal)
    /// within the range emcForm read from the device. OK stores it in Global.newValueEMC and
    /// answers DialogResult.Yes.
    /// </summary>
    public class SetFreqAttEMC : Form
    {
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.NumericUpDown nudValue;
        private System.Windows.Forms.Label lbRange;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;

        public SetFreqAttEMC(int mode, string value)
        {
            InitializeComponent();
            this.Icon = Global.formIco;
            this.Text = Global.formName;
            decimal[] range = (mode == 0) ? Global.emcFreqRange : Global.emcAttRange;
            lbName.Text = (mode == 0) ? "Frequency (GHz):" : "Attenuation (dB):";
            lbRange.Text = "Range: " + range[0] + " - " + range[1];
            nudValue.DecimalPlaces = (mode == 0) ? 3 : 1;
            // The limits are set before Value because NumericUpDown throws when Value lies outside
            // them; with 18 to 40, an incoming "45" is clamped to 40.
            nudValue.Minimum = range[0];
            nudValue.Maximum = range[1];
            nudValue.Value = Math.Max(range[0], Math.Min(range[1], Convert.ToDecimal(value)));
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            Global.newValueEMC = nudValue.Value;
        }

        private void InitializeComponent()
        {
            this.lbName = new System.Windows.Forms.Label();
            this.nudValue = new System.Windows.Forms.NumericUpDown();
            this.lbRange = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lbName
            this.lbName.Location = new System.Drawing.Point(12, 14);
            this.lbName.Size = new System.Drawing.Size(175, 24);
            // nudValue
            this.nudValue.Location = new System.Drawing.Point(190, 12);
            this.nudValue.Size = new System.Drawing.Size(85, 27);
            // lbRange
            this.lbRange.Location = new System.Drawing.Point(12, 48);
            this.lbRange.Size = new System.Drawing.Size(263, 24);
            // btOK
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btOK.Location = new System.Drawing.Point(110, 82);
            this.btOK.Size = new System.Drawing.Size(80, 30);
            this.btOK.Text = "OK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // btCancel
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(195, 82);
            this.btCancel.Size = new System.Drawing.Size(80, 30);
            this.btCancel.Text = "Cancel";
            // SetFreqAttEMC
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(287, 124);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.nudValue);
            this.Controls.Add(this.lbRange);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Blue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
