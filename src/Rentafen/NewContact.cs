/*
 * A modal Windows Forms dialog that collects one contact: name, gender, e-mails, phone numbers,
 * address, note, ordered custom name/value fields and a picture. The picture is either picked from
 * a gallery control or loaded from disk into a zoomable photo control. The caller sets Edit, the
 * two picture paths and Language, may pass an existing entry through SetContactInfo, shows the
 * dialog, and reads the result back with GetContactInfo. OnLoad fills the controls from the
 * private copy in edit mode and then applies the language; OnAddClick rebuilds the copy from the
 * controls, capitalises names, computes an MD5 fingerprint and sets DialogResult to OK. The
 * e-mail, phone and custom-field handlers keep the add, remove and move buttons enabled only while
 * that action makes sense.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Windows.Forms;

using System.IO;
using System.Text;
using Picture;
using Contact;
using Photo;

namespace Rentafen
{
	/// <summary>
	/// NewContact
	/// </summary>
	public class NewContact : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabEmail;
		private System.Windows.Forms.TabPage tabPhone;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.TabPage tabAddress;
		private System.Windows.Forms.TabPage tabNotes;
		private System.Windows.Forms.TabPage tabPhoto;
		private System.Windows.Forms.TabPage tabName;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelMiddleName;
		private System.Windows.Forms.Label labelLastName;
		private System.Windows.Forms.Label labelFirstName;
		private System.Windows.Forms.TextBox textLast;
		private System.Windows.Forms.TextBox textMiddle;
		private System.Windows.Forms.TextBox textFirst;
		private System.Windows.Forms.RadioButton radioFemale;
		private System.Windows.Forms.RadioButton radioMale;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.TextBox textNewEmail;
		private System.Windows.Forms.Label labelEmail;
		private System.Windows.Forms.CheckedListBox listEmails;
		private System.Windows.Forms.Button buttonRemoveEmail;
		private System.Windows.Forms.Button buttonAddEmail;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Button buttonRemoveNumber;
		private System.Windows.Forms.Button buttonAddNumber;
		private System.Windows.Forms.CheckedListBox listNumbers;
		private System.Windows.Forms.TextBox textNewNumber;
		private System.Windows.Forms.Label labelNumber;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.TextBox textAddress;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.TextBox textNote;
		private Photo.PhotoControl photo;
		private System.Windows.Forms.RadioButton radioDisk;
		private System.Windows.Forms.RadioButton radioProvided;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.Button buttonReset;
		private System.Windows.Forms.Button buttonZoomOut;
		private System.Windows.Forms.Button buttonZoomIn;
		private System.Windows.Forms.OpenFileDialog dialogOpenFile;
		private Picture.PictureControl picture;
		private System.Windows.Forms.TabPage tabCustom;
		private System.Windows.Forms.PictureBox pictureBox6;
		private System.Windows.Forms.ListView listFields;
		private System.Windows.Forms.Label labelFieldValue;
		private System.Windows.Forms.Label labelFieldName;
		private System.Windows.Forms.TextBox textFieldValue;
		private System.Windows.Forms.TextBox textFieldName;
		private System.Windows.Forms.Button buttonDeleteField;
		private System.Windows.Forms.Button buttonDownField;
		private System.Windows.Forms.Button buttonUpField;
		private System.Windows.Forms.Button buttonAddField;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnValue;
		private PictureBox pictureMale;
		private PictureBox pictureFemale;
		//
		private ContactInfo contact = null;
		/// <summary>
		/// Chooses edit mode, where OnLoad fills the controls from contact and the captions become
		/// Edit/Save, or new mode with empty controls.
		/// </summary>
		private bool edit = false;
		/// <summary>
		/// Gallery directory; OnLoad gives it to picture.WorkDirectory and combines it with the
		/// stored picture name.
		/// </summary>
		private string pathPictures = "";
		/// <summary>
		/// Directory for disk photos; OnLoad looks there for the stored picture name to decide
		/// between disk and gallery mode.
		/// </summary>
		private string pathPhotos = "";
		/// <summary>
		/// Translate compares this to "RUSSIAN" ignoring case; any other value, including empty,
		/// gives English texts.
		/// </summary>
		private string language = "";
		/// <summary>
		/// Set only by the constructor and used for the validation message and the gallery control,
		/// independently of language, so the two settings can differ.
		/// </summary>
		private bool Russian = false;

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose and only when it was assigned.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base form releases its own handle and child controls in both cases.
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewContact));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabName = new System.Windows.Forms.TabPage();
			this.pictureFemale = new System.Windows.Forms.PictureBox();
			this.pictureMale = new System.Windows.Forms.PictureBox();
			this.radioFemale = new System.Windows.Forms.RadioButton();
			this.radioMale = new System.Windows.Forms.RadioButton();
			this.textLast = new System.Windows.Forms.TextBox();
			this.textMiddle = new System.Windows.Forms.TextBox();
			this.textFirst = new System.Windows.Forms.TextBox();
			this.labelMiddleName = new System.Windows.Forms.Label();
			this.labelLastName = new System.Windows.Forms.Label();
			this.labelFirstName = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.tabEmail = new System.Windows.Forms.TabPage();
			this.buttonRemoveEmail = new System.Windows.Forms.Button();
			this.buttonAddEmail = new System.Windows.Forms.Button();
			this.listEmails = new System.Windows.Forms.CheckedListBox();
			this.textNewEmail = new System.Windows.Forms.TextBox();
			this.labelEmail = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.tabPhone = new System.Windows.Forms.TabPage();
			this.buttonRemoveNumber = new System.Windows.Forms.Button();
			this.buttonAddNumber = new System.Windows.Forms.Button();
			this.listNumbers = new System.Windows.Forms.CheckedListBox();
			this.textNewNumber = new System.Windows.Forms.TextBox();
			this.labelNumber = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.tabAddress = new System.Windows.Forms.TabPage();
			this.textAddress = new System.Windows.Forms.TextBox();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.tabNotes = new System.Windows.Forms.TabPage();
			this.textNote = new System.Windows.Forms.TextBox();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.tabCustom = new System.Windows.Forms.TabPage();
			this.buttonDeleteField = new System.Windows.Forms.Button();
			this.buttonDownField = new System.Windows.Forms.Button();
			this.buttonUpField = new System.Windows.Forms.Button();
			this.buttonAddField = new System.Windows.Forms.Button();
			this.labelFieldValue = new System.Windows.Forms.Label();
			this.labelFieldName = new System.Windows.Forms.Label();
			this.textFieldValue = new System.Windows.Forms.TextBox();
			this.textFieldName = new System.Windows.Forms.TextBox();
			this.listFields = new System.Windows.Forms.ListView();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnValue = new System.Windows.Forms.ColumnHeader();
			this.pictureBox6 = new System.Windows.Forms.PictureBox();
			this.tabPhoto = new System.Windows.Forms.TabPage();
			this.picture = new Picture.PictureControl();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.radioDisk = new System.Windows.Forms.RadioButton();
			this.radioProvided = new System.Windows.Forms.RadioButton();
			this.photo = new Photo.PhotoControl();
			this.buttonReset = new System.Windows.Forms.Button();
			this.buttonZoomOut = new System.Windows.Forms.Button();
			this.buttonZoomIn = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.dialogOpenFile = new System.Windows.Forms.OpenFileDialog();
			this.tabControl.SuspendLayout();
			this.tabName.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureFemale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureMale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.tabEmail.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.tabPhone.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.tabAddress.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			this.tabNotes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			this.tabCustom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
			this.tabPhoto.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.tabControl.Controls.Add(this.tabName);
			this.tabControl.Controls.Add(this.tabEmail);
			this.tabControl.Controls.Add(this.tabPhone);
			this.tabControl.Controls.Add(this.tabAddress);
			this.tabControl.Controls.Add(this.tabNotes);
			this.tabControl.Controls.Add(this.tabCustom);
			this.tabControl.Controls.Add(this.tabPhoto);
			this.tabControl.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabControl.Location = new System.Drawing.Point(4, 4);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(453, 224);
			this.tabControl.TabIndex = 0;
			// 
			// tabName
			// 
			this.tabName.BackColor = System.Drawing.Color.White;
			this.tabName.Controls.Add(this.pictureFemale);
			this.tabName.Controls.Add(this.pictureMale);
			this.tabName.Controls.Add(this.radioFemale);
			this.tabName.Controls.Add(this.radioMale);
			this.tabName.Controls.Add(this.textLast);
			this.tabName.Controls.Add(this.textMiddle);
			this.tabName.Controls.Add(this.textFirst);
			this.tabName.Controls.Add(this.labelMiddleName);
			this.tabName.Controls.Add(this.labelLastName);
			this.tabName.Controls.Add(this.labelFirstName);
			this.tabName.Controls.Add(this.pictureBox1);
			this.tabName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabName.Location = new System.Drawing.Point(4, 26);
			this.tabName.Name = "tabName";
			this.tabName.Size = new System.Drawing.Size(445, 194);
			this.tabName.TabIndex = 6;
			this.tabName.Text = "Name";
			this.tabName.UseVisualStyleBackColor = true;
			// 
			// pictureFemale
			// 
			this.pictureFemale.Image = global::Rentafen.Properties.Resources.female;
			this.pictureFemale.Location = new System.Drawing.Point(324, 137);
			this.pictureFemale.Name = "pictureFemale";
			this.pictureFemale.Size = new System.Drawing.Size(31, 32);
			this.pictureFemale.TabIndex = 6;
			this.pictureFemale.TabStop = false;
			// 
			// pictureMale
			// 
			this.pictureMale.Image = global::Rentafen.Properties.Resources.male;
			this.pictureMale.Location = new System.Drawing.Point(216, 137);
			this.pictureMale.Name = "pictureMale";
			this.pictureMale.Size = new System.Drawing.Size(31, 32);
			this.pictureMale.TabIndex = 5;
			this.pictureMale.TabStop = false;
			// 
			// radioFemale
			// 
			this.radioFemale.AutoSize = true;
			this.radioFemale.Location = new System.Drawing.Point(361, 143);
			this.radioFemale.Name = "radioFemale";
			this.radioFemale.Size = new System.Drawing.Size(14, 13);
			this.radioFemale.TabIndex = 4;
			this.radioFemale.UseVisualStyleBackColor = true;
			// 
			// radioMale
			// 
			this.radioMale.AutoSize = true;
			this.radioMale.Checked = true;
			this.radioMale.Location = new System.Drawing.Point(253, 143);
			this.radioMale.Name = "radioMale";
			this.radioMale.Size = new System.Drawing.Size(14, 13);
			this.radioMale.TabIndex = 3;
			this.radioMale.TabStop = true;
			this.radioMale.UseVisualStyleBackColor = true;
			// 
			// textLast
			// 
			this.textLast.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textLast.Location = new System.Drawing.Point(179, 91);
			this.textLast.MaxLength = 32;
			this.textLast.Name = "textLast";
			this.textLast.Size = new System.Drawing.Size(236, 21);
			this.textLast.TabIndex = 2;
			// 
			// textMiddle
			// 
			this.textMiddle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textMiddle.Location = new System.Drawing.Point(179, 58);
			this.textMiddle.MaxLength = 32;
			this.textMiddle.Name = "textMiddle";
			this.textMiddle.Size = new System.Drawing.Size(236, 21);
			this.textMiddle.TabIndex = 1;
			// 
			// textFirst
			// 
			this.textFirst.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textFirst.Location = new System.Drawing.Point(179, 25);
			this.textFirst.MaxLength = 32;
			this.textFirst.Name = "textFirst";
			this.textFirst.Size = new System.Drawing.Size(236, 21);
			this.textFirst.TabIndex = 0;
			// 
			// labelMiddleName
			// 
			this.labelMiddleName.AutoSize = true;
			this.labelMiddleName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMiddleName.Location = new System.Drawing.Point(92, 61);
			this.labelMiddleName.Name = "labelMiddleName";
			this.labelMiddleName.Size = new System.Drawing.Size(78, 15);
			this.labelMiddleName.TabIndex = 3;
			this.labelMiddleName.Text = "Middle name";
			// 
			// labelLastName
			// 
			this.labelLastName.AutoSize = true;
			this.labelLastName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLastName.Location = new System.Drawing.Point(92, 94);
			this.labelLastName.Name = "labelLastName";
			this.labelLastName.Size = new System.Drawing.Size(66, 15);
			this.labelLastName.TabIndex = 2;
			this.labelLastName.Text = "Last name";
			// 
			// labelFirstName
			// 
			this.labelFirstName.AutoSize = true;
			this.labelFirstName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelFirstName.Location = new System.Drawing.Point(92, 28);
			this.labelFirstName.Name = "labelFirstName";
			this.labelFirstName.Size = new System.Drawing.Size(66, 15);
			this.labelFirstName.TabIndex = 1;
			this.labelFirstName.Text = "First name";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::Rentafen.Properties.Resources.user1;
			this.pictureBox1.Location = new System.Drawing.Point(21, 18);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(55, 58);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// tabEmail
			// 
			this.tabEmail.BackColor = System.Drawing.Color.White;
			this.tabEmail.Controls.Add(this.buttonRemoveEmail);
			this.tabEmail.Controls.Add(this.buttonAddEmail);
			this.tabEmail.Controls.Add(this.listEmails);
			this.tabEmail.Controls.Add(this.textNewEmail);
			this.tabEmail.Controls.Add(this.labelEmail);
			this.tabEmail.Controls.Add(this.pictureBox2);
			this.tabEmail.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabEmail.Location = new System.Drawing.Point(4, 26);
			this.tabEmail.Name = "tabEmail";
			this.tabEmail.Padding = new System.Windows.Forms.Padding(3);
			this.tabEmail.Size = new System.Drawing.Size(445, 194);
			this.tabEmail.TabIndex = 0;
			this.tabEmail.Text = "Email";
			this.tabEmail.UseVisualStyleBackColor = true;
			// 
			// buttonRemoveEmail
			// 
			this.buttonRemoveEmail.Image = global::Rentafen.Properties.Resources.btnMinus;
			this.buttonRemoveEmail.Location = new System.Drawing.Point(392, 70);
			this.buttonRemoveEmail.Name = "buttonRemoveEmail";
			this.buttonRemoveEmail.Size = new System.Drawing.Size(30, 30);
			this.buttonRemoveEmail.TabIndex = 3;
			this.buttonRemoveEmail.UseVisualStyleBackColor = true;
			this.buttonRemoveEmail.Click += new System.EventHandler(this.OnRemoveEmails);
			// 
			// buttonAddEmail
			// 
			this.buttonAddEmail.Image = global::Rentafen.Properties.Resources.btnPlus;
			this.buttonAddEmail.Location = new System.Drawing.Point(392, 24);
			this.buttonAddEmail.Name = "buttonAddEmail";
			this.buttonAddEmail.Size = new System.Drawing.Size(30, 30);
			this.buttonAddEmail.TabIndex = 1;
			this.buttonAddEmail.UseVisualStyleBackColor = true;
			this.buttonAddEmail.Click += new System.EventHandler(this.OnAddEmailClick);
			// 
			// listEmails
			// 
			this.listEmails.CheckOnClick = true;
			this.listEmails.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listEmails.FormattingEnabled = true;
			this.listEmails.Location = new System.Drawing.Point(141, 70);
			this.listEmails.Name = "listEmails";
			this.listEmails.Size = new System.Drawing.Size(240, 109);
			this.listEmails.TabIndex = 2;
			this.listEmails.SelectedValueChanged += new System.EventHandler(this.OnSelectedEmailChange);
			// 
			// textNewEmail
			// 
			this.textNewEmail.Location = new System.Drawing.Point(141, 28);
			this.textNewEmail.MaxLength = 50;
			this.textNewEmail.Name = "textNewEmail";
			this.textNewEmail.Size = new System.Drawing.Size(240, 21);
			this.textNewEmail.TabIndex = 0;
			this.textNewEmail.TextChanged += new System.EventHandler(this.OnEmailChange);
			this.textNewEmail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEmailKeyDown);
			// 
			// labelEmail
			// 
			this.labelEmail.AutoSize = true;
			this.labelEmail.Location = new System.Drawing.Point(84, 31);
			this.labelEmail.Name = "labelEmail";
			this.labelEmail.Size = new System.Drawing.Size(39, 15);
			this.labelEmail.TabIndex = 1;
			this.labelEmail.Text = "Email";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = global::Rentafen.Properties.Resources.email;
			this.pictureBox2.Location = new System.Drawing.Point(21, 18);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(44, 45);
			this.pictureBox2.TabIndex = 0;
			this.pictureBox2.TabStop = false;
			// 
			// tabPhone
			// 
			this.tabPhone.BackColor = System.Drawing.Color.White;
			this.tabPhone.Controls.Add(this.buttonRemoveNumber);
			this.tabPhone.Controls.Add(this.buttonAddNumber);
			this.tabPhone.Controls.Add(this.listNumbers);
			this.tabPhone.Controls.Add(this.textNewNumber);
			this.tabPhone.Controls.Add(this.labelNumber);
			this.tabPhone.Controls.Add(this.pictureBox3);
			this.tabPhone.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabPhone.Location = new System.Drawing.Point(4, 26);
			this.tabPhone.Name = "tabPhone";
			this.tabPhone.Padding = new System.Windows.Forms.Padding(3);
			this.tabPhone.Size = new System.Drawing.Size(445, 194);
			this.tabPhone.TabIndex = 1;
			this.tabPhone.Text = "Phone";
			this.tabPhone.UseVisualStyleBackColor = true;
			// 
			// buttonRemoveNumber
			// 
			this.buttonRemoveNumber.Image = global::Rentafen.Properties.Resources.btnMinus;
			this.buttonRemoveNumber.Location = new System.Drawing.Point(392, 70);
			this.buttonRemoveNumber.Name = "buttonRemoveNumber";
			this.buttonRemoveNumber.Size = new System.Drawing.Size(30, 30);
			this.buttonRemoveNumber.TabIndex = 3;
			this.buttonRemoveNumber.UseVisualStyleBackColor = true;
			this.buttonRemoveNumber.Click += new System.EventHandler(this.OnRemoveNumber);
			// 
			// buttonAddNumber
			// 
			this.buttonAddNumber.Image = global::Rentafen.Properties.Resources.btnPlus;
			this.buttonAddNumber.Location = new System.Drawing.Point(392, 24);
			this.buttonAddNumber.Name = "buttonAddNumber";
			this.buttonAddNumber.Size = new System.Drawing.Size(30, 30);
			this.buttonAddNumber.TabIndex = 1;
			this.buttonAddNumber.UseVisualStyleBackColor = true;
			this.buttonAddNumber.Click += new System.EventHandler(this.OnAddNumber);
			// 
			// listNumbers
			// 
			this.listNumbers.CheckOnClick = true;
			this.listNumbers.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listNumbers.FormattingEnabled = true;
			this.listNumbers.Location = new System.Drawing.Point(141, 70);
			this.listNumbers.Name = "listNumbers";
			this.listNumbers.Size = new System.Drawing.Size(240, 109);
			this.listNumbers.TabIndex = 2;
			this.listNumbers.SelectedValueChanged += new System.EventHandler(this.OnSelectedNumberChange);
			// 
			// textNewNumber
			// 
			this.textNewNumber.Location = new System.Drawing.Point(141, 28);
			this.textNewNumber.MaxLength = 40;
			this.textNewNumber.Name = "textNewNumber";
			this.textNewNumber.Size = new System.Drawing.Size(240, 21);
			this.textNewNumber.TabIndex = 0;
			this.textNewNumber.TextChanged += new System.EventHandler(this.OnNumberChange);
			this.textNewNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnPhoneKeyDown);
			// 
			// labelNumber
			// 
			this.labelNumber.AutoSize = true;
			this.labelNumber.Location = new System.Drawing.Point(84, 31);
			this.labelNumber.Name = "labelNumber";
			this.labelNumber.Size = new System.Drawing.Size(43, 15);
			this.labelNumber.TabIndex = 7;
			this.labelNumber.Text = "Phone";
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = global::Rentafen.Properties.Resources.phone;
			this.pictureBox3.Location = new System.Drawing.Point(21, 18);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(54, 53);
			this.pictureBox3.TabIndex = 1;
			this.pictureBox3.TabStop = false;
			// 
			// tabAddress
			// 
			this.tabAddress.BackColor = System.Drawing.Color.White;
			this.tabAddress.Controls.Add(this.textAddress);
			this.tabAddress.Controls.Add(this.pictureBox4);
			this.tabAddress.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabAddress.Location = new System.Drawing.Point(4, 26);
			this.tabAddress.Name = "tabAddress";
			this.tabAddress.Size = new System.Drawing.Size(445, 194);
			this.tabAddress.TabIndex = 2;
			this.tabAddress.Text = "Address";
			this.tabAddress.UseVisualStyleBackColor = true;
			// 
			// textAddress
			// 
			this.textAddress.Location = new System.Drawing.Point(89, 18);
			this.textAddress.Multiline = true;
			this.textAddress.Name = "textAddress";
			this.textAddress.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textAddress.Size = new System.Drawing.Size(340, 161);
			this.textAddress.TabIndex = 0;
			// 
			// pictureBox4
			// 
			this.pictureBox4.Image = global::Rentafen.Properties.Resources.address1;
			this.pictureBox4.Location = new System.Drawing.Point(21, 18);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(62, 54);
			this.pictureBox4.TabIndex = 2;
			this.pictureBox4.TabStop = false;
			// 
			// tabNotes
			// 
			this.tabNotes.BackColor = System.Drawing.Color.White;
			this.tabNotes.Controls.Add(this.textNote);
			this.tabNotes.Controls.Add(this.pictureBox5);
			this.tabNotes.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabNotes.Location = new System.Drawing.Point(4, 26);
			this.tabNotes.Name = "tabNotes";
			this.tabNotes.Size = new System.Drawing.Size(445, 194);
			this.tabNotes.TabIndex = 3;
			this.tabNotes.Text = "Notes";
			this.tabNotes.UseVisualStyleBackColor = true;
			// 
			// textNote
			// 
			this.textNote.Location = new System.Drawing.Point(89, 18);
			this.textNote.Multiline = true;
			this.textNote.Name = "textNote";
			this.textNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textNote.Size = new System.Drawing.Size(340, 161);
			this.textNote.TabIndex = 0;
			// 
			// pictureBox5
			// 
			this.pictureBox5.Image = global::Rentafen.Properties.Resources.notes;
			this.pictureBox5.Location = new System.Drawing.Point(21, 18);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(48, 50);
			this.pictureBox5.TabIndex = 3;
			this.pictureBox5.TabStop = false;
			// 
			// tabCustom
			// 
			this.tabCustom.BackColor = System.Drawing.Color.White;
			this.tabCustom.Controls.Add(this.buttonDeleteField);
			this.tabCustom.Controls.Add(this.buttonDownField);
			this.tabCustom.Controls.Add(this.buttonUpField);
			this.tabCustom.Controls.Add(this.buttonAddField);
			this.tabCustom.Controls.Add(this.labelFieldValue);
			this.tabCustom.Controls.Add(this.labelFieldName);
			this.tabCustom.Controls.Add(this.textFieldValue);
			this.tabCustom.Controls.Add(this.textFieldName);
			this.tabCustom.Controls.Add(this.listFields);
			this.tabCustom.Controls.Add(this.pictureBox6);
			this.tabCustom.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabCustom.Location = new System.Drawing.Point(4, 26);
			this.tabCustom.Name = "tabCustom";
			this.tabCustom.Size = new System.Drawing.Size(445, 194);
			this.tabCustom.TabIndex = 7;
			this.tabCustom.Text = "Custom";
			// 
			// buttonDeleteField
			// 
			this.buttonDeleteField.Enabled = false;
			this.buttonDeleteField.Image = global::Rentafen.Properties.Resources.btnMinus;
			this.buttonDeleteField.Location = new System.Drawing.Point(398, 152);
			this.buttonDeleteField.Name = "buttonDeleteField";
			this.buttonDeleteField.Size = new System.Drawing.Size(30, 30);
			this.buttonDeleteField.TabIndex = 6;
			this.buttonDeleteField.UseVisualStyleBackColor = true;
			this.buttonDeleteField.Click += new System.EventHandler(this.OnFieldDelete);
			// 
			// buttonDownField
			// 
			this.buttonDownField.Enabled = false;
			this.buttonDownField.Image = global::Rentafen.Properties.Resources.down;
			this.buttonDownField.Location = new System.Drawing.Point(398, 118);
			this.buttonDownField.Name = "buttonDownField";
			this.buttonDownField.Size = new System.Drawing.Size(30, 30);
			this.buttonDownField.TabIndex = 5;
			this.buttonDownField.UseVisualStyleBackColor = true;
			this.buttonDownField.Click += new System.EventHandler(this.OnMoveFieldDown);
			// 
			// buttonUpField
			// 
			this.buttonUpField.Enabled = false;
			this.buttonUpField.Image = global::Rentafen.Properties.Resources.up;
			this.buttonUpField.Location = new System.Drawing.Point(398, 85);
			this.buttonUpField.Name = "buttonUpField";
			this.buttonUpField.Size = new System.Drawing.Size(30, 30);
			this.buttonUpField.TabIndex = 4;
			this.buttonUpField.UseVisualStyleBackColor = true;
			this.buttonUpField.Click += new System.EventHandler(this.OnMoveFieldUp);
			// 
			// buttonAddField
			// 
			this.buttonAddField.Enabled = false;
			this.buttonAddField.Image = global::Rentafen.Properties.Resources.btnPlus;
			this.buttonAddField.Location = new System.Drawing.Point(398, 35);
			this.buttonAddField.Name = "buttonAddField";
			this.buttonAddField.Size = new System.Drawing.Size(30, 30);
			this.buttonAddField.TabIndex = 2;
			this.buttonAddField.UseVisualStyleBackColor = true;
			this.buttonAddField.Click += new System.EventHandler(this.OnAddField);
			// 
			// labelFieldValue
			// 
			this.labelFieldValue.AutoSize = true;
			this.labelFieldValue.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelFieldValue.Location = new System.Drawing.Point(84, 55);
			this.labelFieldValue.Name = "labelFieldValue";
			this.labelFieldValue.Size = new System.Drawing.Size(38, 15);
			this.labelFieldValue.TabIndex = 9;
			this.labelFieldValue.Text = "Value";
			// 
			// labelFieldName
			// 
			this.labelFieldName.AutoSize = true;
			this.labelFieldName.Location = new System.Drawing.Point(84, 29);
			this.labelFieldName.Name = "labelFieldName";
			this.labelFieldName.Size = new System.Drawing.Size(41, 15);
			this.labelFieldName.TabIndex = 8;
			this.labelFieldName.Text = "Name";
			// 
			// textFieldValue
			// 
			this.textFieldValue.Location = new System.Drawing.Point(131, 52);
			this.textFieldValue.Name = "textFieldValue";
			this.textFieldValue.Size = new System.Drawing.Size(253, 21);
			this.textFieldValue.TabIndex = 1;
			this.textFieldValue.TextChanged += new System.EventHandler(this.OnFieldValueChange);
			this.textFieldValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnValueKeyDown);
			// 
			// textFieldName
			// 
			this.textFieldName.Location = new System.Drawing.Point(131, 26);
			this.textFieldName.Name = "textFieldName";
			this.textFieldName.Size = new System.Drawing.Size(253, 21);
			this.textFieldName.TabIndex = 0;
			this.textFieldName.TextChanged += new System.EventHandler(this.OnFieldNameChange);
			// 
			// listFields
			// 
			this.listFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnValue});
			this.listFields.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listFields.FullRowSelect = true;
			this.listFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listFields.HideSelection = false;
			this.listFields.Location = new System.Drawing.Point(15, 85);
			this.listFields.MultiSelect = false;
			this.listFields.Name = "listFields";
			this.listFields.Size = new System.Drawing.Size(369, 96);
			this.listFields.TabIndex = 3;
			this.listFields.UseCompatibleStateImageBehavior = false;
			this.listFields.View = System.Windows.Forms.View.Details;
			this.listFields.SelectedIndexChanged += new System.EventHandler(this.OnFieldSelectionChange);
			// 
			// columnName
			// 
			this.columnName.Width = 100;
			// 
			// columnValue
			// 
			this.columnValue.Width = 246;
			// 
			// pictureBox6
			// 
			this.pictureBox6.Image = global::Rentafen.Properties.Resources.custom;
			this.pictureBox6.Location = new System.Drawing.Point(21, 18);
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.Size = new System.Drawing.Size(57, 50);
			this.pictureBox6.TabIndex = 4;
			this.pictureBox6.TabStop = false;
			// 
			// tabPhoto
			// 
			this.tabPhoto.BackColor = System.Drawing.Color.White;
			this.tabPhoto.Controls.Add(this.picture);
			this.tabPhoto.Controls.Add(this.buttonBrowse);
			this.tabPhoto.Controls.Add(this.radioDisk);
			this.tabPhoto.Controls.Add(this.radioProvided);
			this.tabPhoto.Controls.Add(this.photo);
			this.tabPhoto.Controls.Add(this.buttonReset);
			this.tabPhoto.Controls.Add(this.buttonZoomOut);
			this.tabPhoto.Controls.Add(this.buttonZoomIn);
			this.tabPhoto.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabPhoto.Location = new System.Drawing.Point(4, 26);
			this.tabPhoto.Name = "tabPhoto";
			this.tabPhoto.Size = new System.Drawing.Size(445, 194);
			this.tabPhoto.TabIndex = 5;
			this.tabPhoto.Text = "Photo";
			this.tabPhoto.UseVisualStyleBackColor = true;
			// 
			// picture
			// 
			this.picture.FinalHeight = 100;
			this.picture.FinalWidth = 100;
			this.picture.Location = new System.Drawing.Point(3, 3);
			this.picture.Name = "picture";
			this.picture.Russian = false;
			this.picture.Size = new System.Drawing.Size(290, 188);
			this.picture.TabIndex = 3;
			this.picture.WorkDirectory = "";
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Enabled = false;
			this.buttonBrowse.Location = new System.Drawing.Point(315, 97);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(109, 26);
			this.buttonBrowse.TabIndex = 2;
			this.buttonBrowse.Text = "Browse...";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.OnBrowsePhoto);
			// 
			// radioDisk
			// 
			this.radioDisk.AutoSize = true;
			this.radioDisk.Location = new System.Drawing.Point(315, 41);
			this.radioDisk.Name = "radioDisk";
			this.radioDisk.Size = new System.Drawing.Size(80, 19);
			this.radioDisk.TabIndex = 1;
			this.radioDisk.Text = "From disk";
			this.radioDisk.UseVisualStyleBackColor = true;
			this.radioDisk.CheckedChanged += new System.EventHandler(this.OnDiskPhotoChange);
			// 
			// radioProvided
			// 
			this.radioProvided.AutoSize = true;
			this.radioProvided.Checked = true;
			this.radioProvided.Location = new System.Drawing.Point(315, 14);
			this.radioProvided.Name = "radioProvided";
			this.radioProvided.Size = new System.Drawing.Size(73, 19);
			this.radioProvided.TabIndex = 0;
			this.radioProvided.TabStop = true;
			this.radioProvided.Text = "Provided";
			this.radioProvided.UseVisualStyleBackColor = true;
			// 
			// photo
			// 
			this.photo.FinalHeight = 100;
			this.photo.FinalWidth = 100;
			this.photo.Location = new System.Drawing.Point(3, 3);
			this.photo.Name = "photo";
			this.photo.Size = new System.Drawing.Size(290, 188);
			this.photo.TabIndex = 0;
			this.photo.Visible = false;
			this.photo.WorkDirectory = "";
			this.photo.Zoom = 100;
			this.photo.NewZoom += new Photo.PhotoControl.ZoomChange(this.OnPhotoNewZoom);
			// 
			// buttonReset
			// 
			this.buttonReset.Enabled = false;
			this.buttonReset.Image = global::Rentafen.Properties.Resources.reset;
			this.buttonReset.Location = new System.Drawing.Point(315, 150);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = new System.Drawing.Size(31, 30);
			this.buttonReset.TabIndex = 4;
			this.buttonReset.UseVisualStyleBackColor = true;
			this.buttonReset.Click += new System.EventHandler(this.OnResetPhoto);
			// 
			// buttonZoomOut
			// 
			this.buttonZoomOut.Enabled = false;
			this.buttonZoomOut.Image = global::Rentafen.Properties.Resources.zoomout;
			this.buttonZoomOut.Location = new System.Drawing.Point(393, 150);
			this.buttonZoomOut.Name = "buttonZoomOut";
			this.buttonZoomOut.Size = new System.Drawing.Size(31, 30);
			this.buttonZoomOut.TabIndex = 6;
			this.buttonZoomOut.UseVisualStyleBackColor = true;
			this.buttonZoomOut.Click += new System.EventHandler(this.OnPhotoZoomOut);
			// 
			// buttonZoomIn
			// 
			this.buttonZoomIn.Enabled = false;
			this.buttonZoomIn.Image = global::Rentafen.Properties.Resources.zoomin;
			this.buttonZoomIn.Location = new System.Drawing.Point(359, 150);
			this.buttonZoomIn.Name = "buttonZoomIn";
			this.buttonZoomIn.Size = new System.Drawing.Size(31, 30);
			this.buttonZoomIn.TabIndex = 5;
			this.buttonZoomIn.UseVisualStyleBackColor = true;
			this.buttonZoomIn.Click += new System.EventHandler(this.OnPhotoZoomIn);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonCancel.Location = new System.Drawing.Point(378, 233);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 27);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonAdd.Location = new System.Drawing.Point(297, 233);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(75, 27);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.OnAddClick);
			// 
			// dialogOpenFile
			// 
			this.dialogOpenFile.AddExtension = false;
			this.dialogOpenFile.Filter = "JPEG files|*.jpg|Bitmap files|*.bmp|PNG files|*.png|GIF files|*.gif|All files|*." +
    "*";
			this.dialogOpenFile.Title = "Open photo file";
			// 
			// NewContact
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(461, 266);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewContact";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New contact";
			this.Load += new System.EventHandler(this.OnLoad);
			this.tabControl.ResumeLayout(false);
			this.tabName.ResumeLayout(false);
			this.tabName.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureFemale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureMale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.tabEmail.ResumeLayout(false);
			this.tabEmail.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.tabPhone.ResumeLayout(false);
			this.tabPhone.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.tabAddress.ResumeLayout(false);
			this.tabAddress.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			this.tabNotes.ResumeLayout(false);
			this.tabNotes.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			this.tabCustom.ResumeLayout(false);
			this.tabCustom.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
			this.tabPhoto.ResumeLayout(false);
			this.tabPhoto.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		//
		public bool Edit {
			// OnLoad and Translate read this, so it must be set before the form is shown.
			get { return edit; }
			set { edit = value; }
		}
		public string PathPictures {
			// Must be set before the form loads; OnLoad copies it into the gallery control then.
			get { return pathPictures; }
			set { pathPictures = value; }
		}
		public string PathPhotos {
			// Must be set before the form loads; OnLoad copies it into the photo control and tests
			// for the stored file here.
			get { return pathPhotos; }
			set { pathPhotos = value; }
		}
		public string Language {
			// Read only by Translate, which OnLoad calls once.
			get { return language; }
			set { language = value; }
		}
		/// <summary>
		/// InitializeComponent must run first, because picture is created there.
		/// </summary>
		public NewContact(bool Russian) {
			InitializeComponent();
			//
			this.Russian = Russian;
			// The flag is handed on to the gallery control and kept for the message in OnAddClick.
			picture.Russian = this.Russian;
		}
		/// <summary>
		/// Copies the caller's entry into a new private ContactInfo, so the caller's object is not
		/// written to by this dialog. Hash is not copied; OnAddClick computes a new one. A null
		/// argument leaves contact null.
		/// </summary>
		public void SetContactInfo(ref ContactInfo info) {
			// GetField fills these by ref on each turn of the loop below.
			string field = "";
			string fvalue = "";
			//
			contact = null;
			// A null argument also clears any copy held from an earlier call.
			if (info != null) {
				contact = new ContactInfo();
				//
				contact.FirstName = info.FirstName;
				contact.MiddleName = info.MiddleName;
				contact.LastName = info.LastName;
				contact.Id = info.Id;
				contact.Address = info.Address;
				contact.Email = info.Email;
				contact.Male = info.Male;
				contact.Note = info.Note;
				contact.Phone = info.Phone;
				contact.Picture = info.Picture;
				//
				for (int i = 0; i < info.FieldCount; i++) {
					info.GetField(i, ref field, ref fvalue);
					contact.AddField(field, fvalue);
				}
			}
		}
		/// <summary>
		/// Sets info to null when no entry exists yet, for example before Add succeeds in new mode.
		/// Otherwise it returns a fresh ContactInfo, including the hash.
		/// </summary>
		public void GetContactInfo(ref ContactInfo info) {
			// Reused by ref for every field read in the loop below.
			string field = "";
			string fvalue = "";
			//
			info = null;
			if (contact != null) {
				info = new ContactInfo();
				//
				info.FirstName = contact.FirstName;
				info.MiddleName = contact.MiddleName;
				info.LastName = contact.LastName;
				info.Id = contact.Id;
				info.Address = contact.Address;
				info.Email = contact.Email;
				info.Male = contact.Male;
				info.Note = contact.Note;
				info.Phone = contact.Phone;
				info.Picture = contact.Picture;
				info.Hash = contact.Hash;
				//
				for (int i = 0; i < contact.FieldCount; i++) {
					contact.GetField(i, ref field, ref fvalue);
					info.AddField(field, fvalue);
				}
			}
		}
		/// <summary>
		/// MD5 over the UTF-8 bytes, written as two lowercase hex digits per byte, so 16 digest
		/// bytes always give a 32-character string, even for empty text.
		/// </summary>
		public string Hash(string text) {
			string hash = "";
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			// A null text throws here, before the checks below.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
			//
			if ((md5 != null) && (bytes != null)) {			
				bytes = md5.ComputeHash(bytes);
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				//
				foreach (byte b in bytes) {
					// For example, a digest byte of 10 becomes "0a" and a byte of 255 becomes
					// "ff".
					sb.Append(b.ToString("x2").ToLower());
				}
				hash = sb.ToString();
			}
			return hash;
		}
		/// <summary>
		/// The fingerprint text is built in a fixed order: picture file name, e-mails, phones,
		/// address, note, each custom field's name then value, then first, middle and last name,
		/// then Male.ToString() ("True" or "False"). Reordering any step changes every stored hash.
		/// </summary>
		private void OnAddClick(object sender, EventArgs e) {
			bool ok;
			string fingerprint = "", val = "";
			//
			ok = true;
			// An edited contact keeps its Id; a new one starts at 0.
			uint id = (contact != null) ? contact.Id : 0;
			// A fresh object replaces the old copy, so nothing from the earlier entry but Id is
			// carried over; every other value comes from the controls.
			contact = new ContactInfo();
			contact.Id = id;
			//
			contact.FirstName = textFirst.Text;
			contact.MiddleName = textMiddle.Text;
			contact.LastName = textLast.Text;
			// The gender is saved as a single flag: true for the male radio, false otherwise.
			contact.Male = radioMale.Checked;
			if (radioDisk.Checked) {
				// Only the file name of the saved photo is kept; OnLoad later looks for that name
				// under pathPhotos to restore disk mode.
				contact.Picture = Path.GetFileName(photo.Save());
			}
			else {
				// The gallery path is reduced to its file name; OnLoad joins it again with
				// pathPictures.
				contact.Picture = Path.GetFileName(picture.Path);
			}
			// The fingerprint starts with the picture name, so changing only the picture changes
			// the hash.
			fingerprint += contact.Picture;
			//
			val = "";
			for (int i = 0; i < listEmails.Items.Count; i++) {
				// The cast works because only strings are ever inserted into the list.
				val += (string) listEmails.Items[i] + "|";				
			}
			// Each entry is followed by '|', so two e-mails are stored as "a@x|b@y|". The trailing
			// separator makes Split yield an empty last element, which OnLoad skips.
			contact.Email = val;
			fingerprint += contact.Email;
			//
			val = "";
			for (int i = 0; i < listNumbers.Items.Count; i++) {
				val += (string) listNumbers.Items[i] + "|";				
			}
			// Phones use the same '|' terminated format as e-mails, for example "555|777|".
			contact.Phone = val;
			fingerprint += contact.Phone;
			//
			val = textAddress.Text;
			// Only leading spaces are removed; trailing spaces and line breaks are kept.
			while (val.Length > 0 && val[0] == ' ')
				val = val.Remove(0, 1);
			// The address as stored is the trimmed text, and that same text enters the
			// fingerprint.
			contact.Address = val;
			fingerprint += contact.Address;
			//
			val = textNote.Text;
			while (val.Length > 0 && val[0] == ' ')
				val = val.Remove(0, 1);
			contact.Note = val;
			fingerprint += contact.Note;
			//
			for (int i = 0; i < listFields.Items.Count; i++) {
				ListViewItem item = listFields.Items[i];
				// Field name and value are appended back to back with no separator, so "ab"+"c"
				// and "a"+"bc" add the same text.
				if (item != null) {
					// SubItems[0] is the item's Text, the field name; SubItems[1] is the value.
					contact.AddField(item.SubItems[0].Text, item.SubItems[1].Text);
					fingerprint += item.SubItems[0].Text;
					fingerprint += item.SubItems[1].Text;
				}
			}
			//
			while (contact.FirstName.Length > 0 && contact.FirstName[0] == ' ')
				contact.FirstName = contact.FirstName.Remove(0, 1);
			// Names are trimmed before the check below, so a name of only spaces counts as empty.
			while (contact.MiddleName.Length > 0 && contact.MiddleName[0] == ' ')
				contact.MiddleName = contact.MiddleName.Remove(0, 1);
			while (contact.LastName.Length > 0 && contact.LastName[0] == ' ')
				contact.LastName = contact.LastName.Remove(0, 1);
			// At least one of first or last name is required; a middle name alone is rejected.
			// Index 0 is the Name tab, so the user lands on the fields to fix. On rejection
			// DialogResult stays unset and the dialog remains open.
			if ((contact.FirstName.Length == 0) && (contact.LastName.Length == 0)) {
				if (Russian) {
					MessageBox.Show("Имя контакта не может быть пустым", "Rentafen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				} else {
					MessageBox.Show("Both first and last names cannot be empty", "Rentafen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				// Even when rejected, contact already holds the object built above, without a
				// computed Hash.
				ok = false;
				tabControl.SelectedIndex = 0;
			}
			//
			if (ok) {
				//
				if (contact.FirstName.Length > 0) {
					// Only the first character is upper-cased with the current culture; the rest
					// is kept as typed, so "ivan" becomes "Ivan" and "oBrien" becomes "OBrien".
					val = "";
					val += contact.FirstName[0];
					val = val.ToUpper();
					contact.FirstName = contact.FirstName.Remove(0, 1);
					contact.FirstName = val + contact.FirstName;
				}
				//
				if (contact.MiddleName.Length > 0) {
					// Middle and last names get the same first-letter rule as the first name.
					val = "";
					val += contact.MiddleName[0];
					val = val.ToUpper();
					contact.MiddleName = contact.MiddleName.Remove(0, 1);
					contact.MiddleName = val + contact.MiddleName;
				}
				//
				if (contact.LastName.Length > 0) {
					val = "";
					val += contact.LastName[0];
					val = val.ToUpper();
					contact.LastName = contact.LastName.Remove(0, 1);
					contact.LastName = val + contact.LastName;
				}
				//
				fingerprint += contact.FirstName;
				// Names enter the fingerprint after trimming and capitalising, so "ivan" and
				// "Ivan" give the same hash.
				fingerprint += contact.MiddleName;
				fingerprint += contact.LastName;
				fingerprint += contact.Male.ToString();
				//
				contact.Hash = Hash(fingerprint);
				// The hash is also written to the trace listeners.
				Trace.WriteLine("HASH: " + contact.Hash);
				//
				DialogResult = DialogResult.OK;
			}
		}
		/// <summary>
		/// Sets every caption that differs between the two languages; the e-mail label and tab text
		/// are the same in both.
		/// </summary>
		private void Translate() {
			// tooltips
			ToolTip ttMale = new ToolTip();
			// The tooltip objects are locals and are not kept on the form after this method
			// returns.
			ToolTip ttFemale = new ToolTip();
			ToolTip ttReset = new ToolTip();
			ToolTip ttZoomIn = new ToolTip();
			ToolTip ttZoomOut = new ToolTip();
			//
			if (String.Compare("RUSSIAN", language, true) == 0) {
				//
				if (edit) {
					// edit picks both the window title and the confirm button caption.
					Text = "Редакция контакта";
					buttonAdd.Text = "Изменить";
				} else {
					Text = "Новый контакт";
					buttonAdd.Text = "Добавить";
				}
				buttonCancel.Text = "Отменить";
				labelFirstName.Text = "Имя";
				labelMiddleName.Text = "Отчество";
				labelLastName.Text = "Фамилия";
				// The phone label reads Number in English here, replacing the designer's "Phone".
				labelNumber.Text = "Номер";
				labelFieldName.Text = "Поле";
				labelFieldValue.Text = "Текст";
				radioProvided.Text = "Из галереи";
				radioDisk.Text = "Мое фото";				
				buttonBrowse.Text = "Открыть...";
				// These indices follow the order in which the tab pages were added: Name, Email,
				// Phone, Address, Notes, Custom, Photo. Reordering the tabs means updating both
				// language branches.
				tabControl.TabPages[0].Text = "Имя";
				tabControl.TabPages[1].Text = "Email";
				tabControl.TabPages[2].Text = "Телефон";
				tabControl.TabPages[3].Text = "Адрес";
				tabControl.TabPages[4].Text = "Заметки";
				tabControl.TabPages[5].Text = "Разное";
				tabControl.TabPages[6].Text = "Фото";
				// tooltips
				ttMale.SetToolTip(pictureMale, "Мужчина");	
				ttFemale.SetToolTip(pictureFemale, "Женщина");
				ttReset.SetToolTip(buttonReset, "Перезагрузить");
				ttZoomIn.SetToolTip(buttonZoomIn, "Увеличить");
				ttZoomOut.SetToolTip(buttonZoomOut, "Уменьшить");
			} else {
				//
				if (edit) {
					// English captions are applied in every case but Russian, overwriting the
					// designer texts.
					Text = "Edit contact";
					buttonAdd.Text = "Save";
				} else {
					Text = "New contact";
					buttonAdd.Text = "Add";
				}
				buttonCancel.Text = "Cancel";
				labelFirstName.Text = "First name";
				labelMiddleName.Text = "Middle name";
				labelLastName.Text = "Last name";
				labelNumber.Text = "Number";
				labelFieldName.Text = "Field";
				labelFieldValue.Text = "Value";
				radioProvided.Text = "From gallery";
				radioDisk.Text = "My picture";
				buttonBrowse.Text = "Browse...";
				tabControl.TabPages[0].Text = "Name";
				tabControl.TabPages[1].Text = "Email";
				tabControl.TabPages[2].Text = "Phone";
				tabControl.TabPages[3].Text = "Address";
				tabControl.TabPages[4].Text = "Notes";
				tabControl.TabPages[5].Text = "Custom";
				tabControl.TabPages[6].Text = "Photo";
				// tooltips
				ttMale.SetToolTip(pictureMale, "Male");	
				ttFemale.SetToolTip(pictureFemale, "Female");
				ttReset.SetToolTip(buttonReset, "Reset");
				ttZoomIn.SetToolTip(buttonZoomIn, "Zoom in");
				ttZoomOut.SetToolTip(buttonZoomOut, "Zoom out");
			}
		}
		private void OnLoad(object sender, EventArgs e) {
			// One counter is shared by the e-mail, phone and field loops below.
			int i = 0;
			//
			photo.WorkDirectory = pathPhotos;
			// Work directories are set before any photo is opened or picture selected below.
			picture.WorkDirectory = pathPictures;
			//
			if (edit) {
				// Edit mode without a prior SetContactInfo leaves the controls as designed, with
				// the add and remove buttons still enabled.
				if (contact != null) {
					textFirst.Text = contact.FirstName;
					textMiddle.Text = contact.MiddleName;
					textLast.Text = contact.LastName;
					//
					if (contact.Male) {
						// Both radios are set explicitly so the female button is not left in its
						// designer state.
						radioMale.Checked = true;
						radioFemale.Checked = false;
					} else {
						radioMale.Checked = false;
						radioFemale.Checked = true;
					}
					//
					string emails = contact.Email;
					// "a@x|b@y|" splits into "a@x", "b@y" and "". The local array shadows the
					// control of the same name, so the control is reached through this.
					string[] listEmails = emails.Split('|');
					this.listEmails.Items.Clear();
					for (i = 0; i < listEmails.Length; i++) {
						// At most six entries are read. The count is by split position, so empty
						// pieces also use up a slot.
						if (i == 6) break;
						// Empty pieces, such as the last one after the trailing '|', are skipped.
						if (listEmails[i].Length > 0)
							this.listEmails.Items.Insert(this.listEmails.Items.Count, listEmails[i]);
					}
					// The handlers are called with null arguments only to bring the add and remove
					// buttons in line with the refilled lists.
					OnEmailChange(null, null);
					OnSelectedEmailChange(null, null);
					// Entry is closed once six addresses are shown, matching the limit in
					// OnAddEmailClick.
					textNewEmail.Enabled = (this.listEmails.Items.Count < 6);
					//
					string numbers = contact.Phone;
					// Same parsing and six-slot limit as for the e-mails.
					string[] listNumbers = numbers.Split('|');
					this.listNumbers.Items.Clear();
					for (i = 0; i < listNumbers.Length; i++) {
						if (i == 6) break;
						if (listNumbers[i].Length > 0)
							this.listNumbers.Items.Insert(this.listNumbers.Items.Count, listNumbers[i]);
					}
					OnNumberChange(null, null);
					OnSelectedNumberChange(null, null);
					// Entry is closed at six numbers, matching OnAddNumber.
					textNewNumber.Enabled = (this.listNumbers.Items.Count < 6);
					//
					textAddress.Text = contact.Address;
					textNote.Text = contact.Note;
					// Reused by ref while reading each custom field.
					string field = "", fvalue = "";
					listFields.Items.Clear();
					for (i = 0; i < contact.FieldCount; i++) {
						contact.GetField(i, ref field, ref fvalue);
						// Name goes in the item text and value in the first subitem, the layout
						// OnAddClick reads back.
						ListViewItem item = new ListViewItem();
						if (item != null) {
							item.Text = field;
							item.SubItems.Add(fvalue);
							this.listFields.Items.Insert(this.listFields.Items.Count, item);
						}
					}
					// With nothing selected after the refill, this disables delete, up and down.
					OnFieldSelectionChange(null, null);
					// A file of that name in the photos directory means the picture came from
					// disk, so disk mode and zoom controls are restored. Otherwise the name is
					// looked up in the gallery.
					if (File.Exists(pathPhotos + "\\" + contact.Picture)) {
						picture.Visible = false;
						photo.Visible = true;
						radioDisk.Checked = true;
						radioProvided.Checked = false;
						buttonBrowse.Enabled = true;
						buttonReset.Enabled = true;
						buttonZoomIn.Enabled = true;
						buttonZoomOut.Enabled = true;
						// The file is opened only after the photo control is visible and zoom is
						// enabled.
						photo.OpenImage(pathPhotos + "\\" + contact.Picture);
					} else {
						// An empty Picture name makes the test above check the directory path
						// itself, which File.Exists reports as false, so this gallery branch is
						// taken.
						picture.Visible = true;
						photo.Visible = false;
						radioDisk.Checked = false;
						radioProvided.Checked = true;
						buttonBrowse.Enabled = false;
						buttonReset.Enabled = false;
						buttonZoomIn.Enabled = false;
						buttonZoomOut.Enabled = false;
						picture.SelectPicture(Path.Combine(pathPictures, contact.Picture));
					}
				}
			} else {
				// In new mode the add and remove buttons start disabled until text is typed or an
				// item is checked.
				buttonAddEmail.Enabled = false;
				buttonRemoveEmail.Enabled = false;
				buttonAddNumber.Enabled = false;
				buttonRemoveNumber.Enabled = false;
			}
			// Runs last because the title and the Add/Save caption depend on edit.
			Translate();
		}
		private void OnEmailChange(object sender, EventArgs e) {
			// Add is enabled only for non-empty text that is not already listed. Leading spaces
			// and '|' are ignored and the comparison ignores case.
			bool bchange = false;
			string ntext = textNewEmail.Text;
			//
			while (ntext.Length > 0 && (ntext[0] == ' ' || ntext[0] == '|'))
				ntext = ntext.Remove(0, 1);
			//
			if (ntext.Length > 0) {
				bchange = true;
				for (int i = 0; i < listEmails.Items.Count; i++) {
					// For example, "Bob@x" typed while "bob@x" is listed keeps Add disabled.
					if (String.Compare(ntext, (string) listEmails.Items[i], true) == 0)
						bchange = false;
				}
			}
			if (bchange)
				buttonAddEmail.Enabled = true;
			else
				buttonAddEmail.Enabled = false;
		}
		private void OnAddEmailClick(object sender, EventArgs e) {
			string email = textNewEmail.Text;
			// Clearing the box raises TextChanged, so OnEmailChange disables Add again.
			textNewEmail.Text = "";
			while (email.Length > 0 && (email[0] == ' ' || email[0] == '|'))
				email = email.Remove(0, 1);
			// '|' separates entries in the stored Email string, so it is removed everywhere in the
			// address, not only at the front. The index steps back so the character moved into
			// slot i is also checked.
			for (int i = 0; i < email.Length; i++) {
				if (email[i] == '|') {
					email = email.Remove(i, 1);
					// With "a||b", the pipe at 1 is removed to give "a|b", i steps back and the
					// next pipe is removed, giving "ab".
					i--;
				}
			}
			// Text made only of spaces and '|' adds nothing.
			if (email.Length > 0) {
				// Inserting at Count appends. No duplicate check is made here; OnEmailChange's
				// button state guards it.
				listEmails.Items.Insert(listEmails.Items.Count, email);
				//
				if (listEmails.Items.Count >= 6) {
					textNewEmail.Enabled = false;
				}
			}
			// Focus returns to the box so the next address can be typed at once.
			textNewEmail.Focus();
		}
		private void OnSelectedEmailChange(object sender, EventArgs e) {
			// Remove is offered while any item is checked, not merely selected.
			if (listEmails.CheckedItems.Count > 0)
				buttonRemoveEmail.Enabled = true;
			else
				buttonRemoveEmail.Enabled = false;
		}
		private void OnRemoveEmails(object sender, EventArgs e) {
			// Always takes element 0, because CheckedItems shrinks with each removal.
			while (listEmails.CheckedItems.Count > 0) {
				listEmails.Items.Remove(listEmails.CheckedItems[0]);
			}
			// Removing items reopens entry once fewer than six remain.
			if (listEmails.Items.Count < 6) {
				textNewEmail.Enabled = true;
			}
			// Nothing is checked after the loop, so Remove is turned off.
			buttonRemoveEmail.Enabled = false;
		}
		private void OnNumberChange(object sender, EventArgs e) {
			// The raw text is compared, without trimming but ignoring case, so " 555" and "555"
			// count as different here.
			bool bchange = false;
			//
			if (textNewNumber.Text.Length > 0) {
				bchange = true;
				for (int i = 0; i < listNumbers.Items.Count; i++) {
					if (String.Compare(textNewNumber.Text, (string)listNumbers.Items[i], true) == 0)
						bchange = false;
				}
			}
			if (bchange)
				buttonAddNumber.Enabled = true;
			else
				buttonAddNumber.Enabled = false;
		}
		private void OnAddNumber(object sender, EventArgs e) {
			string number = textNewNumber.Text;
			// Clearing the box raises TextChanged, which disables Add through OnNumberChange.
			textNewNumber.Text = "";
			// '|' is removed before leading spaces are trimmed, so " |55" ends up as "55".
			for (int i = 0; i < number.Length; i++) {
				if (number[i] == '|') {
					number = number.Remove(i, 1);
					i--;
				}
			}
			while (number.Length > 0 && number[0] == ' ')
				number = number.Remove(0, 1);
			// A number made only of spaces and '|' adds nothing.
			if (number.Length > 0) {
				listNumbers.Items.Insert(listNumbers.Items.Count, number);
				//
				if (listNumbers.Items.Count >= 6) {
					// The sixth number closes entry, as with e-mails.
					textNewNumber.Enabled = false;
				}
			}
			textNewNumber.Focus();
		}
		private void OnSelectedNumberChange(object sender, EventArgs e) {
			if (listNumbers.CheckedItems.Count > 0)
				buttonRemoveNumber.Enabled = true;
			else
				buttonRemoveNumber.Enabled = false;
		}
		private void OnRemoveNumber(object sender, EventArgs e) {
			while (listNumbers.CheckedItems.Count > 0) {
				listNumbers.Items.Remove(listNumbers.CheckedItems[0]);
			}
			if (listNumbers.Items.Count < 6) {
				textNewNumber.Enabled = true;
			}
			buttonRemoveNumber.Enabled = false;
		}
		private void OnDiskPhotoChange(object sender, EventArgs e) {
			// Only radioDisk raises this, but choosing Provided unchecks it and so also fires it.
			if (radioDisk.Checked) {
				buttonBrowse.Enabled = true;
				buttonReset.Enabled = true;
				buttonZoomIn.Enabled = true;
				buttonZoomOut.Enabled = true;
				// Photo and gallery controls share position and size, so exactly one of them is
				// shown.
				photo.Visible = true;
				picture.Visible = false;
			} else {
				buttonBrowse.Enabled = false;
				buttonReset.Enabled = false;
				buttonZoomIn.Enabled = false;
				buttonZoomOut.Enabled = false;
				picture.Visible = true;
				photo.Visible = false;
			}
		}
		private void OnBrowsePhoto(object sender, EventArgs e) {
			//
			dialogOpenFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			if (dialogOpenFile.ShowDialog() == DialogResult.OK) {
				// A cancelled dialog leaves the current photo as it was.
				photo.OpenImage(dialogOpenFile.FileName);
			}
		}
		private void OnResetPhoto(object sender, EventArgs e) {
			// Both zoom buttons are turned back on without reading photo.Zoom.
			photo.Reset();
			buttonZoomIn.Enabled = true;
			buttonZoomOut.Enabled = true;
		}
		private void OnPhotoZoomIn(object sender, EventArgs e) {
			// Zoom moves in steps of 10 within 10 to 200, starting from the designer value of 100.
			if (photo.Zoom < 200) {
				photo.Zoom += 10;
				buttonZoomOut.Enabled = true;
			}
			// From 190 a click gives 200 and disables Zoom In; from 100 it gives 110 and both stay
			// on.
			if (photo.Zoom >= 200)
				buttonZoomIn.Enabled = false;
			else
				buttonZoomIn.Enabled = true;
		}
		private void OnPhotoZoomOut(object sender, EventArgs e) {
			// From 20 a click gives 10 and disables Zoom Out; at 10 nothing changes.
			if (photo.Zoom > 10) {
				photo.Zoom -= 10;
				buttonZoomIn.Enabled = true;
			}
			if (photo.Zoom <= 10)
				buttonZoomOut.Enabled = false;
			else
				buttonZoomOut.Enabled = true;
		}
		private void OnFieldNameChange(object sender, EventArgs e) {
			// Same test as OnFieldValueChange: both boxes need text left after stripping leading
			// spaces.
			string field = textFieldName.Text;
			string value = textFieldValue.Text;
			//
			while (field.Length > 0 && field[0] == ' ')
				field = field.Remove(0, 1);
			while (value.Length > 0 && value[0] == ' ')
				value = value.Remove(0, 1);
			//
			if (field.Length > 0 && value.Length > 0)
				buttonAddField.Enabled = true;
			else
				buttonAddField.Enabled = false;
		}
		private void OnFieldValueChange(object sender, EventArgs e) {
			// Runs on every edit of the value box, so Add follows both boxes as either changes.
			string field = textFieldName.Text;
			string value = textFieldValue.Text;
			//
			while (field.Length > 0 && field[0] == ' ')
				field = field.Remove(0, 1);
			while (value.Length > 0 && value[0] == ' ')
				value = value.Remove(0, 1);
			//
			if (field.Length > 0 && value.Length > 0)
				buttonAddField.Enabled = true;
			else
				buttonAddField.Enabled = false;
		}
		private void OnAddField(object sender, EventArgs e) {
			string field = textFieldName.Text;
			string value = textFieldValue.Text;
			//
			while (field.Length > 0 && field[0] == ' ')
				field = field.Remove(0, 1);
			while (value.Length > 0 && value[0] == ' ')
				value = value.Remove(0, 1);
			//
			if (field.Length > 0 && value.Length > 0) {
				// Clearing both boxes raises their change handlers, which disable Add.
				textFieldName.Text = "";
				textFieldValue.Text = "";
				//				
				ListViewItem item = new ListViewItem();
				// Trimmed text is stored and names are not checked for duplicates, so a repeated
				// name becomes a separate field.
				item.Text = field;
				item.SubItems.Add(value);
				// The new item is appended, and the selection is not changed, so the move buttons
				// keep their state.
				listFields.Items.Insert(listFields.Items.Count, item);
			}
		}
		private void OnFieldSelectionChange(object sender, EventArgs e) {
			if (listFields.SelectedItems.Count > 0) {
				buttonDeleteField.Enabled = true;
				// Up is offered only when the item is not first, and down only when it is not
				// last. OnMoveFieldUp and OnMoveFieldDown rely on this and do no bounds checks.
				if ((listFields.SelectedItems[0].Index == 0) && (listFields.Items.Count == 1)) {
					buttonDownField.Enabled = false;
					buttonUpField.Enabled = false;
				} else if (listFields.SelectedItems[0].Index == 0) {
					buttonDownField.Enabled = true;
					buttonUpField.Enabled = false;
				} else if (listFields.SelectedItems[0].Index == (listFields.Items.Count - 1)) {
					buttonDownField.Enabled = false;
					buttonUpField.Enabled = true;
				} else {
					buttonDownField.Enabled = true;
					buttonUpField.Enabled = true;
				}
			} else {
				buttonDeleteField.Enabled = false;
				buttonDownField.Enabled = false;
				buttonUpField.Enabled = false;
			}
		}
		private void OnFieldDelete(object sender, EventArgs e) {
			if (listFields.SelectedItems.Count > 0) {
				// MultiSelect is off, so at most one item is selected and only that one is
				// removed.
				listFields.Items.Remove(listFields.SelectedItems[0]);
			}
		}
		private void OnMoveFieldUp(object sender, EventArgs e) {
			if (listFields.SelectedItems.Count > 0) {
				ListViewItem item = listFields.SelectedItems[0];
				// The index is read before Remove. Reinserting at index - 1 puts the item one
				// place higher.
				int index = listFields.SelectedItems[0].Index;
				listFields.Items.Remove(listFields.SelectedItems[0]);
				// With A,B,C and C selected, index 2 is read, removal gives A,B and inserting at 1
				// gives A,C,B.
				listFields.Items.Insert(index - 1, item);
			}
		}
		private void OnMoveFieldDown(object sender, EventArgs e) {
			if (listFields.SelectedItems.Count > 0) {
				ListViewItem item = listFields.SelectedItems[0];
				// With A,B,C and B selected, removing B gives A,C, and inserting at index 2 gives
				// A,C,B.
				int index = listFields.SelectedItems[0].Index;
				listFields.Items.Remove(listFields.SelectedItems[0]);
				listFields.Items.Insert(index + 1, item);
			}
		}
		/// <summary>
		/// Handles zoom changes raised by the photo control itself. Only the exact bounds 200 and
		/// 10 disable a button.
		/// </summary>
		private void OnPhotoNewZoom(Int16 zoom) {
			// The click handlers set the same states at these bounds, so both paths agree.
			if (zoom == 200) {
				buttonZoomIn.Enabled = false;
				buttonZoomOut.Enabled = true;
			} else if (zoom == 10) {
				buttonZoomIn.Enabled = true;
				buttonZoomOut.Enabled = false;
			} else {
				buttonZoomIn.Enabled = true;
				buttonZoomOut.Enabled = true;
			}
		}
		private void OnEmailKeyDown(object sender, KeyEventArgs e) {
			// Enter adds only while the button is enabled, so the empty and duplicate rules of
			// OnEmailChange still apply.
			if ((e.KeyCode == Keys.Enter) && (buttonAddEmail.Enabled == true)) {
				OnAddEmailClick(null, null);
				textNewEmail.Focus();
			}
		}
		private void OnPhoneKeyDown(object sender, KeyEventArgs e) {
			// Enter follows the same rule as the Add button, through OnNumberChange's state.
			if ((e.KeyCode == Keys.Enter) && (buttonAddNumber.Enabled == true)) {
				OnAddNumber(null, null);
				textNewNumber.Focus();
			}
		}
		private void OnValueKeyDown(object sender, KeyEventArgs e) {
			// Only the value box handles Enter; Enter in the name box adds nothing.
			if ((e.KeyCode == Keys.Enter) && (buttonAddField.Enabled == true)) {
				OnAddField(null, null);
				// Focus returns to the name box so the next pair can be typed straight away.
				textFieldName.Focus();
			}
		}
	}
}
