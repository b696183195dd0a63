namespace Rentafen
{
	partial class ExportWizard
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportWizard));
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelInst2 = new System.Windows.Forms.Label();
			this.listBoxContacts = new System.Windows.Forms.CheckedListBox();
			this.listBoxFormats = new System.Windows.Forms.ListBox();
			this.labelInst1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.linkSelect = new System.Windows.Forms.LinkLabel();
			this.linkClear = new System.Windows.Forms.LinkLabel();
			this.dialogSave = new System.Windows.Forms.SaveFileDialog();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonBack
			// 
			this.buttonBack.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonBack.Location = new System.Drawing.Point(229, 201);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(75, 27);
			this.buttonBack.TabIndex = 3;
			this.buttonBack.Text = "Back";
			this.buttonBack.UseVisualStyleBackColor = true;
			this.buttonBack.Click += new System.EventHandler(this.OnBack);
			// 
			// buttonNext
			// 
			this.buttonNext.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonNext.Location = new System.Drawing.Point(310, 201);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(75, 27);
			this.buttonNext.TabIndex = 4;
			this.buttonNext.Text = "Next";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(this.OnNext);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.labelInst2);
			this.panel1.Controls.Add(this.listBoxContacts);
			this.panel1.Controls.Add(this.listBoxFormats);
			this.panel1.Controls.Add(this.labelInst1);
			this.panel1.Location = new System.Drawing.Point(-2, -4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(401, 197);
			this.panel1.TabIndex = 5;
			// 
			// labelInst2
			// 
			this.labelInst2.AutoSize = true;
			this.labelInst2.Location = new System.Drawing.Point(14, 12);
			this.labelInst2.Name = "labelInst2";
			this.labelInst2.Size = new System.Drawing.Size(170, 15);
			this.labelInst2.TabIndex = 3;
			this.labelInst2.Text = "Select contacts to be exported";
			// 
			// listBoxContacts
			// 
			this.listBoxContacts.CheckOnClick = true;
			this.listBoxContacts.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.listBoxContacts.FormattingEnabled = true;
			this.listBoxContacts.Location = new System.Drawing.Point(17, 40);
			this.listBoxContacts.Name = "listBoxContacts";
			this.listBoxContacts.ScrollAlwaysVisible = true;
			this.listBoxContacts.Size = new System.Drawing.Size(362, 139);
			this.listBoxContacts.TabIndex = 2;
			this.listBoxContacts.Visible = false;
			this.listBoxContacts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnSelectedContactChange);
			// 
			// listBoxFormats
			// 
			this.listBoxFormats.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.listBoxFormats.FormattingEnabled = true;
			this.listBoxFormats.ItemHeight = 14;
			this.listBoxFormats.Location = new System.Drawing.Point(17, 40);
			this.listBoxFormats.Name = "listBoxFormats";
			this.listBoxFormats.Size = new System.Drawing.Size(362, 144);
			this.listBoxFormats.TabIndex = 1;
			// 
			// labelInst1
			// 
			this.labelInst1.AutoSize = true;
			this.labelInst1.Location = new System.Drawing.Point(14, 12);
			this.labelInst1.Name = "labelInst1";
			this.labelInst1.Size = new System.Drawing.Size(177, 15);
			this.labelInst1.TabIndex = 0;
			this.labelInst1.Text = "Select a format of the export file";
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(-3, 193);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(410, 2);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			// 
			// linkSelect
			// 
			this.linkSelect.ActiveLinkColor = System.Drawing.Color.SkyBlue;
			this.linkSelect.AutoSize = true;
			this.linkSelect.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkSelect.LinkColor = System.Drawing.Color.RoyalBlue;
			this.linkSelect.Location = new System.Drawing.Point(12, 207);
			this.linkSelect.Name = "linkSelect";
			this.linkSelect.Size = new System.Drawing.Size(50, 14);
			this.linkSelect.TabIndex = 7;
			this.linkSelect.TabStop = true;
			this.linkSelect.Text = "Select all";
			this.linkSelect.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
			this.linkSelect.Click += new System.EventHandler(this.OnSelectAll);
			// 
			// linkClear
			// 
			this.linkClear.ActiveLinkColor = System.Drawing.Color.SkyBlue;
			this.linkClear.AutoSize = true;
			this.linkClear.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkClear.LinkColor = System.Drawing.Color.RoyalBlue;
			this.linkClear.Location = new System.Drawing.Point(100, 207);
			this.linkClear.Name = "linkClear";
			this.linkClear.Size = new System.Drawing.Size(45, 14);
			this.linkClear.TabIndex = 8;
			this.linkClear.TabStop = true;
			this.linkClear.Text = "Clear all";
			this.linkClear.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
			this.linkClear.Click += new System.EventHandler(this.OnClearAll);
			// 
			// dialogSave
			// 
			this.dialogSave.FileName = "contacts";
			this.dialogSave.RestoreDirectory = true;
			// 
			// ExportWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(394, 234);
			this.Controls.Add(this.linkClear);
			this.Controls.Add(this.linkSelect);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.buttonBack);
			this.Controls.Add(this.buttonNext);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export wizard";
			this.Load += new System.EventHandler(this.OnLoad);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelInst1;
        private System.Windows.Forms.ListBox listBoxFormats;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckedListBox listBoxContacts;
		private System.Windows.Forms.Label labelInst2;
		private System.Windows.Forms.LinkLabel linkSelect;
		private System.Windows.Forms.LinkLabel linkClear;
		private System.Windows.Forms.SaveFileDialog dialogSave;
	}
}
