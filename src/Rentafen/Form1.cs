using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Contact;

namespace Rentafen
{
    /// <summary>
    /// Main window: the contact list on the left, the card of the selected contact on the right
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Settings kept in the registry
        /// </summary>
        SettingsManager settings = new SettingsManager();
        /// <summary>
        /// License, created on load
        /// </summary>
        License license = null;
        /// <summary>
        /// Reads and writes database.xml
        /// </summary>
        ContactManager manager = new ContactManager();
        /// <summary>
        /// Chooses the list icon of a contact
        /// </summary>
        Helper helper = new Helper();
        /// <summary>
        /// Contacts, their ids and their hashes
        /// </summary>
        List<ContactInfo> contacts = new List<ContactInfo>();
        List<uint> contactIds = new List<uint>();
        Dictionary<string, uint> dictionary = new Dictionary<string, uint>();
        /// <summary>
        /// Command line arguments
        /// </summary>
        List<string> arguments = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            for (int i = 0; i < 16; i++)
            {
                imageContacts.Images.Add(Properties.Resources.GetBitmap("contact" + i));
            }
        }

        /// <summary>
        /// Command line arguments; the first one, when it names an existing file, is imported on
        /// load
        /// </summary>
        public List<string> Arguments
        {
            get { return arguments; }
            set { arguments = value; }
        }

        bool Russian
        {
            get { return (String.Compare(settings.Language, "RUSSIAN", true) == 0); }
        }

        /// <summary>
        /// Selected contact, or null
        /// </summary>
        ContactInfo SelectedContact
        {
            get
            {
                if (listContacts.SelectedItems.Count > 0)
                    return (ContactInfo)listContacts.SelectedItems[0].Tag;
                return null;
            }
        }

        /// <summary>
        /// Load form: settings, folders, license and contacts
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnLoad(object sender, EventArgs e)
        {
            settings.Load();
            settings.PathDatabase = CreateFolder(settings.PathDatabase, "Database");
            settings.PathPhotos = CreateFolder(settings.PathPhotos, "Photos");
            settings.PathPictures = CreateFolder(settings.PathPictures, "Pictures");

            license = new License();
            license.ReadLicenseInformation();

            manager.WorkDirectory = settings.PathDatabase;
            manager.Load(ref contacts, ref contactIds, ref dictionary, ref license);

            if (settings.ApplyPosition)
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(settings.X, settings.Y);
            }
            Size = new Size(settings.Width, settings.Height);
            if (settings.Maximized)
                WindowState = FormWindowState.Maximized;
            if (settings.ApplySplitter)
                splitContainer.SplitterDistance = settings.Splitter;

            contactControl.PathPhotos = settings.PathPhotos;
            contactControl.PathPictures = settings.PathPictures;

            Translate();
            FillList(null);

            if (arguments != null && File.Exists(arguments[0]))
                Import(arguments[0]);
        }

        /// <summary>
        /// An empty path becomes the folder beside the executable; the folder is created if missing
        /// </summary>
        string CreateFolder(string path, string folder)
        {
            if (path.Length == 0)
                path = Path.Combine(Application.StartupPath, folder);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Close form: window place, size and splitter are saved
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            Rectangle bounds = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;

            settings.Maximized = (WindowState == FormWindowState.Maximized);
            settings.X = bounds.X;
            settings.Y = bounds.Y;
            settings.Width = bounds.Width;
            settings.Height = bounds.Height;
            settings.Splitter = splitContainer.SplitterDistance;
            settings.Save();
        }

        /// <summary>
        /// Fills the list in the chosen order and selects the given contact
        /// </summary>
        void FillList(ContactInfo select)
        {
            List<ContactInfo> sorted = new List<ContactInfo>(contacts);
            sorted.Sort(CompareContacts);

            listContacts.BeginUpdate();
            listContacts.Items.Clear();
            foreach (ContactInfo info in sorted)
            {
                ListViewItem item = listContacts.Items.Add(GetListName(info),
                    helper.GetImageIndex(info.Male, info.Email.Length > 0, info.Phone.Length > 0, info.Address.Length > 0));
                item.Tag = info;
                item.Selected = (info == select);
            }
            listContacts.EndUpdate();

            menuSortFirst.Checked = (settings.SortBy != "L");
            menuSortLast.Checked = (settings.SortBy == "L");
            menuAscending.Checked = (settings.Sort != "D");
            menuDescending.Checked = (settings.Sort == "D");

            OnSelectedContactChange(null, null);
        }

        string GetListName(ContactInfo info)
        {
            if (settings.SortBy == "L")
                return (info.LastName + " " + info.FirstName).Trim();
            return (info.FirstName + " " + info.LastName).Trim();
        }

        int CompareContacts(ContactInfo a, ContactInfo b)
        {
            int result = String.Compare(GetListName(a), GetListName(b), true);
            return (settings.Sort == "D") ? -result : result;
        }

        /// <summary>
        /// Selected contact changes handler: the card shows the contact or the default page
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnSelectedContactChange(object sender, EventArgs e)
        {
            ContactInfo info = SelectedContact;
            contactControl.SetContactInfo(ref info);
            OnMenuOpening(null, null);
        }

        /// <summary>
        /// Edit, Delete, Copy and Save as picture are enabled only when they apply
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnMenuOpening(object sender, EventArgs e)
        {
            menuEdit.Enabled = contactControl.ContactSet;
            menuDelete.Enabled = contactControl.ContactSet;
            menuSavePicture.Enabled = contactControl.ContactSet;
            menuCopy.Enabled = (contactControl.SelectedCount > 0);
        }

        private void OnContactKeyDown(Keys key)
        {
            OnMenuOpening(null, null);
        }

        /// <summary>
        /// Saves the contacts, then deletes the photos no contact uses any more
        /// </summary>
        void SaveContacts()
        {
            if (manager.Save(ref contacts))
            {
                foreach (string file in Directory.GetFiles(settings.PathPhotos))
                {
                    if (!manager.UsedPhotos.Contains(Path.GetFileName(file)))
                        File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Unlicensed, no more than License.ContactLimit contacts are kept
        /// </summary>
        bool IsLimitReached()
        {
            return (!license.IsLicenseValid() && contacts.Count >= license.ContactLimit);
        }

        void ShowPurchaseMessage()
        {
            PurchaseMessage message;
            if (Russian)
                message = new PurchaseMessage("Превышен лимит", "Незарегистрированная версия Rentafen хранит не более " +
                    license.ContactLimit + " контактов. Купите ключ лицензии, чтобы добавить больше контактов.");
            else
                message = new PurchaseMessage("Limit exceeded", "The unregistered version of Rentafen keeps at most " +
                    license.ContactLimit + " contacts. Purchase a license key to add more contacts.");
            message.ShowDialog(this);
        }

        /// <summary>
        /// Adds a contact under a new id
        /// </summary>
        void AddContact(ContactInfo info)
        {
            info.Id = 0;
            foreach (uint id in contactIds)
            {
                if (id >= info.Id)
                    info.Id = id + 1;
            }
            contacts.Add(info);
            contactIds.Add(info.Id);
            dictionary[info.Hash] = info.Id;
        }

        NewContact CreateContactDialog(bool edit)
        {
            NewContact dialog = new NewContact(Russian);
            dialog.Edit = edit;
            dialog.PathPhotos = settings.PathPhotos;
            dialog.PathPictures = settings.PathPictures;
            dialog.Language = settings.Language;
            return dialog;
        }

        /// <summary>
        /// "New contact" menu handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnNewContact(object sender, EventArgs e)
        {
            if (IsLimitReached())
            {
                ShowPurchaseMessage();
                return;
            }

            NewContact dialog = CreateContactDialog(false);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                ContactInfo info = null;
                dialog.GetContactInfo(ref info);
                AddContact(info);
                SaveContacts();
                FillList(info);
            }
        }

        /// <summary>
        /// "Edit contact" menu handler: the edited contact replaces the selected one
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnEditContact(object sender, EventArgs e)
        {
            ContactInfo info = SelectedContact;
            if (info == null)
                return;

            NewContact dialog = CreateContactDialog(true);
            dialog.SetContactInfo(ref info);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                ContactInfo edited = null;
                dialog.GetContactInfo(ref edited);
                contacts[contacts.IndexOf(info)] = edited;
                dictionary.Remove(info.Hash);
                dictionary[edited.Hash] = edited.Id;
                SaveContacts();
                FillList(edited);
            }
        }

        /// <summary>
        /// "Delete contact" menu handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnDeleteContact(object sender, EventArgs e)
        {
            ContactInfo info = SelectedContact;
            if (info != null)
            {
                contacts.Remove(info);
                contactIds.Remove(info.Id);
                dictionary.Remove(info.Hash);
                SaveContacts();
                FillList(null);
            }
        }

        /// <summary>
        /// "Copy" menu handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnCopy(object sender, EventArgs e)
        {
            contactControl.CopyToClipboard();
        }

        /// <summary>
        /// "Save as picture" menu handler: format, detail and folder are remembered
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnSavePicture(object sender, EventArgs e)
        {
            SavePicture dialog = new SavePicture(Russian);
            dialog.Details = int.Parse(settings.Details);
            dialog.Format = int.Parse(settings.FileFormat);
            dialog.Directory = settings.SaveDirectory;
            dialog.ContactControl = contactControl;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                settings.Details = dialog.Details.ToString();
                settings.FileFormat = dialog.Format.ToString();
                settings.SaveDirectory = dialog.Directory;
            }
        }

        /// <summary>
        /// "Export" menu handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnExport(object sender, EventArgs e)
        {
            ExportWizard wizard = new ExportWizard();
            wizard.Language = settings.Language;
            wizard.Contacts = contacts;
            if (wizard.ShowDialog(this) == DialogResult.OK)
            {
                ExportManager export = new ExportManager();
                export.PhotoPath = settings.PathPhotos;
                export.PicturePath = settings.PathPictures;
                export.Filepath = wizard.Filepath;
                export.IDs = wizard.ExportIds;
                export.Export(ref contacts);
            }
        }

        /// <summary>
        /// "Import" menu handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnImport(object sender, EventArgs e)
        {
            if (dialogImport.ShowDialog(this) == DialogResult.OK)
                Import(dialogImport.FileName);
        }

        /// <summary>
        /// Adds the contacts of a .bsk file whose hash is not known yet, within the license limit
        /// </summary>
        void Import(string filepath)
        {
            ExportManager import = new ExportManager();
            import.PhotoPath = settings.PathPhotos;
            import.PicturePath = settings.PathPictures;

            List<ContactInfo> list = import.ReadImportFile(filepath);
            if (list != null)
            {
                bool limit = false;
                foreach (ContactInfo info in list)
                {
                    if (!dictionary.ContainsKey(info.Hash))
                    {
                        limit = IsLimitReached();
                        if (limit)
                            break;
                        AddContact(info);
                    }
                }
                SaveContacts();
                FillList(SelectedContact);

                if (limit)
                    ShowPurchaseMessage();
            }
        }

        /// <summary>
        /// "License key" menu handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnLicenseKey(object sender, EventArgs e)
        {
            LicenseKey dialog = new LicenseKey(ref license, Russian);
            if (dialog.ShowDialog(this) == DialogResult.OK)
                license.ApplyKey(dialog.LicensedTo, dialog.Key);
        }

        /// <summary>
        /// Sort menu handler: by first or last name, ascending or descending
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnSort(object sender, EventArgs e)
        {
            if (sender == menuSortFirst)
                settings.SortBy = "F";
            else if (sender == menuSortLast)
                settings.SortBy = "L";
            else if (sender == menuAscending)
                settings.Sort = "A";
            else
                settings.Sort = "D";
            FillList(SelectedContact);
        }

        /// <summary>
        /// Language menu handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnLanguage(object sender, EventArgs e)
        {
            settings.Language = (sender == menuRussian) ? "RUSSIAN" : "ENGLISH";
            Translate();
        }

        private void OnExit(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Texts of the main window in the current language
        /// </summary>
        void Translate()
        {
            if (Russian)
            {
                menuFile.Text = "Файл";
                menuNew.Text = "Новый контакт...";
                menuEdit.Text = "Редактировать контакт...";
                menuDelete.Text = "Удалить контакт";
                menuSavePicture.Text = "Сохранить как картинку...";
                menuImport.Text = "Импорт...";
                menuExport.Text = "Экспорт...";
                menuExit.Text = "Выход";
                menuEditTop.Text = "Правка";
                menuCopy.Text = "Копировать";
                menuView.Text = "Вид";
                menuSortFirst.Text = "Сортировать по имени";
                menuSortLast.Text = "Сортировать по фамилии";
                menuAscending.Text = "По возрастанию";
                menuDescending.Text = "По убыванию";
                menuHelp.Text = "Помощь";
                menuLicense.Text = "Ключ лицензии...";
                dialogImport.Title = "Импорт контактов";
                dialogImport.Filter = "Rentafen файлы|*.bsk";
            }
            else
            {
                menuFile.Text = "File";
                menuNew.Text = "New contact...";
                menuEdit.Text = "Edit contact...";
                menuDelete.Text = "Delete contact";
                menuSavePicture.Text = "Save as picture...";
                menuImport.Text = "Import...";
                menuExport.Text = "Export...";
                menuExit.Text = "Exit";
                menuEditTop.Text = "Edit";
                menuCopy.Text = "Copy";
                menuView.Text = "View";
                menuSortFirst.Text = "Sort by first name";
                menuSortLast.Text = "Sort by last name";
                menuAscending.Text = "Ascending";
                menuDescending.Text = "Descending";
                menuHelp.Text = "Help";
                menuLicense.Text = "License key...";
                dialogImport.Title = "Import contacts";
                dialogImport.Filter = "Rentafen files|*.bsk";
            }
            menuEnglish.Checked = !Russian;
            menuRussian.Checked = Russian;
            contactControl.Russian = Russian;
        }
    }
}
