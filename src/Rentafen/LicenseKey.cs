/*
 * Collects an owner name and a license key for a License and checks both as they are typed. The
 * constructor fills the text boxes from the license, and since InitializeComponent has already
 * wired the TextChanged handlers, those assignments run OnOwnerEdit and OnKeyEdit, which set
 * validName and validKey. UpdateControls shows a valid or invalid icon per flag and enables Apply
 * only when both hold. Apply stores the name and upper-cased key for LicensedTo and Key and closes
 * with OK.
 */
namespace Rentafen
{
   using System;
   using System.Drawing;
   using System.Windows.Forms;

   public class LicenseKey : Form
   {
      #region Private Data members
      private License license;
      /// <summary>
      /// Both flags start false, so Apply stays disabled until each field passes its check.
      /// </summary>
      private bool validName;
      private string name = "";
      private string key  = "";
      private Label labelProduct;
      private Label labelOwner;
      private Label labelKey;
      private TextBox textNumber;
      private TextBox textOwner;
      private TextBox textKey;
      private PictureBox pictureName;
      private PictureBox pictureKey;
      private Button buttonCancel;
      private Button buttonApply;
      private PictureBox pictureBox1;
      private bool validKey;
      #endregion

      #region Public Properties
      public string     LicensedTo { get{ return name; } }
      public string     Key        { get{ return key;  } }
      #endregion

      #region Public Constructors
      public LicenseKey(ref License license, bool Russian)
      {
        InitializeComponent();

        this.license = license;
        if(this.	license != null)
        {
          textNumber.Text = this.license.ProductNumber;

          // "-" marks an unset owner or key in the License, so it is not copied into the box.
          if(this.license.LicensedTo != "-")
          { textOwner.Text = this.license.LicensedTo; }

          if(this.license.LicenseKey != "-")
          {   textKey.Text = this.license.LicenseKey; }
        }

        if(Russian == true)
        {
           Text              = "Ключ лицензии";
           labelProduct.Text = "Номер программы";
           labelOwner.Text   = "Имя / организация";
           labelKey.Text     = "Ключ лицензии";
           buttonApply.Text  = "Применить";
           buttonCancel.Text = "Отменить";
        }

        // Covers the case where no handler fired, such as a null license, so the icons and Apply
        // state are still set.
        UpdateControls();
      }
      #endregion

      #region Private Event Handlers
      private void OnOwnerEdit(object sender, EventArgs e)
      {
        if(IsNameValid(textOwner.Text) == true) { validName = true;  }
        else                                    { validName = false; }

        UpdateControls();
      }

      private bool IsNameValid(string name)
      {
        bool valid = false; // Assume that the name is unvalid while it's empty or consists of spaces.

        if(name.Length > 0)
        {
          // A lone "-" is rejected like the license's placeholder; " a" is valid, "   " is not.
          if(name.Length == 1 && name == "-") {}
          else
          {
            name = name.ToUpper();
            for(int i = 0; i < name.Length; i++)
            {
               if(name[i] != ' ') { valid = true; break; }
            }
          }
        }

        return valid;
      }

      private void UpdateControls()
      {
        if(validName == true)
             pictureName.Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Rentafen.Resources.valid.png"));
        else pictureName.Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Rentafen.Resources.invalid.png"));

        if(validKey == true)
             pictureKey.Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Rentafen.Resources.valid.png"));
        else pictureKey.Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Rentafen.Resources.invalid.png"));

        if(validName == true && validKey == true) { buttonApply.Enabled = true; }
        else                                      { buttonApply.Enabled = false; }
      }

      private void OnKeyEdit(object sender, EventArgs e)
      {
        if(license != null)
        {
          // The comparison ignores case, so "abc" matches "ABC". With a null license, validKey
          // keeps its value and nothing is redrawn.
          if(String.Compare(license.GetLicenseKey(), textKey.Text, true) == 0) { validKey = true;  }
          else                                                                 { validKey = false; }

        UpdateControls();
        }
      }
      #endregion

      #region Private Behaviour
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseKey));
          this.labelProduct = new System.Windows.Forms.Label();
          this.labelOwner = new System.Windows.Forms.Label();
          this.labelKey = new System.Windows.Forms.Label();
          this.textNumber = new System.Windows.Forms.TextBox();
          this.textOwner = new System.Windows.Forms.TextBox();
          this.textKey = new System.Windows.Forms.TextBox();
          this.buttonCancel = new System.Windows.Forms.Button();
          this.buttonApply = new System.Windows.Forms.Button();
          this.pictureBox1 = new System.Windows.Forms.PictureBox();
          this.pictureKey = new System.Windows.Forms.PictureBox();
          this.pictureName = new System.Windows
