/*
 * Drives the contact dialog from its own handlers and fields, reached by reflection through the
 * base class. Open builds a dialog that uses the test's Photos and Pictures folders, loads a
 * contact first when one is given for editing, then shows it. Type and Result do what a user's
 * typing and button presses would. The tests cover refusal of a contact with no first or last
 * name, how names, emails and phones are normalised and hashed, the cap of six emails and phones,
 * and cropping of a photo taken from disk.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Contact;
using Xunit;

namespace Rentafen.Tests
{
    public class NewContactTests : ProgramTest
    {
        /// <summary>
        /// Edit is set before SetContactInfo so the contact is loaded in edit mode. DoEvents lets
        /// queued window messages run before the test reads any control.
        /// </summary>
        NewContact Open(ContactInfo edit = null)
        {
            NewContact dialog = new NewContact(false);
            dialog.PathPhotos = Photos;
            dialog.PathPictures = Pictures;
            if (edit != null)
            {
                dialog.Edit = true;
                dialog.SetContactInfo(ref edit);
            }
            dialog.Show();
            Application.DoEvents();
            return dialog;
        }

        /// <summary>
        /// Click passes a null sender and EventArgs.Empty to OnAddClick. GetContactInfo then fills
        /// info, which starts as null, through its ref parameter.
        /// </summary>
        static ContactInfo Result(NewContact dialog)
        {
            Click(dialog, "OnAddClick");
            ContactInfo info = null;
            dialog.GetContactInfo(ref info);
            return info;
        }

        /// <summary>
        /// The text only reaches the dialog's lists once the named add handler runs, so setting
        /// Text alone is not enough.
        /// </summary>
        static void Type(NewContact dialog, string box, string text, string handler)
        {
            Get<TextBox>(dialog, box).Text = text;
            Click(dialog, handler);
        }

        [Fact]
        public void BothNamesEmptyIsRefusedWithAMessage()
        {
            NewContact dialog = Open();
            Get<TextBox>(dialog, "textMiddle").Text = "Quincy";
            // Answer is started before the click because the message box is modal and Click does
            // not return until it is closed. The timer closes it, and done() reports whether that
            // happened in time.
            Func<bool> done = Answer(CloseMessageBox());
            Click(dialog, "OnAddClick");
            Assert.True(done());
            // The box's title must be the expected one. DialogResult.None shows the dialog stayed
            // open after the refusal.
            Assert.Equal("Rentafen", Message);
            Assert.Equal(DialogResult.None, dialog.DialogResult);
        }

        [Fact]
        public void NamesAreCapitalisedSeparatorsRemovedAndHashedInFixedOrder()
        {
            NewContact dialog = Open();
            // Worked example: "  ivan" becomes "Ivan" and "oBrien" becomes "OBrien", so only
            // leading blanks are trimmed and only the first letter is changed.
            Get<TextBox>(dialog, "textFirst").Text = "  ivan";
            Get<TextBox>(dialog, "textLast").Text = "oBrien";
            // " |a|b@x" is stored as "ab@x|". Blanks and "|" are removed from the entry, and each
            // stored entry ends with one "|".
            Type(dialog, "textNewEmail", " |a|b@x", "OnAddEmailClick");
            Type(dialog, "textNewNumber", " |55", "OnAddNumber");
            Get<TextBox>(dialog, "textAddress").Text = " Main St";
            Get<TextBox>(dialog, "textNote").Text = "Friend";
            Get<TextBox>(dialog, "textFieldName").Text = "Birthday";
            Type(dialog, "textFieldValue", "May 1", "OnAddField");
            ContactInfo info = Result(dialog);

            Assert.Equal(new[] { "Ivan", "OBrien", "ab@x|", "55|", "Main St" }, new[] { info.FirstName, info.LastName, info.Email, info.Phone, info.Address });
            // The expected hash is MD5 over the fields joined in a fixed order: picture, email,
            // phone, address, note, field name, field value, first, middle (empty here) and last
            // name, then the gender as "True". Each byte is written as two lowercase hex digits,
            // which gives 32 characters.
            string text = "picture1.png" + "ab@x|" + "55|" + "Main St" + "Friend" + "Birthday" + "May 1" + "Ivan" + "" + "OBrien" + "True";
            StringBuilder hash = new StringBuilder();
            foreach (byte b in MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)))
                hash.Append(b.ToString("x2"));
            Assert.Equal(hash.ToString(), info.Hash);
        }

        [Fact]
        public void AtMostSixEmailsAndPhonesAreTakenAndShown()
        {
            NewContact dialog = Open();
            // Six emails and six phones fill both lists. After the sixth, each entry box must be
            // disabled.
            for (int i = 0; i < 6; i++)
            {
                Type(dialog, "textNewEmail", "e" + i, "OnAddEmailClick");
                Type(dialog, "textNewNumber", "p" + i, "OnAddNumber");
            }
            Assert.False(Get<TextBox>(dialog, "textNewEmail").Enabled);
            Assert.False(Get<TextBox>(dialog, "textNewNumber").Enabled);

            // Seven entries are given to the edit dialog, but only six are loaded into each list,
            // and the entry boxes start disabled.
            ContactInfo info = NewInfo("Ann", "Lee", true, "1|2|3|4|5|6|7|", "1|2|3|4|5|6|7|");
            NewContact edit = Open(info);
            Assert.Equal(6, Get<CheckedListBox>(edit, "listEmails").Items.Count);
            Assert.Equal(6, Get<CheckedListBox>(edit, "listNumbers").Items.Count);
            Assert.False(Get<TextBox>(edit, "textNewEmail").Enabled);
            Assert.False(Get<TextBox>(edit, "textNewNumber").Enabled);
        }

        [Fact]
        public void PhotoFromDiskIsCroppedIntoThePhotosFolderAndReopenedOnEdit()
        {
            NewContact dialog = Open();
            Get<TextBox>(dialog, "textFirst").Text = "Ann";
            Get<RadioButton>(dialog, "radioDisk").Checked = true;
            // A 300×200 green PNG is opened in the photo control. The disk option must be checked
            // for it to be used as the picture.
            Get<Photo.PhotoControl>(dialog, "photo").OpenImage(MakePicture(Path.Combine(Folder, "big.png"), 300, 200, Color.Green));
            ContactInfo info = Result(dialog);

            // The using block releases the file before Dispose deletes the temporary folder. The
            // saved photo must be cropped to 100×100.
            using (Image image = Image.FromFile(Path.Combine(Photos, info.Picture)))
                Assert.Equal(new Size(100, 100), image.Size);
            NewContact edit = Open(info);
            // Reopening the saved contact for editing selects the disk option again.
            Assert.True(Get<RadioButton>(edit, "radioDisk").Checked);
        }
    }
}
