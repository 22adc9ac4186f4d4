namespace SQLCon
{
    partial class ctlDeviceDesign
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbDeviceInfor3 = new System.Windows.Forms.Label();
            this.lbDeviceInfor2 = new System.Windows.Forms.Label();
            this.txbDeviceInfor3 = new System.Windows.Forms.TextBox();
            this.txbDeviceInfor2 = new System.Windows.Forms.TextBox();
            this.txbDeviceInfor1 = new System.Windows.Forms.TextBox();
            this.lbDeviceInfor1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cobProtocol = new System.Windows.Forms.ComboBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txbDeviceAddress = new System.Windows.Forms.TextBox();
            this.txbDeviceName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cobProtocol);
            this.groupBox1.Controls.Add(this.btnOk);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txbDeviceAddress);
            this.groupBox1.Controls.Add(this.txbDeviceName);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(8, 2);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(8, 2, 8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(549, 152);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.lbDeviceInfor3);
            this.groupBox2.Controls.Add(this.lbDeviceInfor2);
            this.groupBox2.Controls.Add(this.txbDeviceInfor3);
            this.groupBox2.Controls.Add(this.txbDeviceInfor2);
            this.groupBox2.Controls.Add(this.txbDeviceInfor1);
            this.groupBox2.Controls.Add(this.lbDeviceInfor1);
            this.groupBox2.Location = new System.Drawing.Point(11, 65);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(8, 3, 8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(527, 76);
            this.groupBox2.TabIndex = 30;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Device information";
            // 
            // lbDeviceInfor3
            // 
            this.lbDeviceInfor3.Location = new System.Drawing.Point(253, 24);
            this.lbDeviceInfor3.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.lbDeviceInfor3.Name = "lbDeviceInfor3";
            this.lbDeviceInfor3.Size = new System.Drawing.Size(110, 13);
            this.lbDeviceInfor3.TabIndex = 31;
            this.lbDeviceInfor3.Text = "Ip Address";
            this.lbDeviceInfor3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDeviceInfor2
            // 
            this.lbDeviceInfor2.Location = new System.Drawing.Point(132, 24);
            this.lbDeviceInfor2.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.lbDeviceInfor2.Name = "lbDeviceInfor2";
            this.lbDeviceInfor2.Size = new System.Drawing.Size(110, 13);
            this.lbDeviceInfor2.TabIndex = 30;
            this.lbDeviceInfor2.Text = "Ip Address";
            this.lbDeviceInfor2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txbDeviceInfor3
            // 
            this.txbDeviceInfor3.Location = new System.Drawing.Point(253, 40);
            this.txbDeviceInfor3.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.txbDeviceInfor3.Name = "txbDeviceInfor3";
            this.txbDeviceInfor3.Size = new System.Drawing.Size(110, 20);
            this.txbDeviceInfor3.TabIndex = 29;
            this.txbDeviceInfor3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txbDeviceInfor3.Visible = false;
            // 
            // txbDeviceInfor2
            // 
            this.txbDeviceInfor2.Location = new System.Drawing.Point(132, 40);
            this.txbDeviceInfor2.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.txbDeviceInfor2.Name = "txbDeviceInfor2";
            this.txbDeviceInfor2.Size = new System.Drawing.Size(110, 20);
            this.txbDeviceInfor2.TabIndex = 28;
            this.txbDeviceInfor2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txbDeviceInfor2.Visible = false;
            // 
            // txbDeviceInfor1
            // 
            this.txbDeviceInfor1.Location = new System.Drawing.Point(11, 40);
            this.txbDeviceInfor1.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.txbDeviceInfor1.Name = "txbDeviceInfor1";
            this.txbDeviceInfor1.Size = new System.Drawing.Size(110, 20);
            this.txbDeviceInfor1.TabIndex = 27;
            this.txbDeviceInfor1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txbDeviceInfor1.Visible = false;
            // 
            // lbDeviceInfor1
            // 
            this.lbDeviceInfor1.Location = new System.Drawing.Point(11, 24);
            this.lbDeviceInfor1.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.lbDeviceInfor1.Name = "lbDeviceInfor1";
            this.lbDeviceInfor1.Size = new System.Drawing.Size(110, 13);
            this.lbDeviceInfor1.TabIndex = 24;
            this.lbDeviceInfor1.Text = "Ip Address";
            this.lbDeviceInfor1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(311, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 29;
            this.label2.Text = "Protocol";
            // 
            // cobProtocol
            // 
            this.cobProtocol.FormattingEnabled = true;
            this.cobProtocol.Location = new System.Drawing.Point(252, 36);
            this.cobProtocol.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.cobProtocol.Name = "cobProtocol";
            this.cobProtocol.Size = new System.Drawing.Size(164, 21);
            this.cobProtocol.TabIndex = 28;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(428, 35);
            this.btnOk.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(110, 23);
            this.btnOk.TabIndex = 27;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(146, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 26;
            this.label1.Text = "Device Address";
            // 
            // txbDeviceAddress
            // 
            this.txbDeviceAddress.Location = new System.Drawing.Point(132, 36);
            this.txbDeviceAddress.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.txbDeviceAddress.Name = "txbDeviceAddress";
            this.txbDeviceAddress.Size = new System.Drawing.Size(110, 20);
            this.txbDeviceAddress.TabIndex = 25;
            this.txbDeviceAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txbDeviceName
            // 
            this.txbDeviceName.Location = new System.Drawing.Point(11, 36);
            this.txbDeviceName.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.txbDeviceName.Name = "txbDeviceName";
            this.txbDeviceName.Size = new System.Drawing.Size(110, 20);
            this.txbDeviceName.TabIndex = 24;
            this.txbDeviceName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(30, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 13);
            this.label4.TabIndex = 23;
            this.label4.Text = "Device Name";
            // 
            // ctlDeviceDesign
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "ctlDeviceDesign";
            this.Size = new System.Drawing.Size(565, 162);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txbDeviceName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txbDeviceAddress;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cobProtocol;
        private System.Windows.Forms.Label lbDeviceInfor1;
        private System.Windows.Forms.TextBox txbDeviceInfor3;
        private System.Windows.Forms.TextBox txbDeviceInfor2;
        private System.Windows.Forms.TextBox txbDeviceInfor1;
        private System.Windows.Forms.Label lbDeviceInfor3;
        private System.Windows.Forms.Label lbDeviceInfor2;
    }
}
