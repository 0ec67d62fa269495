/*
 * A dialog that works on the device log through one SerialPort held in logPort. btOpen toggles the
 * port, and the group holding every log control is enabled only while the port is open, so the
 * list, read, delete, time and baud buttons always have a port to pass to logOperation. Delete and
 * Clear re-list the files afterwards, and Save writes the text last read. FormClosing closes a
 * port that is still open.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace USB_Control_Panel.subInterface
{
    /// <summary>
    /// The device log over its own serial port at 115200, which this dialog opens and closes:
    /// list, read, delete and clear the log files, read and set the device time, set the log baud
    /// rate, and save what was read.
    /// </summary>
    public class readLogEMC : Form
    {
        private System.Windows.Forms.Label lbPort;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.Button btOpen;
        private System.Windows.Forms.GroupBox gbLog;
        private System.Windows.Forms.ListBox lbFiles;
        private System.Windows.Forms.TextBox tbLog;
        private System.Windows.Forms.Button btList;
        private System.Windows.Forms.Button btRead;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.Button btClear;
        private System.Windows.Forms.Button btSave;
        private System.Windows.Forms.TextBox tbTime;
        private System.Windows.Forms.Button btGetTime;
        private System.Windows.Forms.Button btSetTime;
        private System.Windows.Forms.ComboBox cbBaudPort;
        private System.Windows.Forms.ComboBox cbBaud;
        private System.Windows.Forms.Button btSetBaud;
        private System.Windows.Forms.Label lbResult;
        /// <summary>
        /// Null means closed; btOpen_Click and FormClosing rely on this to decide whether to open
        /// or close.
        /// </summary>
        private SerialPort logPort = null;

        public readLogEMC()
        {
            InitializeComponent();
            this.Icon = Global.formIco;
            this.Text = Global.formName;
            cbPort.Items.AddRange(Global.getCOMnames(true));
            if (cbPort.Items.Count > 0)
            {
                cbPort.SelectedIndex = 0;
            }
            // Index 0 picks "1" and index 4 picks "115200" from the lists InitializeComponent
            // filled.
            cbBaudPort.SelectedIndex = 0;
            cbBaud.SelectedIndex = 4;
        }

        private void btOpen_Click(object sender, EventArgs e)
        {
            if (logPort == null)
            {
                logPort = Global.openUSBport(cbPort.Text, 115200);
            }
            else
            {
                Global.closeUSBport(logPort);
                logPort = null;
            }
            // The button text and group follow logPort after the call, so if openUSBport gives
            // back null the dialog stays in its closed state.
            btOpen.Text = (logPort == null) ? "Open" : "Close";
            gbLog.Enabled = (logPort != null);
        }

        private void readLogEMC_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (logPort != null)
            {
                Global.closeUSBport(logPort);
            }
        }

        private void btList_Click(object sender, EventArgs e)
        {
            // Entries read "name,size"; the empty entry after a final CRLF is left out.
            string[] allFiles = logOperation.listFiles(logPort);
            lbFiles.Items.Clear();
            if (allFiles != null)
            {
                lbFiles.Items.AddRange(Array.FindAll(allFiles, file => file.Length > 0));
            }
        }

        private void btRead_Click(object sender, EventArgs e)
        {
            // A list entry reads "name,size", so the part before the first comma is the file name;
            // with nothing selected the name is "". A null reply clears the text box.
            string[] fileLines = logOperation.readFile(logPort, lbFiles.Text.Split(',')[0]);
            tbLog.Text = (fileLines == null) ? "" : string.Join("\r\n", fileLines);
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            lbResult.Text = logOperation.delFile(logPort, lbFiles.Text.Split(',')[0]) ? "Deleted" : "Delete failed!";
            // Listing again makes the list match the device after the delete; the handler ignores
            // its arguments, so null is passed.
            btList_Click(null, null);
        }

        private void btClear_Click(object sender, EventArgs e)
        {
            lbResult.Text = logOperation.delAllFiles(logPort) ? "All files cleared" : "Clear failed!";
            btList_Click(null, null);
        }

        private void btGetTime_Click(object sender, EventArgs e)
        {
            tbTime.Text = logOperation.getTime(logPort);
        }

        private void btSetTime_Click(object sender, EventArgs e)
        {
            // calTime sends the PC's current time.
            lbResult.Text = logOperation.calTime(logPort, tbTime.Text) ? "Time set" : "Set time failed!";
        }

        private void btSetBaud_Click(object sender, EventArgs e)
        {
            // The first number is the item chosen from cbBaudPort ("1" or "2") and the second is
            // the rate; both lists hold only numbers, so the conversions succeed.
            lbResult.Text = logOperation.setBaud(logPort, Convert.ToInt32(cbBaudPort.Text), Convert.ToInt32(cbBaud.Text)) ? "Baud rate set" : "Set baud failed!";
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            string path;
            // The log is written only when saveFilePathName returns false, with the selected
            // file's name passed in; WriteAllText replaces any file already at that path.
            if (otherFunctions.saveFilePathName(lbFiles.Text.Split(',')[0], "Files (*.txt)|*.txt", "Save Device Log", out path) == false)
            {
                try
                {
                    File.WriteAllText(path, tbLog.Text);
                    lbResult.Text = "Saved";
                }
                catch
                {
                    lbResult.Text = "Save failed!";
                }
            }
        }

        private void InitializeComponent()
        {
            this.lbPort = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.btOpen = new System.Windows.Forms.Button();
            this.gbLog = new System.Windows.Forms.GroupBox();
            this.lbFiles = new System.Windows.Forms.ListBox();
            this.tbLog = new System.Windows.Forms.TextBox();
            this.btList = new System.Windows.Forms.Button();
            this.btRead = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.btClear = new System.Windows.Forms.Button();
            this.btSave = new System.Windows.Forms.Button();
            this.tbTime = new System.Windows.Forms.TextBox();
            this.btGetTime = new System.Windows.Forms.Button();
            this.btSetTime = new System.Windows.Forms.Button();
            this.cbBaudPort = new System.Windows.Forms.ComboBox();
            this.cbBaud = new System.Windows.Forms.ComboBox();
            this.btSetBaud = new System.Windows.Forms.Button();
            this.lbResult = new System.Windows.Forms.Label();
            this.gbLog.SuspendLayout();
            this.SuspendLayout();
            // lbPort
            this.lbPort.Location = new System.Drawing.Point(12, 14);
            this.lbPort.Size = new System.Drawing.Size(50, 24);
            this.lbPort.Text = "Port:";
            // cbPort
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPort.Location = new System.Drawing.Point(65, 11);
            this.cbPort.Size = new System.Drawing.Size(150, 27);
            // btOpen
            this.btOpen.Location = new System.Drawing.Point(225, 9);
            this.btOpen.Size = new System.Drawing.Size(90, 30);
            this.btOpen.Text = "Open";
            this.btOpen.Click += new System.EventHandler(this.btOpen_Click);
            // gbLog
            this.gbLog.Controls.Add(this.lbFiles);
            this.gbLog.Controls.Add(this.tbLog);
            this.gbLog.Controls.Add(this.btList);
            this.gbLog.Controls.Add(this.btRead);
            this.gbLog.Controls.Add(this.btDelete);
            this.gbLog.Controls.Add(this.btClear);
            this.gbLog.Controls.Add(this.btSave);
            this.gbLog.Controls.Add(this.tbTime);
            this.gbLog.Controls.Add(this.btGetTime);
            this.gbLog.Controls.Add(this.btSetTime);
            this.gbLog.Controls.Add(this.cbBaudPort);
            this.gbLog.Controls.Add(this.cbBaud);
            this.gbLog.Controls.Add(this.btSetBaud);
            this.gbLog.Controls.Add(this.lbResult);
            this.gbLog.Enabled = false;
            this.gbLog.Location = new System.Drawing.Point(12, 48);
            this.gbLog.Size = new System.Drawing.Size(676, 400);
            this.gbLog.Text = "Device Log";
            // lbFiles
            this.lbFiles.Location = new System.Drawing.Point(10, 25);
            this.lbFiles.Size = new System.Drawing.Size(200, 260);
            // tbLog
            this.tbLog.Location = new System.Drawing.Point(220, 25);
            this.tbLog.Multiline = true;
            this.tbLog.ReadOnly = true;
            this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbLog.Size = new System.Drawing.Size(446, 295);
            this.tbLog.WordWrap = false;
            // btList
            this.btList.Location = new System.Drawing.Point(10, 290);
            this.btList.Size = new System.Drawing.Size(97, 30);
            this.btList.Text = "List";
            this.btList.Click += new System.EventHandler(this.btList_Click);
            // btRead
            this.btRead.Location = new System.Drawing.Point(113, 290);
            this.btRead.Size = new System.Drawing.Size(97, 30);
            this.btRead.Text = "Read";
            this.btRead.Click += new System.EventHandler(this.btRead_Click);
            // btDelete
            this.btDelete.Location = new System.Drawing.Point(10, 326);
            this.btDelete.Size = new System.Drawing.Size(97, 30);
            this.btDelete.Text = "Delete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // btClear
            this.btClear.Location = new System.Drawing.Point(113, 326);
            this.btClear.Size = new System.Drawing.Size(97, 30);
            this.btClear.Text = "Clear All";
            this.btClear.Click += new System.EventHandler(this.btClear_Click);
            // btSave
            this.btSave.Location = new System.Drawing.Point(10, 362);
            this.btSave.Size = new System.Drawing.Size(97, 30);
            this.btSave.Text = "Save";
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // tbTime
            this.tbTime.Location = new System.Drawing.Point(220, 328);
            this.tbTime.Size = new System.Drawing.Size(160, 27);
            // btGetTime
            this.btGetTime.Location = new System.Drawing.Point(390, 326);
            this.btGetTime.Size = new System.Drawing.Size(97, 30);
            this.btGetTime.Text = "Get Time";
            this.btGetTime.Click += new System.EventHandler(this.btGetTime_Click);
            // btSetTime
            this.btSetTime.Location = new System.Drawing.Point(493, 326);
            this.btSetTime.Size = new System.Drawing.Size(97, 30);
            this.btSetTime.Text = "Set Time";
            this.btSetTime.Click += new System.EventHandler(this.btSetTime_Click);
            // cbBaudPort
            this.cbBaudPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudPort.Items.AddRange(new object[] { "1", "2" });
            this.cbBaudPort.Location = new System.Drawing.Point(220, 364);
            this.cbBaudPort.Size = new System.Drawing.Size(50, 27);
            // cbBaud
            this.cbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaud.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            this.cbBaud.Location = new System.Drawing.Point(280, 364);
            this.cbBaud.Size = new System.Drawing.Size(100, 27);
            // btSetBaud
            this.btSetBaud.Location = new System.Drawing.Point(390, 362);
            this.btSetBaud.Size = new System.Drawing.Size(97, 30);
            this.btSetBaud.Text = "Set Baud";
            this.btSetBaud.Click += new System.EventHandler(this.btSetBaud_Click);
            // lbResult
            this.lbResult.Location = new System.Drawing.Point(493, 366);
            this.lbResult.Size = new System.Drawing.Size(173, 24);
            // readLogEMC
            this.ClientSize = new System.Drawing.Size(700, 460);
            this.Controls.Add(this.lbPort);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.btOpen);
            this.Controls.Add(this.gbLog);
            this.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Blue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.readLogEMC_FormClosing);
            this.gbLog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
