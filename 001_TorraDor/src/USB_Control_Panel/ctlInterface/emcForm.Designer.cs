namespace USB_Control_Panel.ctlInterface
{
    partial class emcForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(emcForm));
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.btGoback = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.tbVer = new System.Windows.Forms.Label();
            this.gbIndication = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.gbStrDisplay = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbRecStrSW = new System.Windows.Forms.TextBox();
            this.tbSendStrSW = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.tbCtlPort = new System.Windows.Forms.TextBox();
            this.tbCtlModel = new System.Windows.Forms.TextBox();
            this.tbSN = new System.Windows.Forms.TextBox();
            this.tbDeviceName = new System.Windows.Forms.TextBox();
            this.tbPN = new System.Windows.Forms.TextBox();
            this.btQuery = new System.Windows.Forms.Button();
            this.gbCheckOrder = new System.Windows.Forms.GroupBox();
            this.lbCheckOrder = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbRecStr = new System.Windows.Forms.TextBox();
            this.tbSendStr = new System.Windows.Forms.TextBox();
            this.gbDisplay = new System.Windows.Forms.GroupBox();
            this.lbALCvalue = new System.Windows.Forms.Label();
            this.lbALCstatus = new System.Windows.Forms.Label();
            this.bt_agc = new System.Windows.Forms.Button();
            this.lb_showGain = new System.Windows.Forms.Label();
            this.lb_CuGain = new System.Windows.Forms.Label();
            this.lb_vswr_unit = new System.Windows.Forms.Label();
            this.lb_inpower_unit = new System.Windows.Forms.Label();
            this.tb_vswr = new System.Windows.Forms.TextBox();
            this.tb_inpower = new System.Windows.Forms.TextBox();
            this.lb_vswr = new System.Windows.Forms.Label();
            this.lb_inpower = new System.Windows.Forms.Label();
            this.lb_AgcStatus = new System.Windows.Forms.Label();
            this.lb_temp = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbFreq = new System.Windows.Forms.TextBox();
            this.btSaveError = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.btClearError = new System.Windows.Forms.Button();
            this.btReadLog = new System.Windows.Forms.Button();
            this.label23 = new System.Windows.Forms.Label();
            this.btSetAtt = new System.Windows.Forms.Button();
            this.tb_Temp = new System.Windows.Forms.TextBox();
            this.btSetALC = new System.Windows.Forms.Button();
            this.btSetFreq = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.labelxx = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.ilgeneral = new System.Windows.Forms.Button();
            this.ilOutVSWR = new System.Windows.Forms.Button();
            this.ilIdIm = new System.Windows.Forms.Button();
            this.ilId = new System.Windows.Forms.Button();
            this.ilInPower = new System.Windows.Forms.Button();
            this.ilTemp = new System.Windows.Forms.Button();
            this.btRFout = new System.Windows.Forms.Button();
            this.tbAlarmInfo = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btStartMonitor = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.lb_alc = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbOutVSWR = new System.Windows.Forms.TextBox();
            this.tbInPower = new System.Windows.Forms.TextBox();
            this.tbOutPower = new System.Windows.Forms.TextBox();
            this.tbAtt = new System.Windows.Forms.TextBox();
            this.btReset = new System.Windows.Forms.Button();
            this.lb_AgcValue = new System.Windows.Forms.Label();
            this.pbHelp = new System.Windows.Forms.PictureBox();
            this.label19 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.gbIndication.SuspendLayout();
            this.gbStrDisplay.SuspendLayout();
            this.gbCheckOrder.SuspendLayout();
            this.gbDisplay.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pbLogo, "pbLogo");
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.TabStop = false;
            // 
            // btGoback
            // 
            resources.ApplyResources(this.btGoback, "btGoback");
            this.btGoback.ForeColor = System.Drawing.Color.Blue;
            this.btGoback.Name = "btGoback";
            this.btGoback.UseVisualStyleBackColor = true;
            this.btGoback.Click += new System.EventHandler(this.btBack_Click);
            // 
            // label5
            // 
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbVer
            // 
            resources.ApplyResources(this.tbVer, "tbVer");
            this.tbVer.Name = "tbVer";
            // 
            // gbIndication
            // 
            this.gbIndication.BackColor = System.Drawing.Color.LightGray;
            this.gbIndication.Controls.Add(this.label15);
            this.gbIndication.Controls.Add(this.gbStrDisplay);
            this.gbIndication.Controls.Add(this.label13);
            this.gbIndication.Controls.Add(this.label11);
            this.gbIndication.Controls.Add(this.label14);
            this.gbIndication.Controls.Add(this.label12);
            this.gbIndication.Controls.Add(this.tbCtlPort);
            this.gbIndication.Controls.Add(this.tbCtlModel);
            this.gbIndication.Controls.Add(this.tbSN);
            this.gbIndication.Controls.Add(this.tbDeviceName);
            this.gbIndication.Controls.Add(this.tbPN);
            resources.ApplyResources(this.gbIndication, "gbIndication");
            this.gbIndication.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.gbIndication.Name = "gbIndication";
            this.gbIndication.TabStop = false;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // gbStrDisplay
            // 
            this.gbStrDisplay.BackColor = System.Drawing.Color.LightGray;
            this.gbStrDisplay.Controls.Add(this.label16);
            this.gbStrDisplay.Controls.Add(this.label7);
            this.gbStrDisplay.Controls.Add(this.tbRecStrSW);
            this.gbStrDisplay.Controls.Add(this.tbSendStrSW);
            this.gbStrDisplay.ForeColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.gbStrDisplay, "gbStrDisplay");
            this.gbStrDisplay.Name = "gbStrDisplay";
            this.gbStrDisplay.TabStop = false;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbRecStrSW
            // 
            this.tbRecStrSW.BackColor = System.Drawing.SystemColors.Window;
            this.tbRecStrSW.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbRecStrSW, "tbRecStrSW");
            this.tbRecStrSW.ForeColor = System.Drawing.Color.Blue;
            this.tbRecStrSW.Name = "tbRecStrSW";
            this.tbRecStrSW.ReadOnly = true;
            // 
            // tbSendStrSW
            // 
            this.tbSendStrSW.BackColor = System.Drawing.SystemColors.Window;
            this.tbSendStrSW.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbSendStrSW, "tbSendStrSW");
            this.tbSendStrSW.ForeColor = System.Drawing.Color.Blue;
            this.tbSendStrSW.Name = "tbSendStrSW";
            this.tbSendStrSW.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbCtlPort
            // 
            this.tbCtlPort.BackColor = System.Drawing.SystemColors.Window;
            this.tbCtlPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tbCtlPort, "tbCtlPort");
            this.tbCtlPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tbCtlPort.Name = "tbCtlPort";
            this.tbCtlPort.ReadOnly = true;
            // 
            // tbCtlModel
            // 
            this.tbCtlModel.BackColor = System.Drawing.SystemColors.Window;
            this.tbCtlModel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tbCtlModel, "tbCtlModel");
            this.tbCtlModel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tbCtlModel.Name = "tbCtlModel";
            this.tbCtlModel.ReadOnly = true;
            // 
            // tbSN
            // 
            this.tbSN.BackColor = System.Drawing.SystemColors.Window;
            this.tbSN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tbSN, "tbSN");
            this.tbSN.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tbSN.Name = "tbSN";
            this.tbSN.ReadOnly = true;
            // 
            // tbDeviceName
            // 
            this.tbDeviceName.BackColor = System.Drawing.SystemColors.Window;
            this.tbDeviceName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tbDeviceName, "tbDeviceName");
            this.tbDeviceName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tbDeviceName.Name = "tbDeviceName";
            this.tbDeviceName.ReadOnly = true;
            // 
            // tbPN
            // 
            this.tbPN.BackColor = System.Drawing.SystemColors.Window;
            this.tbPN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tbPN, "tbPN");
            this.tbPN.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tbPN.Name = "tbPN";
            this.tbPN.ReadOnly = true;
            // 
            // btQuery
            // 
            resources.ApplyResources(this.btQuery, "btQuery");
            this.btQuery.ForeColor = System.Drawing.Color.Blue;
            this.btQuery.Image = global::USB_Control_Panel.Properties.Resources.Query;
            this.btQuery.Name = "btQuery";
            this.btQuery.UseVisualStyleBackColor = true;
            this.btQuery.Click += new System.EventHandler(this.btQuery_Click);
            // 
            // gbCheckOrder
            // 
            this.gbCheckOrder.BackColor = System.Drawing.Color.LightGray;
            this.gbCheckOrder.Controls.Add(this.lbCheckOrder);
            this.gbCheckOrder.Controls.Add(this.label1);
            this.gbCheckOrder.Controls.Add(this.label2);
            this.gbCheckOrder.Controls.Add(this.tbRecStr);
            this.gbCheckOrder.Controls.Add(this.tbSendStr);
            resources.ApplyResources(this.gbCheckOrder, "gbCheckOrder");
            this.gbCheckOrder.ForeColor = System.Drawing.Color.Blue;
            this.gbCheckOrder.Name = "gbCheckOrder";
            this.gbCheckOrder.TabStop = false;
            // 
            // lbCheckOrder
            // 
            resources.ApplyResources(this.lbCheckOrder, "lbCheckOrder");
            this.lbCheckOrder.Name = "lbCheckOrder";
            this.lbCheckOrder.Click += new System.EventHandler(this.lbCheckOrder_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbRecStr
            // 
            this.tbRecStr.BackColor = System.Drawing.SystemColors.Menu;
            this.tbRecStr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbRecStr, "tbRecStr");
            this.tbRecStr.ForeColor = System.Drawing.Color.Magenta;
            this.tbRecStr.Name = "tbRecStr";
            this.tbRecStr.ReadOnly = true;
            // 
            // tbSendStr
            // 
            this.tbSendStr.BackColor = System.Drawing.SystemColors.Menu;
            this.tbSendStr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbSendStr, "tbSendStr");
            this.tbSendStr.ForeColor = System.Drawing.Color.Magenta;
            this.tbSendStr.Name = "tbSendStr";
            this.tbSendStr.ReadOnly = true;
            // 
            // gbDisplay
            // 
            this.gbDisplay.BackColor = System.Drawing.Color.LightGray;
            this.gbDisplay.Controls.Add(this.lbALCvalue);
            this.gbDisplay.Controls.Add(this.lbALCstatus);
            this.gbDisplay.Controls.Add(this.bt_agc);
            this.gbDisplay.Controls.Add(this.lb_showGain);
            this.gbDisplay.Controls.Add(this.lb_CuGain);
            this.gbDisplay.Controls.Add(this.lb_vswr_unit);
            this.gbDisplay.Controls.Add(this.lb_inpower_unit);
            this.gbDisplay.Controls.Add(this.tb_vswr);
            this.gbDisplay.Controls.Add(this.tb_inpower);
            this.gbDisplay.Controls.Add(this.lb_vswr);
            this.gbDisplay.Controls.Add(this.lb_inpower);
            this.gbDisplay.Controls.Add(this.lb_AgcStatus);
            this.gbDisplay.Controls.Add(this.lb_temp);
            this.gbDisplay.Controls.Add(this.label25);
            this.gbDisplay.Controls.Add(this.label4);
            this.gbDisplay.Controls.Add(this.tbFreq);
            this.gbDisplay.Controls.Add(this.btSaveError);
            this.gbDisplay.Controls.Add(this.label3);
            this.gbDisplay.Controls.Add(this.label27);
            this.gbDisplay.Controls.Add(this.btClearError);
            this.gbDisplay.Controls.Add(this.btReadLog);
            this.gbDisplay.Controls.Add(this.label23);
            this.gbDisplay.Controls.Add(this.btSetAtt);
            this.gbDisplay.Controls.Add(this.tb_Temp);
            this.gbDisplay.Controls.Add(this.btSetALC);
            this.gbDisplay.Controls.Add(this.btSetFreq);
            this.gbDisplay.Controls.Add(this.groupBox3);
            this.gbDisplay.Controls.Add(this.btRFout);
            this.gbDisplay.Controls.Add(this.tbAlarmInfo);
            this.gbDisplay.Controls.Add(this.groupBox2);
            this.gbDisplay.Controls.Add(this.label18);
            this.gbDisplay.Controls.Add(this.label28);
            this.gbDisplay.Controls.Add(this.lb_alc);
            this.gbDisplay.Controls.Add(this.label8);
            this.gbDisplay.Controls.Add(this.label17);
            this.gbDisplay.Controls.Add(this.label6);
            this.gbDisplay.Controls.Add(this.tbOutVSWR);
            this.gbDisplay.Controls.Add(this.tbInPower);
            this.gbDisplay.Controls.Add(this.tbOutPower);
            this.gbDisplay.Controls.Add(this.tbAtt);
            this.gbDisplay.Controls.Add(this.btReset);
            this.gbDisplay.Controls.Add(this.lb_AgcValue);
            this.gbDisplay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.gbDisplay, "gbDisplay");
            this.gbDisplay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.gbDisplay.Name = "gbDisplay";
            this.gbDisplay.TabStop = false;
            // 
            // lbALCvalue
            // 
            resources.ApplyResources(this.lbALCvalue, "lbALCvalue");
            this.lbALCvalue.BackColor = System.Drawing.Color.RoyalBlue;
            this.lbALCvalue.ForeColor = System.Drawing.Color.LightGray;
            this.lbALCvalue.Name = "lbALCvalue";
            // 
            // lbALCstatus
            // 
            resources.ApplyResources(this.lbALCstatus, "lbALCstatus");
            this.lbALCstatus.BackColor = System.Drawing.Color.RoyalBlue;
            this.lbALCstatus.ForeColor = System.Drawing.Color.LightGray;
            this.lbALCstatus.Name = "lbALCstatus";
            // 
            // bt_agc
            // 
            resources.ApplyResources(this.bt_agc, "bt_agc");
            this.bt_agc.Image = global::USB_Control_Panel.Properties.Resources.SetT;
            this.bt_agc.Name = "bt_agc";
            this.bt_agc.UseVisualStyleBackColor = true;
            this.bt_agc.Click += new System.EventHandler(this.bt_agc_Click);
            // 
            // lb_showGain
            // 
            resources.ApplyResources(this.lb_showGain, "lb_showGain");
            this.lb_showGain.BackColor = System.Drawing.Color.RoyalBlue;
            this.lb_showGain.ForeColor = System.Drawing.Color.LightGray;
            this.lb_showGain.Name = "lb_showGain";
            // 
            // lb_CuGain
            // 
            resources.ApplyResources(this.lb_CuGain, "lb_CuGain");
            this.lb_CuGain.BackColor = System.Drawing.Color.Silver;
            this.lb_CuGain.ForeColor = System.Drawing.Color.Blue;
            this.lb_CuGain.Name = "lb_CuGain";
            // 
            // lb_vswr_unit
            // 
            resources.ApplyResources(this.lb_vswr_unit, "lb_vswr_unit");
            this.lb_vswr_unit.BackColor = System.Drawing.Color.White;
            this.lb_vswr_unit.Name = "lb_vswr_unit";
            // 
            // lb_inpower_unit
            // 
            resources.ApplyResources(this.lb_inpower_unit, "lb_inpower_unit");
            this.lb_inpower_unit.BackColor = System.Drawing.Color.White;
            this.lb_inpower_unit.ForeColor = System.Drawing.Color.Blue;
            this.lb_inpower_unit.Name = "lb_inpower_unit";
            // 
            // tb_vswr
            // 
            this.tb_vswr.BackColor = System.Drawing.Color.White;
            this.tb_vswr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tb_vswr, "tb_vswr");
            this.tb_vswr.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tb_vswr.Name = "tb_vswr";
            this.tb_vswr.ReadOnly = true;
            // 
            // tb_inpower
            // 
            this.tb_inpower.BackColor = System.Drawing.Color.White;
            this.tb_inpower.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tb_inpower, "tb_inpower");
            this.tb_inpower.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tb_inpower.Name = "tb_inpower";
            this.tb_inpower.ReadOnly = true;
            // 
            // lb_vswr
            // 
            this.lb_vswr.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.lb_vswr, "lb_vswr");
            this.lb_vswr.Name = "lb_vswr";
            // 
            // lb_inpower
            // 
            this.lb_inpower.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.lb_inpower, "lb_inpower");
            this.lb_inpower.Name = "lb_inpower";
            // 
            // lb_AgcStatus
            // 
            resources.ApplyResources(this.lb_AgcStatus, "lb_AgcStatus");
            this.lb_AgcStatus.BackColor = System.Drawing.Color.RoyalBlue;
            this.lb_AgcStatus.ForeColor = System.Drawing.Color.LightGray;
            this.lb_AgcStatus.Name = "lb_AgcStatus";
            // 
            // lb_temp
            // 
            this.lb_temp.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.lb_temp, "lb_temp");
            this.lb_temp.Name = "lb_temp";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.BackColor = System.Drawing.Color.White;
            this.label25.Name = "label25";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.ForeColor = System.Drawing.Color.Blue;
            this.label4.Name = "label4";
            // 
            // tbFreq
            // 
            this.tbFreq.BackColor = System.Drawing.Color.White;
            this.tbFreq.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbFreq, "tbFreq");
            this.tbFreq.ForeColor = System.Drawing.Color.Blue;
            this.tbFreq.Name = "tbFreq";
            this.tbFreq.ReadOnly = true;
            // 
            // btSaveError
            // 
            this.btSaveError.Image = global::USB_Control_Panel.Properties.Resources.Save;
            resources.ApplyResources(this.btSaveError, "btSaveError");
            this.btSaveError.Name = "btSaveError";
            this.btSaveError.UseVisualStyleBackColor = true;
            this.btSaveError.Click += new System.EventHandler(this.btSaveError_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Name = "label3";
            // 
            // label27
            // 
            this.label27.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // btClearError
            // 
            this.btClearError.Image = global::USB_Control_Panel.Properties.Resources.Clear;
            resources.ApplyResources(this.btClearError, "btClearError");
            this.btClearError.Name = "btClearError";
            this.btClearError.UseVisualStyleBackColor = true;
            this.btClearError.Click += new System.EventHandler(this.btClearError_Click);
            // 
            // btReadLog
            // 
            resources.ApplyResources(this.btReadLog, "btReadLog");
            this.btReadLog.Image = global::USB_Control_Panel.Properties.Resources.ReadLog;
            this.btReadLog.Name = "btReadLog";
            this.btReadLog.UseVisualStyleBackColor = true;
            this.btReadLog.Click += new System.EventHandler(this.btReadLog_Click);
            // 
            // label23
            // 
            this.label23.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // btSetAtt
            // 
            resources.ApplyResources(this.btSetAtt, "btSetAtt");
            this.btSetAtt.Image = global::USB_Control_Panel.Properties.Resources.SetT;
            this.btSetAtt.Name = "btSetAtt";
            this.btSetAtt.UseVisualStyleBackColor = true;
            this.btSetAtt.Click += new System.EventHandler(this.btSetAtt_Click);
            // 
            // tb_Temp
            // 
            this.tb_Temp.BackColor = System.Drawing.Color.White;
            this.tb_Temp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tb_Temp, "tb_Temp");
            this.tb_Temp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tb_Temp.Name = "tb_Temp";
            this.tb_Temp.ReadOnly = true;
            // 
            // btSetALC
            // 
            resources.ApplyResources(this.btSetALC, "btSetALC");
            this.btSetALC.Image = global::USB_Control_Panel.Properties.Resources.SetT;
            this.btSetALC.Name = "btSetALC";
            this.btSetALC.UseVisualStyleBackColor = true;
            this.btSetALC.Click += new System.EventHandler(this.btALCset_Click);
            // 
            // btSetFreq
            // 
            resources.ApplyResources(this.btSetFreq, "btSetFreq");
            this.btSetFreq.Image = global::USB_Control_Panel.Properties.Resources.SetT;
            this.btSetFreq.Name = "btSetFreq";
            this.btSetFreq.UseVisualStyleBackColor = true;
            this.btSetFreq.Click += new System.EventHandler(this.btSetFreq_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.label30);
            this.groupBox3.Controls.Add(this.label31);
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.labelxx);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.ilgeneral);
            this.groupBox3.Controls.Add(this.ilOutVSWR);
            this.groupBox3.Controls.Add(this.ilIdIm);
            this.groupBox3.Controls.Add(this.ilId);
            this.groupBox3.Controls.Add(this.ilInPower);
            this.groupBox3.Controls.Add(this.ilTemp);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.ForeColor = System.Drawing.Color.Blue;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // labelxx
            // 
            resources.ApplyResources(this.labelxx, "labelxx");
            this.labelxx.Name = "labelxx";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // ilgeneral
            // 
            this.ilgeneral.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ilgeneral, "ilgeneral");
            this.ilgeneral.ForeColor = System.Drawing.Color.LightGray;
            this.ilgeneral.Image = global::USB_Control_Panel.Properties.Resources.blueLight;
            this.ilgeneral.Name = "ilgeneral";
            this.ilgeneral.UseVisualStyleBackColor = false;
            // 
            // ilOutVSWR
            // 
            this.ilOutVSWR.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ilOutVSWR, "ilOutVSWR");
            this.ilOutVSWR.ForeColor = System.Drawing.Color.LightGray;
            this.ilOutVSWR.Image = global::USB_Control_Panel.Properties.Resources.blueLight;
            this.ilOutVSWR.Name = "ilOutVSWR";
            this.ilOutVSWR.UseVisualStyleBackColor = false;
            // 
            // ilIdIm
            // 
            this.ilIdIm.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ilIdIm, "ilIdIm");
            this.ilIdIm.ForeColor = System.Drawing.Color.LightGray;
            this.ilIdIm.Image = global::USB_Control_Panel.Properties.Resources.redLight;
            this.ilIdIm.Name = "ilIdIm";
            this.ilIdIm.UseVisualStyleBackColor = false;
            // 
            // ilId
            // 
            this.ilId.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ilId, "ilId");
            this.ilId.ForeColor = System.Drawing.Color.LightGray;
            this.ilId.Image = global::USB_Control_Panel.Properties.Resources.redLight;
            this.ilId.Name = "ilId";
            this.ilId.UseVisualStyleBackColor = false;
            // 
            // ilInPower
            // 
            this.ilInPower.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ilInPower, "ilInPower");
            this.ilInPower.ForeColor = System.Drawing.Color.LightGray;
            this.ilInPower.Image = global::USB_Control_Panel.Properties.Resources.blueLight;
            this.ilInPower.Name = "ilInPower";
            this.ilInPower.UseVisualStyleBackColor = false;
            // 
            // ilTemp
            // 
            this.ilTemp.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ilTemp, "ilTemp");
            this.ilTemp.ForeColor = System.Drawing.Color.LightGray;
            this.ilTemp.Image = global::USB_Control_Panel.Properties.Resources.redLight;
            this.ilTemp.Name = "ilTemp";
            this.ilTemp.UseVisualStyleBackColor = false;
            // 
            // btRFout
            // 
            this.btRFout.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btRFout, "btRFout");
            this.btRFout.ForeColor = System.Drawing.Color.LightGray;
            this.btRFout.Image = global::USB_Control_Panel.Properties.Resources.OFF;
            this.btRFout.Name = "btRFout";
            this.btRFout.UseVisualStyleBackColor = false;
            this.btRFout.Click += new System.EventHandler(this.btRFout_Click);
            // 
            // tbAlarmInfo
            // 
            this.tbAlarmInfo.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.tbAlarmInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbAlarmInfo, "tbAlarmInfo");
            this.tbAlarmInfo.ForeColor = System.Drawing.Color.Black;
            this.tbAlarmInfo.Name = "tbAlarmInfo";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.LightGray;
            this.groupBox2.Controls.Add(this.btStartMonitor);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // btStartMonitor
            // 
            this.btStartMonitor.Image = global::USB_Control_Panel.Properties.Resources.PictureStart;
            resources.ApplyResources(this.btStartMonitor, "btStartMonitor");
            this.btStartMonitor.Name = "btStartMonitor";
            this.btStartMonitor.UseVisualStyleBackColor = true;
            this.btStartMonitor.Click += new System.EventHandler(this.btStartMonitor_Click);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.BackColor = System.Drawing.Color.White;
            this.label18.Name = "label18";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.BackColor = System.Drawing.Color.White;
            this.label28.Name = "label28";
            // 
            // lb_alc
            // 
            resources.ApplyResources(this.lb_alc, "lb_alc");
            this.lb_alc.BackColor = System.Drawing.Color.Silver;
            this.lb_alc.Name = "lb_alc";
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label17
            // 
            this.label17.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbOutVSWR
            // 
            this.tbOutVSWR.BackColor = System.Drawing.Color.White;
            this.tbOutVSWR.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbOutVSWR, "tbOutVSWR");
            this.tbOutVSWR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tbOutVSWR.Name = "tbOutVSWR";
            this.tbOutVSWR.ReadOnly = true;
            // 
            // tbInPower
            // 
            this.tbInPower.BackColor = System.Drawing.Color.White;
            this.tbInPower.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbInPower, "tbInPower");
            this.tbInPower.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tbInPower.Name = "tbInPower";
            this.tbInPower.ReadOnly = true;
            // 
            // tbOutPower
            // 
            this.tbOutPower.BackColor = System.Drawing.Color.White;
            this.tbOutPower.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbOutPower, "tbOutPower");
            this.tbOutPower.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tbOutPower.Name = "tbOutPower";
            this.tbOutPower.ReadOnly = true;
            // 
            // tbAtt
            // 
            this.tbAtt.BackColor = System.Drawing.Color.White;
            this.tbAtt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbAtt, "tbAtt");
            this.tbAtt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(5)))), ((int)(((byte)(241)))));
            this.tbAtt.Name = "tbAtt";
            this.tbAtt.ReadOnly = true;
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btReset.Image = global::USB_Control_Panel.Properties.Resources.Reset1;
            this.btReset.Name = "btReset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // lb_AgcValue
            // 
            resources.ApplyResources(this.lb_AgcValue, "lb_AgcValue");
            this.lb_AgcValue.BackColor = System.Drawing.Color.RoyalBlue;
            this.lb_AgcValue.ForeColor = System.Drawing.Color.LightGray;
            this.lb_AgcValue.Name = "lb_AgcValue";
            // 
            // pbHelp
            // 
            this.pbHelp.Image = global::USB_Control_Panel.Properties.Resources.help1;
            resources.ApplyResources(this.pbHelp, "pbHelp");
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.TabStop = false;
            this.pbHelp.Click += new System.EventHandler(this.pbHelp_Click);
            // 
            // label19
            // 
            this.label19.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // emcForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label19);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.gbCheckOrder);
            this.Controls.Add(this.gbDisplay);
            this.Controls.Add(this.gbIndication);
            this.Controls.Add(this.tbVer);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btGoback);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.btQuery);
            this.ForeColor = System.Drawing.Color.Blue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "emcForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.emcForm_FormClosing);
            this.Load += new System.EventHandler(this.emcForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.gbIndication.ResumeLayout(false);
            this.gbIndication.PerformLayout();
            this.gbStrDisplay.ResumeLayout(false);
            this.gbStrDisplay.PerformLayout();
            this.gbCheckOrder.ResumeLayout(false);
            this.gbCheckOrder.PerformLayout();
            this.gbDisplay.ResumeLayout(false);
            this.gbDisplay.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Button btGoback;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label tbVer;
        private System.Windows.Forms.GroupBox gbIndication;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox gbStrDisplay;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbRecStrSW;
        private System.Windows.Forms.TextBox tbSendStrSW;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbCtlPort;
        private System.Windows.Forms.TextBox tbCtlModel;
        private System.Windows.Forms.TextBox tbSN;
        private System.Windows.Forms.TextBox tbDeviceName;
        private System.Windows.Forms.TextBox tbPN;
        private System.Windows.Forms.GroupBox gbCheckOrder;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbRecStr;
        private System.Windows.Forms.TextBox tbSendStr;
        private System.Windows.Forms.Button btQuery;
        private System.Windows.Forms.GroupBox gbDisplay;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbOutPower;
        private System.Windows.Forms.TextBox tbFreq;
        private System.Windows.Forms.TextBox tbAtt;
        private System.Windows.Forms.TextBox tb_Temp;
        private System.Windows.Forms.Button btSetALC;
        private System.Windows.Forms.Button btRFout;
        private System.Windows.Forms.Button btSetFreq;
        private System.Windows.Forms.Button btSetAtt;
        private System.Windows.Forms.TextBox tbOutVSWR;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button btReadLog;
        private System.Windows.Forms.Label lbALCstatus;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label labelxx;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox tbAlarmInfo;
        private System.Windows.Forms.TextBox tbInPower;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Button btClearError;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label lb_temp;
        private System.Windows.Forms.Button ilTemp;
        private System.Windows.Forms.Button ilInPower;
        private System.Windows.Forms.Button ilOutVSWR;
        private System.Windows.Forms.Button ilId;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button ilIdIm;
        private System.Windows.Forms.Button btSaveError;
        private System.Windows.Forms.Button btReset;
        private System.Windows.Forms.Button btStartMonitor;
        private System.Windows.Forms.PictureBox pbHelp;
        private System.Windows.Forms.Label lbALCvalue;
        private System.Windows.Forms.Label lb_alc;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lbCheckOrder;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label lb_showGain;
        private System.Windows.Forms.Label lb_CuGain;
        private System.Windows.Forms.Label lb_vswr_unit;
        private System.Windows.Forms.Label lb_inpower_unit;
        private System.Windows.Forms.TextBox tb_vswr;
        private System.Windows.Forms.TextBox tb_inpower;
        private System.Windows.Forms.Label lb_vswr;
        private System.Windows.Forms.Label lb_inpower;
        private System.Windows.Forms.Button bt_agc;
        private System.Windows.Forms.Label lb_AgcStatus;
        private System.Windows.Forms.Label lb_AgcValue;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Button ilgeneral;
    }
}
