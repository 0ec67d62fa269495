/*
 * Shows a small fixed dialog asking "Exit ?" with Y and N buttons. Both buttons close it through
 * one handler, and the caller tells them apart by DialogResult, Yes or No. Escape acts as N
 * through CancelButton.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace USB_Control_Panel
{
    public class exitPrompt : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonY;
        private System.Windows.Forms.Button buttonN;
        private System.ComponentModel.IContainer components = null;

        public exitPrompt()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so these Global values replace the icon and title
            // the designer code set.
            this.Icon = Global.formIco;
            this.Text = Global.formName;
        }
        private void exitForm_Click(object sender, EventArgs e)
        {
            this.Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(exitPrompt));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonY = new System.Windows.Forms.Button();
            this.buttonN = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(57, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Exit ?";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // buttonY
            this.buttonY.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.buttonY.Location = new System.Drawing.Point(12, 54);
            this.buttonY.Name = "buttonY";
            this.buttonY.Size = new System.Drawing.Size(75, 30);
            this.buttonY.TabIndex = 1;
            this.buttonY.Text = "Y";
            this.buttonY.UseVisualStyleBackColor = true;
            this.buttonY.Click += new System.EventHandler(this.exitForm_Click);
            // buttonN
            this.buttonN.DialogResult = System.Windows.Forms.DialogResult.No;
            this.buttonN.Location = new System.Drawing.Point(93, 54);
            this.buttonN.Name = "buttonN";
            this.buttonN.Size = new System.Drawing.Size(75, 30);
            this.buttonN.TabIndex = 1;
            this.buttonN.Text = "N";
            this.buttonN.UseVisualStyleBackColor = true;
            this.buttonN.Click += new System.EventHandler(this.exitForm_Click);
            // exitPrompt
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonN;
            this.ClientSize = new System.Drawing.Size(181, 92);
            this.Controls.Add(this.buttonN);
            this.Controls.Add(this.buttonY);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Blue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "exitPrompt";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "USB Control Panel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
