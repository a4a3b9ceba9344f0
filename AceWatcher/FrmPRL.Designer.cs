namespace AceWatcher
{
	partial class FrmPRL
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPRL));
			this.labelCarrier = new System.Windows.Forms.Label();
			this.textBoxCarrier = new System.Windows.Forms.TextBox();
			this.textBoxCurPRL = new System.Windows.Forms.TextBox();
			this.labelCurPRL = new System.Windows.Forms.Label();
			this.textBoxNewPRL = new System.Windows.Forms.TextBox();
			this.labelNewPRL = new System.Windows.Forms.Label();
			this.textBoxMSL = new System.Windows.Forms.TextBox();
			this.labelMSL = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.pbrPRLUpdate = new System.Windows.Forms.ProgressBar();
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelPRLStatus = new System.Windows.Forms.Label();
			this.textBoxPRLStatus = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// labelCarrier
			// 
			this.labelCarrier.AutoSize = true;
			this.labelCarrier.Location = new System.Drawing.Point(9, 35);
			this.labelCarrier.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelCarrier.Name = "labelCarrier";
			this.labelCarrier.Size = new System.Drawing.Size(40, 13);
			this.labelCarrier.TabIndex = 0;
			this.labelCarrier.Text = "Carrier:";
			// 
			// textBoxCarrier
			// 
			this.textBoxCarrier.Location = new System.Drawing.Point(128, 35);
			this.textBoxCarrier.Margin = new System.Windows.Forms.Padding(2);
			this.textBoxCarrier.Name = "textBoxCarrier";
			this.textBoxCarrier.ReadOnly = true;
			this.textBoxCarrier.Size = new System.Drawing.Size(113, 20);
			this.textBoxCarrier.TabIndex = 1;
			// 
			// textBoxCurPRL
			// 
			this.textBoxCurPRL.Location = new System.Drawing.Point(128, 63);
			this.textBoxCurPRL.Margin = new System.Windows.Forms.Padding(2);
			this.textBoxCurPRL.Name = "textBoxCurPRL";
			this.textBoxCurPRL.ReadOnly = true;
			this.textBoxCurPRL.Size = new System.Drawing.Size(113, 20);
			this.textBoxCurPRL.TabIndex = 3;
			// 
			// labelCurPRL
			// 
			this.labelCurPRL.AutoSize = true;
			this.labelCurPRL.Location = new System.Drawing.Point(9, 66);
			this.labelCurPRL.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelCurPRL.Name = "labelCurPRL";
			this.labelCurPRL.Size = new System.Drawing.Size(117, 13);
			this.labelCurPRL.TabIndex = 2;
			this.labelCurPRL.Text = "PRL version in Modem:";
			// 
			// textBoxNewPRL
			// 
			this.textBoxNewPRL.Location = new System.Drawing.Point(128, 95);
			this.textBoxNewPRL.Margin = new System.Windows.Forms.Padding(2);
			this.textBoxNewPRL.Name = "textBoxNewPRL";
			this.textBoxNewPRL.ReadOnly = true;
			this.textBoxNewPRL.Size = new System.Drawing.Size(113, 20);
			this.textBoxNewPRL.TabIndex = 5;
			// 
			// labelNewPRL
			// 
			this.labelNewPRL.AutoSize = true;
			this.labelNewPRL.Location = new System.Drawing.Point(9, 98);
			this.labelNewPRL.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelNewPRL.Name = "labelNewPRL";
			this.labelNewPRL.Size = new System.Drawing.Size(108, 13);
			this.labelNewPRL.TabIndex = 4;
			this.labelNewPRL.Text = "PRL version to apply:";
			// 
			// textBoxMSL
			// 
			this.textBoxMSL.Location = new System.Drawing.Point(128, 127);
			this.textBoxMSL.Margin = new System.Windows.Forms.Padding(2);
			this.textBoxMSL.Name = "textBoxMSL";
			this.textBoxMSL.Size = new System.Drawing.Size(113, 20);
			this.textBoxMSL.TabIndex = 7;
			this.textBoxMSL.TextChanged += new System.EventHandler(this.textBoxMSL_TextChanged);
			// 
			// labelMSL
			// 
			this.labelMSL.AutoSize = true;
			this.labelMSL.Location = new System.Drawing.Point(9, 129);
			this.labelMSL.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelMSL.Name = "labelMSL";
			this.labelMSL.Size = new System.Drawing.Size(120, 13);
			this.labelMSL.TabIndex = 6;
			this.labelMSL.Text = "Master Subsidiary Lock:";
			// 
			// labelStatus
			// 
			this.labelStatus.Location = new System.Drawing.Point(5, 162);
			this.labelStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(236, 15);
			this.labelStatus.TabIndex = 8;
			this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pbrPRLUpdate
			// 
			this.pbrPRLUpdate.Location = new System.Drawing.Point(5, 180);
			this.pbrPRLUpdate.Margin = new System.Windows.Forms.Padding(2);
			this.pbrPRLUpdate.Name = "pbrPRLUpdate";
			this.pbrPRLUpdate.Size = new System.Drawing.Size(236, 19);
			this.pbrPRLUpdate.TabIndex = 9;
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Location = new System.Drawing.Point(125, 203);
			this.buttonUpdate.Margin = new System.Windows.Forms.Padding(2);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.Size = new System.Drawing.Size(56, 23);
			this.buttonUpdate.TabIndex = 10;
			this.buttonUpdate.Text = "Update";
			this.buttonUpdate.UseVisualStyleBackColor = true;
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(185, 203);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(2);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(56, 23);
			this.buttonCancel.TabIndex = 11;
			this.buttonCancel.Text = "Close";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// labelPRLStatus
			// 
			this.labelPRLStatus.AutoSize = true;
			this.labelPRLStatus.Location = new System.Drawing.Point(9, 9);
			this.labelPRLStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelPRLStatus.Name = "labelPRLStatus";
			this.labelPRLStatus.Size = new System.Drawing.Size(118, 13);
			this.labelPRLStatus.TabIndex = 12;
			this.labelPRLStatus.Text = "Last PRL update status";
			// 
			// textBoxPRLStatus
			// 
			this.textBoxPRLStatus.Location = new System.Drawing.Point(128, 9);
			this.textBoxPRLStatus.Margin = new System.Windows.Forms.Padding(2);
			this.textBoxPRLStatus.Name = "textBoxPRLStatus";
			this.textBoxPRLStatus.ReadOnly = true;
			this.textBoxPRLStatus.Size = new System.Drawing.Size(113, 20);
			this.textBoxPRLStatus.TabIndex = 13;
			// 
			// FrmPRL
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(252, 233);
			this.Controls.Add(this.textBoxPRLStatus);
			this.Controls.Add(this.labelPRLStatus);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonUpdate);
			this.Controls.Add(this.pbrPRLUpdate);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.textBoxMSL);
			this.Controls.Add(this.labelMSL);
			this.Controls.Add(this.textBoxNewPRL);
			this.Controls.Add(this.labelNewPRL);
			this.Controls.Add(this.textBoxCurPRL);
			this.Controls.Add(this.labelCurPRL);
			this.Controls.Add(this.textBoxCarrier);
			this.Controls.Add(this.labelCarrier);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmPRL";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Update PRL";
			this.Load += new System.EventHandler(this.FrmPRL_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelCarrier;
		private System.Windows.Forms.TextBox textBoxCarrier;
		private System.Windows.Forms.TextBox textBoxCurPRL;
		private System.Windows.Forms.Label labelCurPRL;
		private System.Windows.Forms.TextBox textBoxNewPRL;
		private System.Windows.Forms.Label labelNewPRL;
		private System.Windows.Forms.TextBox textBoxMSL;
		private System.Windows.Forms.Label labelMSL;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.ProgressBar pbrPRLUpdate;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelPRLStatus;
		private System.Windows.Forms.TextBox textBoxPRLStatus;
	}
}
