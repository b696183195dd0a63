/*
 * Shows a modal dialog where the user picks an image format and a detail level, then renders a
 * contact control to an image and writes it to a file chosen in a save dialog. The caller sets
 * Directory, Details, Format and ContactControl before showing it. OnLoad translates the captions
 * and copies Details and Format into the track bar and radio buttons. OnButtonSave runs from the
 * Save button or from Enter through OnKeyDown. It builds the file filter, suggests a name from the
 * contact and saves the rendered image. On success it writes the chosen format, folder and detail
 * level back into those fields and closes with OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Resources;

namespace Rentafen
{
	/// <summary>
	/// Summary description for SavePicture.
	/// </summary>
	public class SavePicture : System.Windows.Forms.Form
	{
		/// <summary>
		/// Detail level 0..2, one per track position: 0 is the left (Low) end, 2 the right (High)
		/// end; OnLoad clamps it to this range.
		/// </summary>
		private int details = 2;
		/// <summary>
		/// Folder of the last successful save. OnButtonSave passes it to the save dialog only when
		/// it exists, and replaces it with the chosen file's folder after a save.
		/// </summary>
		private string directory = "";
		/// <summary>
		/// Format code: 0 PNG, 1 JPEG, 2 GIF, 3 BMP, matching the switch in OnLoad and the codes
		/// set after a save.
		/// </summary>
		private int format;

		/// <summary>
		/// Picks Russian or English captions and messages; it is set once, in the constructor.
		/// </summary>
		private bool russian = false;
		private Contact.ContactControl contact;
		private System.Windows.Forms.GroupBox groupFormat;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.RadioButton radioBMP;
		private System.Windows.Forms.RadioButton radioGIF;
		private System.Windows.Forms.RadioButton radioJPEG;
		private System.Windows.Forms.RadioButton radioPNG;
		private System.Windows.Forms.GroupBox groupQuality;
		private System.Windows.Forms.TrackBar trackQuality;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.SaveFileDialog dialogFileSave;
		private System.Windows.Forms.Label labelLow;
		private System.Windows.Forms.Label labelMedium;
		private System.Windows.Forms.Label labelHigh;
		/// <summary>
		/// Never assigned in the shown code, so the null check in Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components=null;


		/// <summary>
		/// Read back after an OK result to remember where the last file went; the setter does not
		/// check that the folder exists.
		/// </summary>
		public string Directory
		{
			get { return directory;}
			set { directory = value;}
		}

		/// <summary>
		/// The setter does not clamp; an out-of-range value is corrected when the form loads, so 5
		/// becomes 2.
		/// </summary>
		public int Details
		{
			get { return details;}
			set { details = value;}
		}

		/// <summary>
		/// Like Details, it is clamped only in OnLoad: -1 shows PNG and 7 shows BMP.
		/// </summary>
		public int Format
		{
			get { return format;}
			set { format = value;}
		}

		/// <summary>
		/// Must be set before Save is used, because OnButtonSave reads and renders this control.
		/// </summary>
		public Contact.ContactControl ContactControl
		{
			set { contact = value;}
		}

		/// <summary>
		/// InitializeComponent sets English captions; the flag stored here lets OnLoad replace them
		/// before the form appears.
		/// </summary>
		public SavePicture(bool russian)
		{
			InitializeComponent();

			this.russian = russian;
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Translate controls
			if (russian) // Russian language
			{
				Text = "Сохранить контакт как картинку";
				buttonCancel.Text = "Отменить";
				buttonSave.Text = "Сохранить";
				groupFormat.Text = "Формат файла";	
				groupQuality.Text = "Детальность картинки";	
				dialogFileSave.Title = "Сохранить контакт";
				labelHigh.Text = "Высокая";
				labelMedium.Text = "Средняя";
				labelLow.Text = "Низкая";
			}
			else // English language
			{
				Text = "Save contact as picture";
				buttonCancel.Text = "Cancel";
				buttonSave.Text = "Save";
				groupFormat.Text = "File format";	
				groupQuality.Text = "Image details";	
				dialogFileSave.Title = "Save contact";
				labelHigh.Text = "High";
				labelMedium.Text = "Medium";
				labelLow.Text = "Low";
			}

			// Show initial values
			if (details < 0) details = 0;
			if (details > 2) details = 2;
			// Clamping comes first because the track bar's Maximum is 2 and its Minimum stays at
			// the default 0, and setting Value outside that range throws.
			trackQuality.Value = details;

			if (format < 0) format = 0;
			if (format > 3) format = 3;
			// Each case checks exactly one button, which overrides the designer default of PNG.
			switch(format)
			{
				case 0:
					radioPNG.Checked = true; radioJPEG.Checked = false; radioGIF.Checked = false; radioBMP.Checked = false;
					break;
				case 1:
					radioPNG.Checked = false; radioJPEG.Checked = true; radioGIF.Checked = false; radioBMP.Checked = false;
					break;
				case 2:
					radioPNG.Checked = false; radioJPEG.Checked = false; radioGIF.Checked = true; radioBMP.Checked = false;
					break;
				case 3:
					radioPNG.Checked = false; radioJPEG.Checked = false; radioGIF.Checked = false; radioBMP.Checked = true;
					break;
			}
		}

		/// <summary>
		/// Checks only the part after the last directory separator, so "C:\pics\a?b" fails on the
		/// '?'. An empty path or one ending in a separator returns false.
		/// </summary>
		private bool TestFilename(string path)
		{
			bool result = false;

			if (path.Length > 0)
			{
				int index = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
				if (index != -1) path = path.Remove(0, index + 1);
				if (path.Length > 0)
				{
					// The dialog has ValidateNames turned off, so this check is the only name
					// validation done before saving.
					char[] invalid = System.IO.Path.GetInvalidFileNameChars();
					result = true;
					// Nested scan: the first character found in the invalid set sets false and
					// breaks out of both loops.
					for (int index1 = 0; index1 < path.Length; index1++)
					{
						for (int index2 = 0; index2 < invalid.Length; index2++)
						{
							if (path[index1] == invalid[index2])
							{								
								result = false;
								break;
							}
						}
						if (!result)
							break;
					}
				}
			}
			return result;
		}

		private bool TestFilepath(string path)
		{
			bool result = false;

			// A path without a backslash becomes "", which never exists as a directory, so the
			// result is false.
			int index = path.LastIndexOf('\\');
			if (index != -1)
				path = path.Remove(index);
			else
				path = "";

			if (System.IO.Directory.Exists(path))
				result = true;
			return result;
		}
		
		/// <summary>
		/// The filter and extension follow whichever radio button is checked; BMP is the
		/// fall-through when none of the first three is.
		/// </summary>
		private void OnButtonSave(object sender, System.EventArgs e)
		{
			string filter = "";
			string extension = "";
			if (russian)
			{
				if (radioPNG.Checked)
				{
					filter = "PNG файлы|*.png";
					extension = ".png";
				}
				else if (radioJPEG.Checked)
				{
					filter = "JPEG файлы|*.jpg";
					extension = ".jpg";
				}
				else if (radioGIF.Checked)
				{
					filter = "GIF файлы|*.gif";
					extension = ".gif";
				}
				else
				{
					filter = "BMP файлы|*.bmp";
					extension = ".bmp";
				}
			}
			else
			{
				if (radioPNG.Checked)
				{
					filter = "PNG files|*.png";
					extension = ".png";
				}
				else if (radioJPEG.Checked)
				{
					filter = "JPEG files|*.jpg";
					extension = ".jpg";
				}
				else if (radioGIF.Checked)
				{
					filter = "GIF files|*.gif";
					extension = ".gif";
				}
				else
				{
					filter = "BMP files|*.bmp";
					extension = ".bmp";
				}
			}

			// The remembered folder is used only if it still exists; otherwise the dialog opens in
			// its own default.
			if (System.IO.Directory.Exists(directory))
				dialogFileSave.InitialDirectory = directory;
			dialogFileSave.Filter = filter;

			Contact.ContactInfo info = new Contact.ContactInfo();
			// The control fills info. A name of only spaces, such as " " when both parts are
			// empty, falls back to "picture".
			contact.GetContactInfo(ref info);
			string name = info.FirstName + " " + info.LastName;
			if (name.Trim().Length > 0)
				dialogFileSave.FileName = name;
			else
				dialogFileSave.FileName = "picture";

			// Cancelling the file dialog leaves this form open with no field changed.
			if (dialogFileSave.ShowDialog() == DialogResult.OK)
			{
				// The cast relies on RenderDetails matching track positions 0..2.
				Image image = contact.RenderToImage((Contact.ContactControl.RenderDetails)trackQuality.Value);
				// A null render result ends the handler without a message and leaves the form
				// open.
				if (image != null)
				{
					string filename = dialogFileSave.FileName;
					// "Smith" becomes "Smith.png" when PNG is selected. A typed extension such as
					// "Smith.txt" is kept, and the data is still written in the selected format.
					if (System.IO.Path.GetExtension(filename).Length == 0)
						filename += extension;
					// Validation runs after the extension is appended, so it checks the final
					// name.
					if (TestFilename(filename))
					{
						try
						{
							if (radioPNG.Checked)
							{
								image.Save(filename, System.Drawing.Imaging.ImageFormat.Png);
								// Format, Directory and Details change only here, after a
								// confirmed save, so the caller can read them back to preselect
								// the next session.
								format = 0;
							}
							else if (radioJPEG.Checked)
							{
								image.Save(filename, System.Drawing.Imaging.ImageFormat.Jpeg);
								format = 1;
							}
							else if (radioGIF.Checked)
							{
								image.Save(filename, System.Drawing.Imaging.ImageFormat.Gif);
								format = 2;
							}
							else
							{
								image.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp);
								format = 3;
							}
						}
						catch (Exception)
						{
							// A failed save keeps the dialog open and the previous settings.
							if (russian)
								MessageBox.Show("Не удалось сохранить файл", "Rentafen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							else
								MessageBox.Show("The file could not be saved", "Rentafen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return;
						}
						// The folder comes from the dialog's name rather than the extended one;
						// both share the same folder.
						directory = System.IO.Path.GetDirectoryName(dialogFileSave.FileName);
						details = trackQuality.Value;
						// Setting DialogResult closes this modal form.
						DialogResult = DialogResult.OK;
					}
					else
					{
						string message = "";
						if (russian)
							message = "Имя файла включает нелегальные символы";
						else
							message = "Entered file name contains illegal characters";
						// The form stays open so the user can correct the name and press Save
						// again.
						MessageBox.Show(message, "Rentafen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: the dialog's ValidateNames is false, radioPNG starts checked and the
		/// track starts at 2, and OnLoad then overrides these from Format and Details. KeyDown
		/// handlers are attached to the form, the four radio buttons and the track bar, but not to
		/// the buttons.
		/// </summary>
		private void InitializeComponent(){ 
			
			groupFormat = new GroupBox();
			radioBMP = new RadioButton();
			radioGIF = new RadioButton();
			radioJPEG = new RadioButton();
			radioPNG = new RadioButton();
			pictureBox4 = new PictureBox();
			pictureBox3 = new PictureBox();
			pictureBox2 = new PictureBox();
			pictureBox1 = new PictureBox();
			groupQuality = new GroupBox();
			labelLow = new Label();
			labelMedium = new Label();
			labelHigh = new Label();
			trackQuality = new TrackBar();
			buttonSave = new Button();
			buttonCancel = new Button();
			dialogFileSave = new SaveFileDialog();
			groupFormat.SuspendLayout();
			((ISupportInitialize)pictureBox4).BeginInit();
			((ISupportInitialize)pictureBox3).BeginInit();
			((ISupportInitialize)pictureBox2).BeginInit();
			((ISupportInitialize)pictureBox1).BeginInit();
			groupQuality.SuspendLayout();
			((ISupportInitialize)trackQuality).BeginInit();
			SuspendLayout();
			// 
			// groupFormat
			// 
			groupFormat.Controls.Add(radioBMP);
			groupFormat.Controls.Add(radioGIF);
			groupFormat.Controls.Add(radioJPEG);
			groupFormat.Controls.Add(radioPNG);
			groupFormat.Controls.Add(pictureBox4);
			groupFormat.Controls.Add(pictureBox3);
			groupFormat.Controls.Add(pictureBox2);
			groupFormat.Controls.Add(pictureBox1);
			groupFormat.Location = new Point(12, 13);
			groupFormat.Name = "groupFormat";
			groupFormat.Size = new Size(358, 102);
			groupFormat.TabIndex = 1;
			groupFormat.TabStop = false;
			groupFormat.Text = "File format";
			// 
			// radioBMP
			// 
			radioBMP.AutoSize = true;
			radioBMP.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			radioBMP.Location = new Point(277, 73);
			radioBMP.Name = "radioBMP";
			radioBMP.Size = new Size(49, 18);
			radioBMP.TabIndex = 3;
			radioBMP.Text = "BMP";
			radioBMP.UseVisualStyleBackColor = true;
			radioBMP.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
			// 
			// radioGIF
			// 
			radioGIF.AutoSize = true;
			radioGIF.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			radioGIF.Location = new Point(201, 73);
			radioGIF.Name = "radioGIF";
			radioGIF.Size = new Size(42, 18);
			radioGIF.TabIndex = 2;
			radioGIF.Text = "GIF";
			radioGIF.UseVisualStyleBackColor = true;
			radioGIF.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
			// 
			// radioJPEG
			// 
			radioJPEG.AutoSize = true;
			radioJPEG.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			radioJPEG.Location = new Point(115, 73);
			radioJPEG.Name = "radioJPEG";
			radioJPEG.Size = new Size(52, 18);
			radioJPEG.TabIndex = 1;
			radioJPEG.Text = "JPEG";
			radioJPEG.UseVisualStyleBackColor = true;
			radioJPEG.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
			// 
			// radioPNG
			// 
			radioPNG.AutoSize = true;
			radioPNG.Checked = true;
			radioPNG.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			radioPNG.Location = new Point(36, 73);
			radioPNG.Name = "radioPNG";
			radioPNG.Size = new Size(47, 18);
			radioPNG.TabIndex = 0;
			radioPNG.TabStop = true;
			radioPNG.Text = "PNG";
			radioPNG.UseVisualStyleBackColor = true;
			radioPNG.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
			// 
			// pictureBox4
			// 
			pictureBox4.Image = global::Rentafen.Properties.Resources.bmp;
			pictureBox4.Location = new Point(275, 24);
			pictureBox4.Name = "pictureBox4";
			pictureBox4.Size = new Size(50, 43);
			pictureBox4.TabIndex = 3;
			pictureBox4.TabStop = false;
			// 
			// pictureBox3
			// 
			pictureBox3.Image = global::Rentafen.Properties.Resources.gif;
			pictureBox3.Location = new Point(196, 24);
			pictureBox3.Name = "pictureBox3";
			pictureBox3.Size = new Size(55, 43);
			pictureBox3.TabIndex = 2;
			pictureBox3.TabStop = false;
			// 
			// pictureBox2
			// 
			pictureBox2.Image = global::Rentafen.Properties.Resources.jpeg;
			pictureBox2.Location = new Point(116, 24);
			pictureBox2.Name = "pictureBox2";
			pictureBox2.Size = new Size(52, 43);
			pictureBox2.TabIndex = 1;
			pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			pictureBox1.Image = global::Rentafen.Properties.Resources.png;
			pictureBox1.Location = new Point(34, 24);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(52, 43);
			pictureBox1.TabIndex = 0;
			pictureBox1.TabStop = false;
			// 
			// groupQuality
			// 
			groupQuality.Controls.Add(labelLow);
			groupQuality.Controls.Add(labelMedium);
			groupQuality.Controls.Add(labelHigh);
			groupQuality.Controls.Add(trackQuality);
			groupQuality.Location = new Point(12, 121);
			groupQuality.Name = "groupQuality";
			groupQuality.Size = new Size(358, 92);
			groupQuality.TabIndex = 2;
			groupQuality.TabStop = false;
			groupQuality.Text = "Image details";
			// 
			// labelLow
			// 
			labelLow.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			labelLow.Location = new Point(13, 59);
			labelLow.Name = "labelLow";
			labelLow.Size = new Size(102, 15);
			labelLow.TabIndex = 3;
			labelLow.Text = "Low";
			labelLow.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// labelMedium
			// 
			labelMedium.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			labelMedium.Location = new Point(116, 59);
			labelMedium.Name = "labelMedium";
			labelMedium.Size = new Size(129, 13);
			labelMedium.TabIndex = 2;
			labelMedium.Text = "Medium";
			labelMedium.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// labelHigh
			// 
			labelHigh.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			labelHigh.Location = new Point(249, 59);
			labelHigh.Name = "labelHigh";
			labelHigh.Size = new Size(103, 15);
			labelHigh.TabIndex = 1;
			labelHigh.Text = "High";
			labelHigh.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// trackQuality
			// 
			trackQuality.LargeChange = 1;
			trackQuality.Location = new Point(48, 20);
			trackQuality.Maximum = 2;
			trackQuality.Name = "trackQuality";
			trackQuality.Size = new Size(264, 45);
			trackQuality.TabIndex = 0;
			trackQuality.Value = 2;
			trackQuality.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
			// 
			// buttonSave
			// 
			buttonSave.Font = new Font("Arial", 8.5F);
			buttonSave.Location = new Point(199, 227);
			buttonSave.Name = "buttonSave";
			buttonSave.Size = new Size(81, 27);
			buttonSave.TabIndex = 3;
			buttonSave.Text = "Save";
			buttonSave.UseVisualStyleBackColor = true;
			buttonSave.Click += new System.EventHandler(OnButtonSave);
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Font = new Font("Arial", 8.5F);
			buttonCancel.Location = new Point(289, 227);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(81, 27);
			buttonCancel.TabIndex = 4;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			// 
			// dialogFileSave
			// 
			dialogFileSave.FileName = "contact";
			dialogFileSave.Title = "Save contact";
			dialogFileSave.ValidateNames = false;
			// 
			// SavePicture
			// 
			AutoScaleDimensions = new SizeF(6F, 14F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(382, 263);
			Controls.Add(buttonSave);
			Controls.Add(buttonCancel);
			Controls.Add(groupQuality);
			Controls.Add(groupFormat);
			Font = new Font("Arial", 8.5F);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SavePicture";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Save contact as picture";
			Load += new System.EventHandler(OnLoad);
			KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
			groupFormat.ResumeLayout(false);
			groupFormat.PerformLayout();
			((ISupportInitialize)pictureBox4).EndInit();
			((ISupportInitialize)pictureBox3).EndInit();
			((ISupportInitialize)pictureBox2).EndInit();
			((ISupportInitialize)pictureBox1).EndInit();
			groupQuality.ResumeLayout(false);
			groupQuality.PerformLayout();
			((ISupportInitialize)trackQuality).EndInit();
			ResumeLayout(false);

		}

		/// <summary>
		/// Enter on the form, a radio button or the track bar acts like Save. The handler ignores
		/// its sender and args, so passing null is harmless.
		/// </summary>
		private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Return triggers a save, and it still goes through the same file prompt as the
			// Save button; other keys are ignored here.
			if (e.KeyCode == Keys.Return)
				OnButtonSave(null, null);
		}
	}
}
