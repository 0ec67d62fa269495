/*
 * Edits one on/off state and one level, for ALC or AGC as chosen by the protected constructor's
 * flag. The constructor fills and clamps the controls. Clicking OK writes the matching Global pair
 * before its DialogResult of Yes closes the dialog, while Cancel writes nothing.
 */
using System;
using System.Windows.Forms;

namespace USB_Control_Panel.subInterface
{
    /// <summary>
    /// Asks for the ALC state and level (dBm). OK stores them in Global.newAlcStatusEMC and
    /// Global.newValueEMC and answers DialogResult.Yes. SetAgcEMC reuses it for the AGC.
    /// </summary>
    public class SetAlcEMC : Form
    {
        private System.Windows.Forms.CheckBox cbStatus;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.NumericUpDown nudValue;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private bool isAgc;

        public SetAlcEMC(bool status, string value) : this(status, value, false)
        {
        }

        protected SetAlcEMC(bool status, string value, bool agc)
        {
            InitializeComponent();
            this.Icon = Global.formIco;
            this.Text = Global.formName;
            isAgc = agc;
            cbStatus.Text = (agc) ? "AGC ON" : "ALC ON";
            lbName.Text = (agc) ? "AGC Level (dB):" : "ALC Level (dBm):";
            cbStatus.Checked = status;
            // Minimum and Maximum are never set, so NumericUpDown keeps its 0 to 100 range: "120"
            // shows 100 and "-5" shows 0, and text that is not a number throws from
            // Convert.ToDecimal.
            nudValue.Value = Math.Max(nudValue.Minimum, Math.Min(nudValue.Maximum, Convert.ToDecimal(value)));
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            if (isAgc)
            {
                Global.newAgcStatusEMC = cbStatus.Checked;
                Global.newValueAGC = nudValue.Value;
            }
            else
            {
                Global.newAlcStatusEMC = cbStatus.Checked;
                Global.newValueEMC = nudValue.Value;
            }
        }

        private void InitializeComponent()
        {
            this.cbStatus = new System.Windows.Forms.CheckBox();
            this.lbName = new System.Windows.Forms.Label();
            this.nudValue = new System.Windows.Forms.NumericUpDown();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // cbStatus
            this.cbStatus.Location = new System.Drawing.Point(12, 12);
            this.cbStatus.Size = new System.Drawing.Size(150, 26);
            // lbName
            this.lbName.Location = new System.Drawing.Point(12, 48);
            this.lbName.Size = new System.Drawing.Size(175, 24);
            // nudValue
            this.nudValue.DecimalPlaces = 1;
            this.nudValue.Location = new System.Drawing.Point(190, 46);
            this.nudValue.Size = new System.Drawing.Size(85, 27);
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
            // SetAlcEMC
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(287, 124);
            this.Controls.Add(this.cbStatus);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.nudValue);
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
