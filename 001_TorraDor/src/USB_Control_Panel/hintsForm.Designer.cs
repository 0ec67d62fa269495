namespace USB_Control_Panel
{
    partial class hintsForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(hintsForm));
            this.btOK = new System.Windows.Forms.Button();
            this.tbHints = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(214, 87);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(63, 28);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // tbHints
            // 
            this.tbHints.BackColor = System.Drawing.SystemColors.Menu;
            this.tbHints.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbHints.Location = new System.Drawing.Point(5, 5);
            this.tbHints.Margin = new System.Windows.Forms.Padding(1);
            this.tbHints.Multiline = true;
            this.tbHints.Name = "tbHints";
            this.tbHints.Size = new System.Drawing.Size(272, 78);
            this.tbHints.TabIndex = 2;
            // 
            // hintsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 118);
            this.Controls.Add(this.tbHints);
            this.Controls.Add(this.btOK);
            this.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Blue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "hintsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "USB Control Panel";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.TextBox tbHints;
    }
}
