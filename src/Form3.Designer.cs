namespace ImageTool
{
    partial class Form3
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label95 = new System.Windows.Forms.Label();
            this.label94 = new System.Windows.Forms.Label();
            this.label93 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.comboBox_RxStaRegLen = new System.Windows.Forms.ComboBox();
            this.textBox_RxStaRegVal = new System.Windows.Forms.TextBox();
            this.comboBox_RxStaRegCMD = new System.Windows.Forms.ComboBox();
            this.label96 = new System.Windows.Forms.Label();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.label97 = new System.Windows.Forms.Label();
            this.button_RxStatus = new System.Windows.Forms.Button();
            this.label98 = new System.Windows.Forms.Label();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.textBox_TxStaRegVal3 = new System.Windows.Forms.TextBox();
            this.label103 = new System.Windows.Forms.Label();
            this.textBox_TxStaRegVal2 = new System.Windows.Forms.TextBox();
            this.label102 = new System.Windows.Forms.Label();
            this.comboBox_TxStaRegLen = new System.Windows.Forms.ComboBox();
            this.textBox_TxStaRegVal1 = new System.Windows.Forms.TextBox();
            this.comboBox_TxStaRegCMD = new System.Windows.Forms.ComboBox();
            this.label99 = new System.Windows.Forms.Label();
            this.label100 = new System.Windows.Forms.Label();
            this.button_TxStatus = new System.Windows.Forms.Button();
            this.label101 = new System.Windows.Forms.Label();
            this.backgroundWorker_OpStatusReg = new System.ComponentModel.BackgroundWorker();
            this.groupBox10.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.SuspendLayout();
            // 
            // label95
            // 
            this.label95.AutoSize = true;
            this.label95.Font = new System.Drawing.Font("Verdana", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label95.ForeColor = System.Drawing.Color.Red;
            this.label95.Location = new System.Drawing.Point(71, 75);
            this.label95.Name = "label95";
            this.label95.Size = new System.Drawing.Size(216, 17);
            this.label95.TabIndex = 72;
            this.label95.Text = "irreversible damage to Flash !";
            // 
            // label94
            // 
            this.label94.AutoSize = true;
            this.label94.Font = new System.Drawing.Font("Verdana", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label94.ForeColor = System.Drawing.Color.Red;
            this.label94.Location = new System.Drawing.Point(71, 55);
            this.label94.Name = "label94";
            this.label94.Size = new System.Drawing.Size(421, 17);
            this.label94.TabIndex = 71;
            this.label94.Text = "corresponding to the Flash used ! Otherwise it may cause ";
            // 
            // label93
            // 
            this.label93.AutoSize = true;
            this.label93.Font = new System.Drawing.Font("Verdana", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label93.ForeColor = System.Drawing.Color.Red;
            this.label93.Location = new System.Drawing.Point(71, 35);
            this.label93.Name = "label93";
            this.label93.Size = new System.Drawing.Size(415, 17);
            this.label93.TabIndex = 70;
            this.label93.Text = "Any operations on this page should refer to DATASHEET ";
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Font = new System.Drawing.Font("Consolas", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label39.ForeColor = System.Drawing.Color.Red;
            this.label39.Location = new System.Drawing.Point(48, 11);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(150, 22);
            this.label39.TabIndex = 69;
            this.label39.Text = "BE CAUTIOUS!!!";
            // 
            // comboBox_RxStaRegLen
            // 
            this.comboBox_RxStaRegLen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RxStaRegLen.FormattingEnabled = true;
            this.comboBox_RxStaRegLen.Items.AddRange(new object[] {
            "1 Byte"});
            this.comboBox_RxStaRegLen.Location = new System.Drawing.Point(169, 58);
            this.comboBox_RxStaRegLen.Name = "comboBox_RxStaRegLen";
            this.comboBox_RxStaRegLen.Size = new System.Drawing.Size(80, 20);
            this.comboBox_RxStaRegLen.TabIndex = 60;
            // 
            // textBox_RxStaRegVal
            // 
            this.textBox_RxStaRegVal.Enabled = false;
            this.textBox_RxStaRegVal.Location = new System.Drawing.Point(169, 87);
            this.textBox_RxStaRegVal.MaxLength = 4;
            this.textBox_RxStaRegVal.Name = "textBox_RxStaRegVal";
            this.textBox_RxStaRegVal.Size = new System.Drawing.Size(80, 21);
            this.textBox_RxStaRegVal.TabIndex = 58;
            this.textBox_RxStaRegVal.Text = "0x00";
            // 
            // comboBox_RxStaRegCMD
            // 
            this.comboBox_RxStaRegCMD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RxStaRegCMD.FormattingEnabled = true;
            this.comboBox_RxStaRegCMD.Items.AddRange(new object[] {
            "0x05 (Read Status Register-1)",
            "0x35 (Read Status Register-2)",
            "0x15 (Read Status Register-3)"});
            this.comboBox_RxStaRegCMD.Location = new System.Drawing.Point(169, 26);
            this.comboBox_RxStaRegCMD.Name = "comboBox_RxStaRegCMD";
            this.comboBox_RxStaRegCMD.Size = new System.Drawing.Size(216, 20);
            this.comboBox_RxStaRegCMD.TabIndex = 59;
            // 
            // label96
            // 
            this.label96.AutoSize = true;
            this.label96.Location = new System.Drawing.Point(58, 92);
            this.label96.Name = "label96";
            this.label96.Size = new System.Drawing.Size(83, 12);
            this.label96.TabIndex = 57;
            this.label96.Text = "Return Value:";
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.comboBox_RxStaRegLen);
            this.groupBox10.Controls.Add(this.textBox_RxStaRegVal);
            this.groupBox10.Controls.Add(this.comboBox_RxStaRegCMD);
            this.groupBox10.Controls.Add(this.label96);
            this.groupBox10.Controls.Add(this.label97);
            this.groupBox10.Controls.Add(this.button_RxStatus);
            this.groupBox10.Controls.Add(this.label98);
            this.groupBox10.Location = new System.Drawing.Point(30, 113);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(506, 130);
            this.groupBox10.TabIndex = 73;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Read Status Register";
            // 
            // label97
            // 
            this.label97.AutoSize = true;
            this.label97.Location = new System.Drawing.Point(58, 61);
            this.label97.Name = "label97";
            this.label97.Size = new System.Drawing.Size(77, 12);
            this.label97.TabIndex = 55;
            this.label97.Text = "Read Length:";
            // 
            // button_RxStatus
            // 
            this.button_RxStatus.Location = new System.Drawing.Point(389, 87);
            this.button_RxStatus.Name = "button_RxStatus";
            this.button_RxStatus.Size = new System.Drawing.Size(85, 23);
            this.button_RxStatus.TabIndex = 53;
            this.button_RxStatus.Text = "Read";
            this.button_RxStatus.UseVisualStyleBackColor = true;
            this.button_RxStatus.Click += new System.EventHandler(this.button_RxStatus_Click);
            // 
            // label98
            // 
            this.label98.AutoSize = true;
            this.label98.Location = new System.Drawing.Point(57, 31);
            this.label98.Name = "label98";
            this.label98.Size = new System.Drawing.Size(83, 12);
            this.label98.TabIndex = 53;
            this.label98.Text = "Read Command:";
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.textBox_TxStaRegVal3);
            this.groupBox11.Controls.Add(this.label103);
            this.groupBox11.Controls.Add(this.textBox_TxStaRegVal2);
            this.groupBox11.Controls.Add(this.label102);
            this.groupBox11.Controls.Add(this.comboBox_TxStaRegLen);
            this.groupBox11.Controls.Add(this.textBox_TxStaRegVal1);
            this.groupBox11.Controls.Add(this.comboBox_TxStaRegCMD);
            this.groupBox11.Controls.Add(this.label99);
            this.groupBox11.Controls.Add(this.label100);
            this.groupBox11.Controls.Add(this.button_TxStatus);
            this.groupBox11.Controls.Add(this.label101);
            this.groupBox11.Location = new System.Drawing.Point(30, 252);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(506, 169);
            this.groupBox11.TabIndex = 74;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Write Status Register";
            // 
            // textBox_TxStaRegVal3
            // 
            this.textBox_TxStaRegVal3.Location = new System.Drawing.Point(170, 136);
            this.textBox_TxStaRegVal3.MaxLength = 4;
            this.textBox_TxStaRegVal3.Name = "textBox_TxStaRegVal3";
            this.textBox_TxStaRegVal3.Size = new System.Drawing.Size(80, 21);
            this.textBox_TxStaRegVal3.TabIndex = 64;
            this.textBox_TxStaRegVal3.Text = "0x00";
            // 
            // label103
            // 
            this.label103.AutoSize = true;
            this.label103.Location = new System.Drawing.Point(56, 141);
            this.label103.Name = "label103";
            this.label103.Size = new System.Drawing.Size(107, 12);
            this.label103.TabIndex = 63;
            this.label103.Text = "Register-3 Value:";
            // 
            // textBox_TxStaRegVal2
            // 
            this.textBox_TxStaRegVal2.Location = new System.Drawing.Point(170, 109);
            this.textBox_TxStaRegVal2.MaxLength = 4;
            this.textBox_TxStaRegVal2.Name = "textBox_TxStaRegVal2";
            this.textBox_TxStaRegVal2.Size = new System.Drawing.Size(80, 21);
            this.textBox_TxStaRegVal2.TabIndex = 62;
            this.textBox_TxStaRegVal2.Text = "0x00";
            // 
            // label102
            // 
            this.label102.AutoSize = true;
            this.label102.Location = new System.Drawing.Point(57, 114);
            this.label102.Name = "label102";
            this.label102.Size = new System.Drawing.Size(107, 12);
            this.label102.TabIndex = 61;
            this.label102.Text = "Register-2 Value:";
            // 
            // comboBox_TxStaRegLen
            // 
            this.comboBox_TxStaRegLen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_TxStaRegLen.FormattingEnabled = true;
            this.comboBox_TxStaRegLen.Items.AddRange(new object[] {
            "1 Byte",
            "2 Bytes"});
            this.comboBox_TxStaRegLen.Location = new System.Drawing.Point(169, 54);
            this.comboBox_TxStaRegLen.Name = "comboBox_TxStaRegLen";
            this.comboBox_TxStaRegLen.Size = new System.Drawing.Size(80, 20);
            this.comboBox_TxStaRegLen.TabIndex = 60;
            this.comboBox_TxStaRegLen.SelectedIndexChanged += new System.EventHandler(this.comboBox_TxStaRegLen_SelectedIndexChanged);
            // 
            // textBox_TxStaRegVal1
            // 
            this.textBox_TxStaRegVal1.Location = new System.Drawing.Point(170, 82);
            this.textBox_TxStaRegVal1.MaxLength = 4;
            this.textBox_TxStaRegVal1.Name = "textBox_TxStaRegVal1";
            this.textBox_TxStaRegVal1.Size = new System.Drawing.Size(80, 21);
            this.textBox_TxStaRegVal1.TabIndex = 58;
            this.textBox_TxStaRegVal1.Text = "0x00";
            // 
            // comboBox_TxStaRegCMD
            // 
            this.comboBox_TxStaRegCMD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_TxStaRegCMD.FormattingEnabled = true;
            this.comboBox_TxStaRegCMD.Items.AddRange(new object[] {
            "0x01 (Write Status Register-1/2)",
            "0x31 (Write Status Register-2)",
            "0x11 (Write Status Register-3)"});
            this.comboBox_TxStaRegCMD.Location = new System.Drawing.Point(169, 23);
            this.comboBox_TxStaRegCMD.Name = "comboBox_TxStaRegCMD";
            this.comboBox_TxStaRegCMD.Size = new System.Drawing.Size(217, 20);
            this.comboBox_TxStaRegCMD.TabIndex = 59;
            this.comboBox_TxStaRegCMD.SelectedIndexChanged += new System.EventHandler(this.comboBox_TxStaRegCMD_SelectedIndexChanged);
            // 
            // label99
            // 
            this.label99.AutoSize = true;
            this.label99.Location = new System.Drawing.Point(57, 87);
            this.label99.Name = "label99";
            this.label99.Size = new System.Drawing.Size(107, 12);
            this.label99.TabIndex = 57;
            this.label99.Text = "Register-1 Value:";
            // 
            // label100
            // 
            this.label100.AutoSize = true;
            this.label100.Location = new System.Drawing.Point(58, 57);
            this.label100.Name = "label100";
            this.label100.Size = new System.Drawing.Size(83, 12);
            this.label100.TabIndex = 55;
            this.label100.Text = "Write Length:";
            // 
            // button_TxStatus
            // 
            this.button_TxStatus.Location = new System.Drawing.Point(389, 134);
            this.button_TxStatus.Name = "button_TxStatus";
            this.button_TxStatus.Size = new System.Drawing.Size(85, 23);
            this.button_TxStatus.TabIndex = 53;
            this.button_TxStatus.Text = "Write";
            this.button_TxStatus.UseVisualStyleBackColor = true;
            this.button_TxStatus.Click += new System.EventHandler(this.button_TxStatus_Click);
            // 
            // label101
            // 
            this.label101.AutoSize = true;
            this.label101.Location = new System.Drawing.Point(58, 27);
            this.label101.Name = "label101";
            this.label101.Size = new System.Drawing.Size(89, 12);
            this.label101.TabIndex = 53;
            this.label101.Text = "Write Command:";
            // 
            // backgroundWorker_OpStatusReg
            // 
            this.backgroundWorker_OpStatusReg.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_OpStatusReg_DoWork);
            this.backgroundWorker_OpStatusReg.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_OpStatusReg_RunWorkerCompleted);
            // 
            // Form3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(563, 444);
            this.Controls.Add(this.groupBox11);
            this.Controls.Add(this.groupBox10);
            this.Controls.Add(this.label95);
            this.Controls.Add(this.label94);
            this.Controls.Add(this.label93);
            this.Controls.Add(this.label39);
            this.Name = "Form3";
            this.Text = "Advanced Settings";
            this.Load += new System.EventHandler(this.Form3_Load);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label95;
        private System.Windows.Forms.Label label94;
        private System.Windows.Forms.Label label93;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.ComboBox comboBox_RxStaRegLen;
        private System.Windows.Forms.TextBox textBox_RxStaRegVal;
        private System.Windows.Forms.ComboBox comboBox_RxStaRegCMD;
        private System.Windows.Forms.Label label96;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.Label label97;
        private System.Windows.Forms.Button button_RxStatus;
        private System.Windows.Forms.Label label98;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.TextBox textBox_TxStaRegVal3;
        private System.Windows.Forms.Label label103;
        private System.Windows.Forms.TextBox textBox_TxStaRegVal2;
        private System.Windows.Forms.Label label102;
        private System.Windows.Forms.ComboBox comboBox_TxStaRegLen;
        private System.Windows.Forms.TextBox textBox_TxStaRegVal1;
        private System.Windows.Forms.ComboBox comboBox_TxStaRegCMD;
        private System.Windows.Forms.Label label99;
        private System.Windows.Forms.Label label100;
        private System.Windows.Forms.Button button_TxStatus;
        private System.Windows.Forms.Label label101;
        private System.ComponentModel.BackgroundWorker backgroundWorker_OpStatusReg;
    }
}
