/*
 * Starts the WinForms app on an STA thread with visual styles, running formConnect as its main
 * form.
 */
using System;
using System.Windows.Forms;

namespace USB_Control_Panel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new formConnect());
        }
    }
}
