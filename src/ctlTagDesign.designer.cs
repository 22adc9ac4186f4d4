using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SQLCon
{
	partial class ctlTagDesign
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
			this.btmCheck = new System.Windows.Forms.Button();
			this.txbDescription = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txbTagAddress = new System.Windows.Forms.TextBox();
			this.cobDatatype = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txbTagName = new System.Windows.Forms.TextBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.btmCheck);
			this.groupBox1.Controls.Add(this.txbDescription);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.txbTagAddress);
			this.groupBox1.Controls.Add(this.cobDatatype);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txbTagName);
			this.groupBox1.Controls.Add(this.btnApply);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 2);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(8, 2, 8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(572, 207);
			this.groupBox1.TabIndex = 15;
			this.groupBox1.TabStop = false;
			// 
			// btmCheck
			// 
			this.btmCheck.Location = new System.Drawing.Point(400, 34);
			this.btmCheck.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
			this.btmCheck.Name = "btmCheck";
			this.btmCheck.Size = new System.Drawing.Size(75, 23);
			this.btmCheck.TabIndex = 4;
			this.btmCheck.Text = "Check";
			this.btmCheck.UseVisualStyleBackColor = true;
			this.btmCheck.Click += new System.EventHandler(this.btmCheck_Click);
			// 
			// txbDescription
			// 
			this.txbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txbDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txbDescription.Location = new System.Drawing.Point(11, 68);
			this.txbDescription.Margin = new System.Windows.Forms.Padding(8);
			this.txbDescription.Multiline = true;
			this.txbDescription.Name = "txbDescription";
			this.txbDescription.ReadOnly = true;
			this.txbDescription.Size = new System.Drawing.Size(550, 128);
			this.txbDescription.TabIndex = 6;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(165, 19);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(67, 13);
			this.label3.TabIndex = 18;
			this.label3.Text = "Tag Address";
			// 
			// txbTagAddress
			// 
			this.txbTagAddress.Location = new System.Drawing.Point(139, 35);
			this.txbTagAddress.Name = "txbTagAddress";
			this.txbTagAddress.Size = new System.Drawing.Size(118, 20);
			this.txbTagAddress.TabIndex = 2;
			this.txbTagAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// cobDatatype
			// 
			this.cobDatatype.FormattingEnabled = true;
			this.cobDatatype.Location = new System.Drawing.Point(268, 35);
			this.cobDatatype.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
			this.cobDatatype.Name = "cobDatatype";
			this.cobDatatype.Size = new System.Drawing.Size(118, 21);
			this.cobDatatype.TabIndex = 3;
			this.cobDatatype.Text = "Default";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(42, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 13);
			this.label1.TabIndex = 15;
			this.label1.Text = "Tag Name";
			// 
			// txbTagName
			// 
			this.txbTagName.Location = new System.Drawing.Point(11, 35);
			this.txbTagName.Name = "txbTagName";
			this.txbTagName.Size = new System.Drawing.Size(118, 20);
			this.txbTagName.TabIndex = 1;
			this.txbTagName.Text = "NewTag";
			this.txbTagName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// btnApply
			// 
			this.btnApply.Enabled = false;
			this.btnApply.Location = new System.Drawing.Point(486, 34);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 23);
			this.btnApply.TabIndex = 5;
			this.btnApply.Text = "Apply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(302, 19);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(50, 13);
			this.label2.TabIndex = 12;
			this.label2.Text = "Datatype";
			// 
			// ctlTagDesign
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "ctlTagDesign";
			this.Size = new System.Drawing.Size(588, 217);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btmCheck;
		private System.Windows.Forms.TextBox txbDescription;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txbTagAddress;
		private System.Windows.Forms.ComboBox cobDatatype;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txbTagName;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Label label2;
	}
}
