/*
 * Shows a message box: the constructor puts the caption, message and text colour into the
 * designer-built controls, and OK closes the form.
 */
using System;
using System.Windows.Forms;

namespace USB_Control_Panel
{
    public partial class hintsForm : Form
    {
        /// <summary>
        /// 提示提醒窗口类
        /// </summary>
        /// <param name="formCaption">窗口标题</param>
        /// <param name="hintsStr">提示内容</param>
        /// <param name="fontColor">字体颜色</param>
        public hintsForm(string formCaption,string hintsStr,System.Drawing.Color fontColor)
        {
            // This must come first, because tbHints is only created here and using it earlier
            // would hit a null field.
            InitializeComponent();
            //set form attribute
            this.Icon = USB_Control_Panel.Global.formIco;
            this.Text = formCaption;
            tbHints.Text = hintsStr;
            tbHints.ForeColor = fontColor;
        }

        // OK button
        private void btOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