.Forms.PictureBox();
          ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.pictureKey)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.pictureName)).BeginInit();
          this.SuspendLayout();
          // 
          // labelProduct
          // 
          this.labelProduct.AutoSize = true;
          this.labelProduct.Location = new System.Drawing.Point(12, 50);
          this.labelProduct.Name = "labelProduct";
          this.labelProduct.Size = new System.Drawing.Size(95, 15);
          this.labelProduct.TabIndex = 4;
          this.labelProduct.Text = "Product number";
          // 
          // labelOwner
          // 
          this.labelOwner.AutoSize = true;
          this.labelOwner.Location = new System.Drawing.Point(12, 79);
          this.labelOwner.Name = "labelOwner";
          this.labelOwner.Size = new System.Drawing.Size(108, 15);
          this.labelOwner.TabIndex = 5;
          this.labelOwner.Text = "Name or company";
          // 
          // labelKey
          // 
          this.labelKey.AutoSize = true;
          this.labelKey.Location = new System.Drawing.Point(12, 108);
          this.labelKey.Name = "labelKey";
          this.labelKey.Size = new System.Drawing.Size(72, 15);
          this.labelKey.TabIndex = 6;
          this.labelKey.Text = "License key";
          // 
          // textNumber
          // 
          this.textNumber.Enabled = false;
          this.textNumber.Location = new System.Drawing.Point(137, 44);
          this.textNumber.Name = "textNumber";
          this.textNumber.Size = new System.Drawing.Size(154, 21);
          this.textNumber.TabIndex = 3;
          // 
          // textOwner
          // 
          this.textOwner.Location = new System.Drawing.Point(137, 73);
          this.textOwner.MaxLength = 18;
          this.textOwner.Name = "textOwner";
          this.textOwner.Size = new System.Drawing.Size(154, 21);
          this.textOwner.TabIndex = 0;
          this.textOwner.TextChanged += new System.EventHandler(this.OnOwnerEdit);
          // 
          // textKey
          // 
          this.textKey.Location = new System.Drawing.Point(137, 102);
          this.textKey.MaxLength = 18;
          this.textKey.Name = "textKey";
          this.textKey.Size = new System.Drawing.Size(154, 21);
          this.textKey.TabIndex = 1;
          this.textKey.TextChanged += new System.EventHandler(this.OnKeyEdit);
          // 
          // buttonCancel
          // 
          this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.buttonCancel.Location = new System.Drawing.Point(251, 141);
          this.buttonCancel.Name = "buttonCancel";
          this.buttonCancel.Size = new System.Drawing.Size(72, 28);
          this.buttonCancel.TabIndex = 3;
          this.buttonCancel.Text = "Cancel";
          this.buttonCancel.UseVisualStyleBackColor = true;
          // 
          // buttonApply
          // 
          this.buttonApply.Location = new System.Drawing.Point(166, 141);
          this.buttonApply.Name = "buttonApply";
          this.buttonApply.Size = new System.Drawing.Size(81, 28);
          this.buttonApply.TabIndex = 2;
          this.buttonApply.Text = "Apply";
          this.buttonApply.UseVisualStyleBackColor = true;
          this.buttonApply.Click += new System.EventHandler(this.OnApplyButtonClick);
          // 
          // pictureBox1
          // 
          this.pictureBox1.BackColor = System.Drawing.Color.LightSteelBlue;
          this.pictureBox1.Location = new System.Drawing
.Point(-5, -2);
          this.pictureBox1.Name = "pictureBox1";
          this.pictureBox1.Size = new System.Drawing.Size(348, 26);
          this.pictureBox1.TabIndex = 10;
          this.pictureBox1.TabStop = false;
          // 
          // pictureKey
          // 
          this.pictureKey.Location = new System.Drawing
.Point(302, 102);
          this.pictureKey.Name = "pictureKey";
          this.pictureKey.Size = new System.Drawing.Size(20, 20);
          this.pictureKey.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.pictureKey.TabIndex = 7;
          this.pictureKey.TabStop = false;
          // 
          // pictureName
          // 
          this.pictureName.Location = new System.Drawing
.Point(302, 73);
          this.pictureName.Name = "pictureName";
          this.pictureName.Size = new System.Drawing.Size(20, 20);
          this.pictureName.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.pictureName.TabIndex = 6;
          this.pictureName.TabStop = false;
          // 
          // LicenseKey
          // 
          this.BackColor = System.Drawing.Color.White;
          this.ClientSize = new System.Drawing.Size(338, 178);
          this.Controls.Add(this.pictureBox1);
          this.Controls.Add(this.buttonApply);
          this.Controls.Add(this.buttonCancel);
          this.Controls.Add(this.pictureKey);
          this.Controls.Add(this.pictureName);
          this.Controls.Add(this.textKey);
          this.Controls.Add(this.textOwner);
          this.Controls.Add(this.textNumber);
          this.Controls.Add(this.labelKey);
          this.Controls.Add(this.labelOwner);
          this.Controls.Add(this.labelProduct);
          this.Font = new System.Drawing.Font("Arial", 8.5F);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "LicenseKey";
          this.ShowInTaskbar = false;
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
          this.Text = "License key";
          ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.pictureKey)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.pictureName)).EndInit();
          this.ResumeLayout(false);
          this.PerformLayout();
      }

      private void OnApplyButtonClick(object sender, EventArgs e)
      {
        name = textOwner.Text;
        key  = textKey.Text;
        // Upper-casing gives Key one form, matching the case-insensitive check in OnKeyEdit.
        key  = key.ToUpper();

// Setting DialogResult closes a modal dialog with OK. Cancel gets its result from the button's own
// DialogResult.
DialogResult = DialogResult.OK;
      }
      #endregion
   }
}
