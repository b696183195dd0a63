namespace Rentafen
{
	partial class Form1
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
			this.components = new System.ComponentModel.Container();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNew = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuSavePicture = new System.Windows.Forms.ToolStripMenuItem();
			this.menuImport = new System.Windows.Forms.ToolStripMenuItem();
			this.menuExport = new System.Windows.Forms.ToolStripMenuItem();
			this.separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditTop = new System.Windows.Forms.ToolStripMenuItem();
			this.menuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSortFirst = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSortLast = new System.Windows.Forms.ToolStripMenuItem();
			this.separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuAscending = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDescending = new System.Windows.Forms.ToolStripMenuItem();
			this.separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuEnglish = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRussian = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuLicense = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.listContacts = new System.Windows.Forms.ListView();
			this.imageContacts = new System.Windows.Forms.ImageList(this.components);
			this.contactControl = new Contact.ContactControl();
			this.dialogImport = new System.Windows.Forms.OpenFileDialog();
			this.menuStrip.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuFile,
			this.menuEditTop,
			this.menuView,
			this.menuHelp});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(600, 24);
			this.menuStrip.TabIndex = 0;
			// 
			// menuFile
			// 
			this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuNew,
			this.menuEdit,
			this.menuDelete,
			this.separator1,
			this.menuSavePicture,
			this.menuImport,
			this.menuExport,
			this.separator2,
			this.menuExit});
			this.menuFile.Name = "menuFile";
			this.menuFile.Text = "File";
			this.menuFile.DropDownOpening += new System.EventHandler(this.OnMenuOpening);
			// 
			// menuNew
			// 
			this.menuNew.Name = "menuNew";
			this.menuNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.menuNew.Text = "New contact...";
			this.menuNew.Click += new System.EventHandler(this.OnNewContact);
			// 
			// menuEdit
			// 
			this.menuEdit.Name = "menuEdit";
			this.menuEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
			this.menuEdit.Text = "Edit contact...";
			this.menuEdit.Click += new System.EventHandler(this.OnEditContact);
			// 
			// menuDelete
			// 
			this.menuDelete.Name = "menuDelete";
			this.menuDelete.Text = "Delete contact";
			this.menuDelete.Click += new System.EventHandler(this.OnDeleteContact);
			// 
			// menuSavePicture
			// 
			this.menuSavePicture.Name = "menuSavePicture";
			this.menuSavePicture.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.menuSavePicture.Text = "Save as picture...";
			this.menuSavePicture.Click += new System.EventHandler(this.OnSavePicture);
			// 
			// menuImport
			// 
			this.menuImport.Name = "menuImport";
			this.menuImport.Text = "Import...";
			this.menuImport.Click += new System.EventHandler(this.OnImport);
			// 
			// menuExport
			// 
			this.menuExport.Name = "menuExport";
			this.menuExport.Text = "Export...";
			this.menuExport.Click += new System.EventHandler(this.OnExport);
			// 
			// menuExit
			// 
			this.menuExit.Name = "menuExit";
			this.menuExit.Text = "Exit";
			this.menuExit.Click += new System.EventHandler(this.OnExit);
			// 
			// menuEditTop
			// 
			this.menuEditTop.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuCopy});
			this.menuEditTop.Name = "menuEditTop";
			this.menuEditTop.Text = "Edit";
			this.menuEditTop.DropDownOpening += new System.EventHandler(this.OnMenuOpening);
			// 
			// menuCopy
			// 
			this.menuCopy.Name = "menuCopy";
			this.menuCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.menuCopy.Text = "Copy";
			this.menuCopy.Click += new System.EventHandler(this.OnCopy);
			// 
			// menuView
			// 
			this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuSortFirst,
			this.menuSortLast,
			this.separator3,
			this.menuAscending,
			this.menuDescending,
			this.separator4,
			this.menuEnglish,
			this.menuRussian});
			this.menuView.Name = "menuView";
			this.menuView.Text = "View";
			// 
			// menuSortFirst
			// 
			this.menuSortFirst.Name = "menuSortFirst";
			this.menuSortFirst.Text = "Sort by first name";
			this.menuSortFirst.Click += new System.EventHandler(this.OnSort);
			// 
			// menuSortLast
			// 
			this.menuSortLast.Name = "menuSortLast";
			this.menuSortLast.Text = "Sort by last name";
			this.menuSortLast.Click += new System.EventHandler(this.OnSort);
			// 
			// menuAscending
			// 
			this.menuAscending.Name = "menuAscending";
			this.menuAscending.Text = "Ascending";
			this.menuAscending.Click += new System.EventHandler(this.OnSort);
			// 
			// menuDescending
			// 
			this.menuDescending.Name = "menuDescending";
			this.menuDescending.Text = "Descending";
			this.menuDescending.Click += new System.EventHandler(this.OnSort);
			// 
			// menuEnglish
			// 
			this.menuEnglish.Name = "menuEnglish";
			this.menuEnglish.Text = "English";
			this.menuEnglish.Click += new System.EventHandler(this.OnLanguage);
			// 
			// menuRussian
			// 
			this.menuRussian.Name = "menuRussian";
			this.menuRussian.Text = "Русский";
			this.menuRussian.Click += new System.EventHandler(this.OnLanguage);
			// 
			// menuHelp
			// 
			this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuLicense});
			this.menuHelp.Name = "menuHelp";
			this.menuHelp.Text = "Help";
			// 
			// menuLicense
			// 
			this.menuLicense.Name = "menuLicense";
			this.menuLicense.Text = "License key...";
			this.menuLicense.Click += new System.EventHandler(this.OnLicenseKey);
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Location = new System.Drawing.Point(0, 24);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.listContacts);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.contactControl);
			this.splitContainer.Size = new System.Drawing.Size(600, 426);
			this.splitContainer.SplitterDistance = 180;
			this.splitContainer.TabIndex = 1;
			// 
			// listContacts
			// 
			this.listContacts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listContacts.HideSelection = false;
			this.listContacts.MultiSelect = false;
			this.listContacts.Name = "listContacts";
			this.listContacts.SmallImageList = this.imageContacts;
			this.listContacts.TabIndex = 0;
			this.listContacts.View = System.Windows.Forms.View.List;
			this.listContacts.SelectedIndexChanged += new System.EventHandler(this.OnSelectedContactChange);
			// 
			// imageContacts
			// 
			this.imageContacts.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageContacts.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// contactControl
			// 
			this.contactControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contactControl.Name = "contactControl";
			this.contactControl.TabIndex = 1;
			this.contactControl.OnContactKeyDown += new Contact.ContactKeyDown(this.OnContactKeyDown);
			// 
			// dialogImport
			// 
			this.dialogImport.RestoreDirectory = true;
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(600, 450);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.menuStrip);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainMenuStrip = this.menuStrip;
			this.Name = "Form1";
			this.Text = "Rentafen";
			this.Load += new System.EventHandler(this.OnLoad);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem menuFile;
		private System.Windows.Forms.ToolStripMenuItem menuNew;
		private System.Windows.Forms.ToolStripMenuItem menuEdit;
		private System.Windows.Forms.ToolStripMenuItem menuDelete;
		private System.Windows.Forms.ToolStripSeparator separator1;
		private System.Windows.Forms.ToolStripMenuItem menuSavePicture;
		private System.Windows.Forms.ToolStripMenuItem menuImport;
		private System.Windows.Forms.ToolStripMenuItem menuExport;
		private System.Windows.Forms.ToolStripSeparator separator2;
		private System.Windows.Forms.ToolStripMenuItem menuExit;
		private System.Windows.Forms.ToolStripMenuItem menuEditTop;
		private System.Windows.Forms.ToolStripMenuItem menuCopy;
		private System.Windows.Forms.ToolStripMenuItem menuView;
		private System.Windows.Forms.ToolStripMenuItem menuSortFirst;
		private System.Windows.Forms.ToolStripMenuItem menuSortLast;
		private System.Windows.Forms.ToolStripSeparator separator3;
		private System.Windows.Forms.ToolStripMenuItem menuAscending;
		private System.Windows.Forms.ToolStripMenuItem menuDescending;
		private System.Windows.Forms.ToolStripSeparator separator4;
		private System.Windows.Forms.ToolStripMenuItem menuEnglish;
		private System.Windows.Forms.ToolStripMenuItem menuRussian;
		private System.Windows.Forms.ToolStripMenuItem menuHelp;
		private System.Windows.Forms.ToolStripMenuItem menuLicense;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.ListView listContacts;
		private System.Windows.Forms.ImageList imageContacts;
		private Contact.ContactControl contactControl;
		private System.Windows.Forms.OpenFileDialog dialogImport;
	}
}
