/*
 * Draws a progress bar itself: setting UserPaint in the constructor routes painting to OnPaint.
 * OnPaint fills the control with BackColor inset by one pixel, then draws a ForeColor bar inset by
 * two pixels whose width follows Value over Maximum.
 */
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace USB_Control_Panel
{
    public class myProgressBar : ProgressBar
    {
        private System.ComponentModel.IContainer components = null;
        public myProgressBar()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            SolidBrush sb = null;
            Rectangle rec = new Rectangle(0, 0, this.Width, this.Height);
            using (SolidBrush back = new SolidBrush(this.BackColor))
                e.Graphics.FillRectangle(back, 1, 1, rec.Width - 2, rec.Height - 2);
            rec.Height -= 4;
            // The bar width scales with Value/Maximum, less the 4-pixel border. For example, a
            // width of 200 at Value 50 of 100 gives 96 pixels.
            rec.Width = (int)(rec.Width * ((double)Value / Maximum)) - 4;
            sb = new SolidBrush(this.ForeColor);
            e.Graphics.FillRectangle(sb, 2, 2, rec.Width, rec.Height);
            sb.Dispose();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // myProgressBar
            this.Name = "myProgressBar";
            this.ResumeLayout(false);

        }
    }
}
