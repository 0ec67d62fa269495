/*
 * Lists eight identity fields, each as a name and value on its own line, taken from the reply
 * array the connect step kept.
 */
using System.Windows.Forms;

namespace USB_Control_Panel.subInterface
{
    /// <summary>
    /// Shows the device identity that the connect step stored in Global.currDeviceInfos. It sends
    /// nothing, because the poll thread owns the link while emcForm is open.
    /// </summary>
    public class queryEMC : Form
    {
        private System.Windows.Forms.TextBox tbInfos;
        private System.Windows.Forms.Button btOK;

        public queryEMC()
        {
            InitializeComponent();
            this.Icon = Global.formIco;
            this.Text = Global.formName;
            // Field positions of the Get52Device46Information reply.
            string[] names = { "PN", "SN", "Version", "MAC", "IP", "Mask", "Gateway", "Port" };
            int[] index = { 2, 3, 5, 6, 7, 8, 9, 10 };
            for (int i = 0; i < names.Length; i++)
            {
                // Indexes go up to 10, which the connect step's check of at least 12 fields keeps
                // in range; if currDeviceInfos is null, this line throws.
                tbInfos.Text += names[i] + ": " + Global.currDeviceInfos[index[i]] + "\r\n";
            }
        }

        private void InitializeComponent()
        {
            this.tbInfos = new System.Windows.Forms.TextBox();
            this.btOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // tbInfos
            this.tbInfos.Location = new System.Drawing.Point(12, 12);
            this.tbInfos.Multiline = true;
            this.tbInfos.ReadOnly = true;
            this.tbInfos.Size = new System.Drawing.Size(300, 200);
            // btOK
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btOK.Location = new System.Drawing.Point(232, 220);
            this.btOK.Size = new System.Drawing.Size(80, 30);
            this.btOK.Text = "OK";
            // queryEMC
            this.AcceptButton = this.btOK;
            this.ClientSize = new System.Drawing.Size(324, 262);
            this.Controls.Add(this.tbInfos);
            this.Controls.Add(this.btOK);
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
