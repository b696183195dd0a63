/*
 * Runs Form1 and its dialogs as a user would. Each test prepares the database, settings or files
 * through ProgramTest, starts the main window, and calls menu handlers by name with Click. It then
 * checks the list view, the contact card, the saved database and the stored settings. Modal
 * dialogs are driven by the functions given to Answer; each returns false while its dialog isn't
 * shown, and done() must end true. Tests that check stored settings close the form first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Contact;
using Xunit;

namespace Rentafen.Tests
{
    /// <summary>
    /// The main window's commands, run the way a user runs them
    /// </summary>
    public class MainWindowTests : ProgramTest
    {
        [Fact]
        public void StartListsContactsAndKeepsWindowSettings()
        {
            // Ann is male with an email, so her image index is 1. Bea is female with phone and
            // address, so hers is 8 + 6 = 14.
            SaveDatabase(NewInfo("Ann", "Lee", true, "a@x|"), NewInfo("Bea", "Moe", false, "", "123|", "Main St"));
            SetSetting("x", 30);
            SetSetting("y", 40);
            SetSetting("width", 700);
            SetSetting("height", 500);
            SetSetting("splitter", 200);

            Form1 form = Start();
            Assert.Equal(new[] { 1, 14 }, List(form).Items.Cast<ListViewItem>().Select(i => i.ImageIndex));
            Assert.Equal(new Size(700, 500), form.Size);
            Assert.Equal(new Point(30, 40), form.Location);
            SplitContainer split = Get<SplitContainer>(form, "splitContainer");
            Assert.Equal(200, split.SplitterDistance);

            // After start the splitter is moved, so closing must store the new distance, and
            // maximized is False because the window was never maximized.
            split.SplitterDistance = 250;
            form.Close();
            Assert.Equal(250, GetSetting("splitter"));
            Assert.Equal("False", GetSetting("maximized"));
        }

        [Fact]
        public void ASecondStartExitsAtOnce()
        {
            // Starts the built Rentafen.exe under mono twice. The first process gets three seconds
            // to come up, and the second must exit within ten seconds while the first keeps
            // running.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rentafen.exe") + "\"");
            start.UseShellExecute = false;
            using (Process first = Process.Start(start))
            {
                Thread.Sleep(3000);
                using (Process second = Process.Start(start))
                {
                    bool exited = second.WaitForExit(10000);
                    bool running = !first.HasExited;
                    // Both processes are killed before the asserts, so a failure leaves no process
                    // running.
                    foreach (Process process in new[] { first, second })
                        if (!process.HasExited)
                            process.Kill();
                    Assert.True(exited);
                    Assert.True(running);
                }
            }
        }

        [Fact]
        public void SelectedContactShowsItsCard()
        {
            // The red photo must show on the card at (60, 60). The selectable texts come in card
            // order: the full name with two spaces, the email without its trailing |, the phone,
            // the address, the note, then the field name and value.
            MakePicture(Path.Combine(Photos, "p.jpg"), 100, 100, Color.Red);
            ContactInfo info = NewInfo("Ann", "Lee", false, "a@x|", "123|", "Main St", "p.jpg");
            info.Note = "Friend";
            info.AddField("Birthday", "May 1");
            SaveDatabase(info);

            Form1 form = Start();
            ContactControl card = Get<ContactControl>(form, "contactControl");
            // The card holds no contact until a list item is selected.
            Assert.False(card.ContactSet);
            Select(form, 0);
            Assert.True(card.ContactSet);

            using (Bitmap bitmap = new Bitmap(600, 500))
            {
                card.Render(Graphics.FromImage(bitmap));
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(60, 60).ToArgb());
            }
            Assert.Equal(new[] { "Ann  Lee", "a@x", "123", "Main St", "Friend", "Birthday", "May 1" },
                Get<List<Selection>>(card, "selections").Select(s => s.Text));
        }

        [Fact]
        public void SelectAllOnCardThenCopy()
        {
            SaveDatabase(NewInfo("Ann", "Lee", true, "a@x|b@y|", "123|"));
            Form1 form = Start();
            Select(form, 0);
            ContactControl card = Get<ContactControl>(form, "contactControl");
            // Painting the card lays out its selections before the key is sent.
            card.Refresh();

            // With two emails, Ctrl+A selects four texts: the name, each email and the phone. The
            // copy puts both emails on one line, each followed by a space, and Escape clears the
            // selection.
            Call(card, "OnKeyDown", card, new KeyEventArgs(Keys.Control | Keys.A));
            Assert.Equal(4, card.SelectedCount);
            Click(form, "OnCopy");
            Assert.Equal("Ann  Lee\r\na@x b@y \r\n123 ", Clipboard.GetText());

            Call(card, "OnKeyDown", card, new KeyEventArgs(Keys.Escape));
            Assert.Equal(0, card.SelectedCount);
        }

        [Fact]
        public void NewContactIsSavedAndComesBack()
        {
            Form1 form = Start();
            // The names are typed in lower case. The saved contact must have them capitalised,
            // Male false from the Female radio, the email with a trailing |, picture1.png as its
            // picture, one field and a 32-character hash. The list shows the first name, then the
            // last.
            Func<bool> done = Answer(() =>
            {
                NewContact dialog = Shown<NewContact>();
                if (dialog == null)
                    return false;
                Get<TextBox>(dialog, "textFirst").Text = "ann";
                Get<TextBox>(dialog, "textLast").Text = "lee";
                Get<RadioButton>(dialog, "radioFemale").Checked = true;
                Get<TextBox>(dialog, "textNewEmail").Text = "a@x";
                Click(dialog, "OnAddEmailClick");
                Get<TextBox>(dialog, "textFieldName").Text = "Birthday";
                Get<TextBox>(dialog, "textFieldValue").Text = "May 1";
                Click(dialog, "OnAddField");
                Click(dialog, "OnAddClick");
                return true;
            });
            Click(form, "OnNewContact");
            Assert.True(done());

            ContactInfo info = LoadDatabase().Single();
            Assert.Equal("Ann Lee", info.FirstName + " " + info.LastName);
            Assert.False(info.Male);
            Assert.Equal("a@x|", info.Email);
            Assert.Equal("picture1.png", info.Picture);
            Assert.Equal(1, info.FieldCount);
            Assert.Equal(32, info.Hash.Length);
            Assert.Equal("Ann Lee", List(form).Items[0].Text);
        }

        [Fact]
        public void EditReplacesTheContact()
        {
            // The list is sorted by first name, so index 0 is Ann, the second contact saved.
            // Editing her must keep Id 1, her picture and her sex, and change only the last name.
            SaveDatabase(NewInfo("Bob", "Moe"), NewInfo("Ann", "Lee", false, "", "", "", "picture2.png"));
            Form1 form = Start();
            Select(form, 0);
            string first = null;
            Func<bool> done = Answer(() =>
            {
                NewContact dialog = Shown<NewContact>();
                if (dialog == null)
                    return false;
                first = Get<TextBox>(dialog, "textFirst").Text;
                Get<TextBox>(dialog, "textLast").Text = "Smith";
                Click(dialog, "OnAddClick");
                return true;
            });
            Click(form, "OnEditContact");
            Assert.True(done());

            Assert.Equal("Ann", first);
            Assert.Equal(1u, Get<List<ContactInfo>>(form, "contacts").Single(c => c.LastName == "Smith").Id);
            ContactInfo info = LoadDatabase().Single(c => c.FirstName == "Ann");
            Assert.Equal("Smith", info.LastName);
            Assert.Equal("picture2.png", info.Picture);
            Assert.False(info.Male);
        }

        [Fact]
        public void DeleteRemovesTheContactAndItsPhoto()
        {
            // Deleting the selected Ann removes her from the database and from the list, and
            // deletes her photo file as well.
            MakePicture(Path.Combine(Photos, "p.jpg"), 100, 100, Color.Red);
            SaveDatabase(NewInfo("Ann", "Lee", true, "", "", "", "p.jpg"), NewInfo("Bob", "Moe"));
            Form1 form = Start();
            Select(form, 0);
            Click(form, "OnDeleteContact");

            Assert.Equal("Bob", LoadDatabase().Single().FirstName);
            Assert.False(File.Exists(Path.Combine(Photos, "p.jpg")));
            Assert.Equal(1, List(form).Items.Count);
        }

        [Fact]
        public void UnlicensedKeepsEightContacts()
        {
            // Without a licence, nine saved contacts load as eight. New Contact then shows the
            // purchase message titled Limit exceeded, and no contact dialog opens.
            SaveDatabase(Enumerable.Range(0, 9).Select(i => NewInfo("Name" + i, "Last")).ToArray());
            Form1 form = Start();
            Assert.Equal(8, List(form).Items.Count);

            string title = null;
            Func<bool> done = Answer(() =>
            {
                PurchaseMessage message = Shown<PurchaseMessage>();
                if (message == null)
                    return false;
                title = message.Text;
                message.Close();
                return true;
            });
            Click(form, "OnNewContact");
            Assert.True(done());
            Assert.Equal("Limit exceeded", title);
            Assert.Null(Shown<NewContact>());
        }

        [Fact]
        public void LicenseKeyDialogRefusesAWrongKey()
        {
            // The dialog must show the same product number that a fresh License gives, and the
            // wrong key keeps Apply disabled.
            Form1 form = Start();
            string number = null;
            bool apply = true;
            Func<bool> done = Answer(() =>
            {
                LicenseKey dialog = Shown<LicenseKey>();
                if (dialog == null)
                    return false;
                number = Get<TextBox>(dialog, "textNumber").Text;
                Get<TextBox>(dialog, "textOwner").Text = "Tester";
                Get<TextBox>(dialog, "textKey").Text = "A0000000000000000";
                apply = Get<Button>(dialog, "buttonApply").Enabled;
                dialog.Close();
                return true;
            });
            Click(form, "OnLicenseKey");
            Assert.True(done());

            Assert.Equal(new License().ProductNumber, number);
            Assert.False(apply);
        }

        [Fact]
        public void SaveContactAsPicture()
        {
            SaveDatabase(NewInfo("Ann", "Lee", true, "a@x|"));
            // With fileformat 1 the dialog must open with JPEG checked. Choosing PNG and moving
            // the quality track to 0 give a grey picture, and when the form closes they are stored
            // back as fileformat 0 and details 0.
            SetSetting("fileformat", "1");
            SetSetting("details", "2");
            Form1 form = Start();
            Select(form, 0);
            Get<ContactControl>(form, "contactControl").Refresh();
            string file = Path.Combine(Folder, "card");
            SavePicture dialog = null;
            Func<bool> done = Answer(() =>
            {
                dialog = Shown<SavePicture>();
                if (dialog == null || !Get<RadioButton>(dialog, "radioJPEG").Checked)
                    return false;
                Get<RadioButton>(dialog, "radioPNG").Checked = true;
                Get<TrackBar>(dialog, "trackQuality").Value = 0;
                // Save is pressed through BeginInvoke so this step returns. The button's handler
                // then opens the file dialog, which the second step answers with the chosen path.
                dialog.BeginInvoke(new Action(Get<Button>(dialog, "buttonSave").PerformClick));
                return true;
            }, () => dialog != null && ChooseFile(Get<SaveFileDialog>(dialog, "dialogFileSave"), file)());
            Click(form, "OnSavePicture");
            Assert.True(done());

            using (Bitmap bitmap = new Bitmap(file + ".png"))
            {
                Color pixel = bitmap.GetPixel(100, 100);
                Assert.True(pixel.R == pixel.G && pixel.G == pixel.B);
            }

            // A directory named taken.png makes writing Cards/taken.png fail. The save shows a
            // message box, recorded as Rentafen, and the dialog is then closed by hand. The stored
            // save directory stays Folder, not Cards.
            Directory.CreateDirectory(Path.Combine(Folder, "Cards", "taken.png"));
            done = Answer(() =>
            {
                dialog = Shown<SavePicture>();
                if (dialog == null)
                    return false;
                dialog.BeginInvoke(new Action(Get<Button>(dialog, "buttonSave").PerformClick));
                return true;
            }, () => dialog != null && ChooseFile(Get<SaveFileDialog>(dialog, "dialogFileSave"), Path.Combine(Folder, "Cards", "taken"))(), CloseMessageBox(), () =>
            {
                dialog.Close();
                return true;
            });
            Click(form, "OnSavePicture");
            Assert.True(done());
            Assert.Equal("Rentafen", Message);
            form.Close();
            Assert.Equal("0", GetSetting("fileformat"));
            Assert.Equal("0", GetSetting("details"));
            Assert.Equal(Folder, GetSetting("savedirectory"));
        }

        [Fact]
        public void ExportWritesTheCheckedContacts()
        {
            SaveDatabase(NewInfo("Ann", "Lee"), NewInfo("Bob", "Moe"));
            Form1 form = Start();
            string file = Path.Combine(Folder, "out.bsk");
            ExportWizard wizard = null;
            // Next must stay disabled with nothing checked, including after Ann is checked and
            // unchecked again. With only Bob checked, the file holds Bob alone.
            bool nextWithNone = true;
            Func<bool> done = Answer(() =>
            {
                wizard = Shown<ExportWizard>();
                if (wizard == null)
                    return false;
                Button next = Get<Button>(wizard, "buttonNext");
                next.PerformClick();
                nextWithNone = next.Enabled;
                CheckedListBox list = Get<CheckedListBox>(wizard, "listBoxContacts");
                list.SetItemChecked(0, true);
                list.SetItemChecked(0, false);
                nextWithNone |= next.Enabled;
                list.SetItemChecked(1, true);
                Get<SaveFileDialog>(wizard, "dialogSave").InitialDirectory = Folder;
                wizard.BeginInvoke(new Action(next.PerformClick));
                return true;
            }, () => wizard != null && ChooseFile(Get<SaveFileDialog>(wizard, "dialogSave"), file)());
            Click(form, "OnExport");
            Assert.True(done());

            Assert.False(nextWithNone);
            Assert.Equal("Bob", new ExportManager().ReadImportFile(file).Single().FirstName);
        }

        [Fact]
        public void ImportFromTheCommandLine()
        {
            // The export is written with the photo, and then the photo is deleted. Starting with
            // the file as the argument must add the contact with its hash and recreate p.jpg from
            // the file.
            MakePicture(Path.Combine(Photos, "p.jpg"), 100, 100, Color.Red);
            ContactInfo info = NewInfo("Ann", "Lee", true, "", "", "", "p.jpg");
            List<ContactInfo> list = new List<ContactInfo> { info };
            ExportManager export = new ExportManager();
            export.PhotoPath = Photos;
            export.Filepath = Path.Combine(Folder, "in.bsk");
            export.IDs = new List<uint> { info.Id };
            export.Export(ref list);
            File.Delete(Path.Combine(Photos, "p.jpg"));

            Form1 form = Start(Path.Combine(Folder, "in.bsk"));
            Assert.Equal(1, List(form).Items.Count);
            Assert.Equal(info.Hash, LoadDatabase().Single().Hash);
            Assert.True(File.Exists(Path.Combine(Photos, "p.jpg")));

            // A second import of the same file adds nothing, because a contact with that hash
            // already exists. A file that isn't an export shows a message box and leaves the list
            // unchanged.
            Call(form, "Import", Path.Combine(Folder, "in.bsk"));
            Assert.Equal(1, List(form).Items.Count);

            File.WriteAllText(Path.Combine(Folder, "text.bsk"), "Not an export");
            Func<bool> done = Answer(CloseMessageBox());
            Call(form, "Import", Path.Combine(Folder, "text.bsk"));
            Assert.True(done());
            Assert.Equal(1, List(form).Items.Count);
        }

        [Fact]
        public void RussianIsRememberedAndReachesTheDialogs()
        {
            // Choosing Russian renames the menus at once and carries over to dialogs opened later.
            // After the form closes, a new start comes up in Russian.
            Form1 form = Start();
            Click(form, "OnLanguage", Get(form, "menuRussian"));
            Assert.Equal("Файл", Get<ToolStripMenuItem>(form, "menuFile").Text);
            string title = null;
            Func<bool> done = Answer(() =>
            {
                NewContact dialog = Shown<NewContact>();
                if (dialog == null)
                    return false;
                title = dialog.Text;
                dialog.Close();
                return true;
            });
            Click(form, "OnNewContact");
            Assert.True(done());
            Assert.Equal("Новый контакт", title);
            form.Close();

            Assert.Equal("Файл", Get<ToolStripMenuItem>(Start(), "menuFile").Text);
        }

        [Fact]
        public void SortByLastNameDescending()
        {
            // Saved in the order Ann, Cid, Bob, the contacts list by first name ascending. Sorting
            // by last name puts the last name first, and descending reverses the order. Closing
            // stores L as sortby and D as sort.
            SaveDatabase(NewInfo("Ann", "Zed"), NewInfo("Cid", "Xu"), NewInfo("Bob", "Young"));
            Form1 form = Start();
            Assert.Equal(new[] { "Ann Zed", "Bob Young", "Cid Xu" }, List(form).Items.Cast<ListViewItem>().Select(i => i.Text));
            Click(form, "OnSort", Get(form, "menuSortLast"));
            Click(form, "OnSort", Get(form, "menuDescending"));
            Assert.Equal(new[] { "Zed Ann", "Young Bob", "Xu Cid" }, List(form).Items.Cast<ListViewItem>().Select(i => i.Text));
            form.Close();
            Assert.Equal("L", GetSetting("sortby"));
            Assert.Equal("D", GetSetting("sort"));
        }
    }
}
