/*
 * A two-page export dialog: the first page picks a file format, the second picks contacts from a
 * checked list. OnLoad reads the Language and Contacts values, so the caller must set both before
 * the form is shown. OnLoad localizes the texts, builds a display name for each contact, sorts the
 * names, and fills the list box together with the parallel listIds list. Next moves from the
 * format page to the contacts page; on the contacts page it asks for a file path. After the user
 * confirms, it collects the checked ids into ExportIds, stores Filepath and sets DialogResult to
 * OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Contact;

namespace Rentafen
{
    /// <summary>
    /// Exporting wizard
    /// </summary>
    public partial class ExportWizard : Form
    {
        /// <summary>
        /// Wizard pages
        /// </summary>
        enum Page
        {
            /// <summary>
            /// Format is the first page; OnLoad always starts the wizard here.
            /// </summary>
            Format,
            Contacts
        }

        /// <summary>
        /// Current page
        /// </summary>
        Page currentPage;
        /// <summary>
        /// Path to a new export file
        /// </summary>
        string filepath = "";
        /// <summary>
        /// Current langauge
        /// </summary>
        string language = "";
        /// <summary>
        /// Ids of all contacts
        /// </summary>
        List<uint> listIds = new List<uint>();
        /// <summary>
        /// Ids of selected contacts
        /// </summary>
        List<uint> listExportIds = new List<uint>();

        /// <summary>
        /// Constructor
        /// </summary>
        public ExportWizard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter has no getter, and only OnLoad reads the value. Any value other than
        /// "RUSSIAN" in any letter case gives the English texts.
        /// </summary>
        public string Language
        {
            set 
            {
                language = value;
            }
        }

        /// <summary>
        /// Get filepath
        /// </summary>
        public string Filepath
        {
            get
            {
                return filepath;
            }
        }

        /// <summary>
        /// Contacts
        /// </summary>
        public List<ContactInfo> Contacts
        {
            // The list is kept by reference and only read in OnLoad. If it is null, the contacts
            // page stays empty, so Next can never be enabled there.
            set
            {
                listContacts = value;
            }
        }

        /// <summary>
        /// Ids of export contacts
        /// </summary>
        public List<uint> ExportIds
        {
            // This list is filled only after the user confirms the save dialog. Until then it is
            // empty.
            get
            {
                return listExportIds;
            }
        }

        /// <summary>
        /// List of contacts
        /// </summary>
        List<ContactInfo> listContacts = null;

        /// <summary>
        /// Load form
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnLoad(object sender, EventArgs e)
        {
            if (String.Compare(language, "RUSSIAN", true) == 0)
            {
                Text = "Экспорт контактов";
                buttonBack.Text = "Назад";
                buttonNext.Text = "Вперед";
                linkSelect.Text = "Выбрать всех";
                linkClear.Text = "Очистить выбор";
                labelInst1.Text = "Выберете формат файла";
                labelInst2.Text = "Выберете контакты для экспорта";
                dialogSave.Title = "Экспорт контактов";
                dialogSave.Filter = "Rentafen файлы|*.bsk";
                listBoxFormats.Items.Add("BSK (Rentafen формат)");
            }
            else
            {
                Text = "Export wizard";
                buttonBack.Text = "Back";
                buttonNext.Text = "Next";
                linkSelect.Text = "Select all";
                linkClear.Text = "Clear all";
                dialogSave.Title = "Export contacts";
                dialogSave.Filter = "Rentafen files|*.bsk";
                labelInst1.Text = "Select format of the export file";
                labelInst2.Text = "Select contacts that are to be exported";
                listBoxFormats.Items.Add("BSK (Rentafen format)");
            }
            // Each load adds exactly one format item, so index 0 selects it and the format page
            // always has a selection.
            listBoxFormats.SelectedIndex = 0;

            if (listContacts != null)
            {
                List<ContactList> listNames = new List<ContactList>();
                foreach (ContactInfo info in listContacts)
                {
                    if (info != null)
                    {
                        // The display name has the form "First M. Last". For example, "Anna",
                        // "Maria" and "Smith" give "Anna M. Smith"; an empty middle name gives
                        // "Anna Smith".
                        String name = info.FirstName + " ";
                        if (info.MiddleName.Length > 0)
                        {
                            name += info.MiddleName[0] + ". ";
                        }
                        name += info.LastName;
                        if (name.Length > 0)
                        {
                            ContactList pair = new ContactList();
                            if (pair != null)
                            {
                                pair.Name = name;
                                pair.Id = info.Id;
                                listNames.Add(pair);
                            }
                        }
                    }
                }

                // The list is sorted before filling, so that list box item i and listIds[i] name
                // the same contact. OnNext relies on this index pairing to map checked rows to
                // ids.
                SortNames(ref listNames);
                for (int i = 0; i < listNames.Count; i++)
                {
                    listBoxContacts.Items.Add(listNames[i].Name);
                    listIds.Add(listNames[i].Id);
                }
            }

            currentPage = Page.Format;
            // This applies the visibility for the starting page; without it the designer's initial
            // visibility would stay.
            OnPageChange();
        }

        /// <summary>
        /// Change page
        /// </summary>
        private void OnPageChange()
        {
            // The Contacts case leaves buttonNext.Enabled untouched, so callers that switch to
            // that page must refresh it through OnSelectedContactChange. Returning to Format
            // always re-enables Next.
            switch (currentPage)
            {
                case Page.Format:
                    labelInst1.Visible = true;
                    labelInst2.Visible = false;
                    listBoxFormats.Visible = true;
                    listBoxContacts.Visible = false;
                    buttonBack.Enabled = false;
                    buttonNext.Enabled = true;
                    linkSelect.Visible = false;
                    linkClear.Visible = false;
                    break;
                case Page.Contacts:
                    labelInst2.Visible = true;
                    labelInst1.Visible = false;
                    listBoxContacts.Visible = true;
                    listBoxFormats.Visible = false;
                    buttonBack.Enabled = true;
                    linkSelect.Visible = true;
                    linkClear.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// "Back" button click handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnBack(object sender, EventArgs e)
        {
            // On the format page Back is disabled, so only the Contacts case acts.
            switch (currentPage)
            {
                case Page.Contacts:
                    currentPage = Page.Format;
                    OnPageChange();
                    break;
            }
        }

        /// <summary>
        /// "Next" button click handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnNext(object sender, EventArgs e)
        {
            switch (currentPage)
            {
                case Page.Format:
                    currentPage = Page.Contacts;
                    OnPageChange();
                    // With null arguments the count comes from CheckedItems alone. This disables
                    // Next when no contact is checked yet.
                    OnSelectedContactChange(null, null);
                    break;
                case Page.Contacts:
                    // If the user cancels, the wizard stays on the contacts page and records
                    // neither ids nor a path.
                    if (dialogSave.ShowDialog() == DialogResult.OK)
                    {
                        for (int i = 0; i < listBoxContacts.Items.Count; i++)
                        {
                            if (listBoxContacts.GetItemChecked(i))
                            {
                                // The row index i is used directly on listIds, which works because
                                // of the sorted parallel filling in OnLoad.
                                listExportIds.Add(listIds[i]);
                            }
                        }
                        filepath = dialogSave.FileName;
                        // When the form was opened with ShowDialog, setting DialogResult closes it
                        // and returns OK to the caller.
                        DialogResult = DialogResult.OK;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sort names
        /// </summary>
        /// <param name="names">List of names</param>
        void SortNames(ref List<ContactList> names)
        {
            // Passes swap adjacent out-of-order names by removing and reinserting, and repeat
            // until a pass makes no swap. For example, [Cy, Al, Bo] becomes [Al, Cy, Bo], then
            // [Al, Bo, Cy]; the second pass makes no swap and stops. Equal names are never
            // swapped, so they keep their order. The compare is culture-sensitive and
            // case-sensitive.
            Boolean toSort = false;
            do
            {
                toSort = false;
                for (int i = 0; i < names.Count - 1; i++)
                {
                    if (String.Compare(names[i].Name, names[i + 1].Name) > 0)
                    {
                        ContactList item = names[i];
                        names.RemoveAt(i);
                        names.Insert(i + 1, item);
                        toSort = true;
                    }
                }
            }
            while (toSort);
        }

        /// <summary>
        /// Select all contacts handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnSelectAll(object sender, EventArgs e)
        {
            for (int i = 0; i < listBoxContacts.Items.Count; i++)
            {
                listBoxContacts.SetItemChecked(i, true);
            }

            // Each SetItemChecked raises ItemCheck, which already refreshes Next; this call refreshes
            // it once more for the whole list.
            OnSelectedContactChange(null, null);
        }

        /// <summary>
        /// Clear all contacts handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnClearAll(object sender, EventArgs e)
        {
            for (int i = 0; i < listBoxContacts.Items.Count; i++)
            {
                listBoxContacts.SetItemChecked(i, false);
            }

            // After clearing, the checked count is zero, so this call disables Next.
            OnSelectedContactChange(null, null);
        }

        /// <summary>
        /// Selected contact changes handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnSelectedContactChange(object sender, EventArgs e)
        {
            // For example, with two rows checked, unchecking one gives 2 + 0 - 1 = 1, so Next
            // stays enabled. Unchecking the last row gives 1 - 1 = 0, which disables Next.
            int count = listBoxContacts.CheckedItems.Count;
            // ItemCheck is raised before the check applies, so the new state is counted here.
            ItemCheckEventArgs check = e as ItemCheckEventArgs;
            // Direct calls pass null, so their count is taken from CheckedItems without
            // adjustment.
            if (check != null)
                count += (check.NewValue == CheckState.Checked ? 1 : 0) - (check.CurrentValue == CheckState.Checked ? 1 : 0);
            buttonNext.Enabled = (count > 0);
        }
    }
}
