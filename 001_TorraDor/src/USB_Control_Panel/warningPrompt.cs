/*
 * Shows a fixed-size confirmation window; the constructor lays out the controls, then sets the
 * picture, message colour and button captions, with icon and title from Global. Escape answers No,
 * because CancelButton is buttonN.
 */
using System.Windows.Forms;
using System.Drawing;

namespace USB_Control_Panel
{
    /// <summary>
    /// Confirmation with a picture, a coloured message and two captioned buttons. The first button
    /// answers DialogResult.Yes and the second DialogResult.No, so the caller reads ShowDialog.
    /// </summary>
    public class warningPrompt : Form
    {
        private System.Windows.Forms.PictureBox pbPicture;
        private System.Windows.Forms.Label lbText;
        private System.Windows.Forms.Button buttonY;
        private System.Windows.Forms.Button buttonN;

        public warningPrompt(string text, Color color, Image picture, string yesText, string noText)
        {
            // Must come first, because the control fields stay null until InitializeComponent
            // creates them.
            InitializeComponent();
            this.Icon = Global.formIco;
            this.Text = Global.formName;
            pbPicture.Image = picture;
            lbText.Text = text;
            lbText.ForeColor = color;
            buttonY.Text = yesText;
            buttonN.Text = noText;
        }

        private void InitializeComponent()
        {
            this.pbPicture = new System.Windows.Forms.PictureBox();
            this.lbText = new System.Windows.Forms.Label();
            this.buttonY = new System.Windows.Forms.Button();
            this.buttonN = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // pbPicture
            this.pbPicture.Location = new System.Drawing.Point(12, 12);
            this.pbPicture.Size = new System.Drawing.Size(48, 48);
            // lbText
            this.lbText.Location = new System.Drawing.Point(70, 12);
            this.lbText.Size = new System.Drawing.Size(320, 100);
            // buttonY
            this.buttonY.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.buttonY.Location = new System.Drawing.Point(200, 120);
            this.buttonY.Size = new System.Drawing.Size(90, 30);
            // buttonN
            this.buttonN.DialogResult = System.Windows.Forms.DialogResult.No;
            this.buttonN.Location = new System.Drawing.Point(300, 120);
            this.buttonN.Size = new System.Drawing.Size(90, 30);
            // warningPrompt
            this.CancelButton = this.buttonN;
            this.ClientSize = new System.Drawing.Size(402, 162);
            this.Controls.Add(this.pbPicture);
            this.Controls.Add(this.lbText);
            this.Controls.Add(this.buttonY);
            this.Controls.Add(this.buttonN);
            this.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
