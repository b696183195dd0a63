/*
 * Checks the export file end to end. ExportManager writes only the contacts whose Id is listed in
 * IDs, along with their photos from PhotoPath. ReadImportFile restores fields, note, hash and the
 * photo into its own PhotoPath. An export into a missing folder must end in a message box, and an
 * imported picture name that climbs with .. must write no file outside the photos folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Contact;
using Xunit;

namespace Rentafen.Tests
{
    public class ExportManagerTests : ProgramTest
    {
        [Fact]
        public void ExportThenImportKeepsFieldsNoteAndPhoto()
        {
            byte[] photo = File.ReadAllBytes(MakePicture(Path.Combine(Photos, "p.jpg"), 100, 100, Color.Blue));
            ContactInfo info = NewInfo("Ann", "Lee", false, "a@x|", "1|", "Main St", "p.jpg");
            info.Note = "Friend";
            info.AddField("Birthday", "May 1");
            info.Id = 7;
            // Only Id 7 is listed, so of the two contacts the file must hold Ann alone, as Single
            // requires.
            List<ContactInfo> contacts = new List<ContactInfo> { NewInfo("Bob", "Moe"), info };
            ExportManager export = new ExportManager();
            export.PhotoPath = Photos;
            export.Filepath = Path.Combine(Folder, "out.bsk");
            export.IDs = new List<uint> { 7 };
            export.Export(ref contacts);

            // Importing into a different folder proves the photo travels inside the file: the
            // written bytes must equal the original p.jpg.
            string other = Directory.CreateDirectory(Path.Combine(Folder, "Other")).FullName;
            ExportManager import = new ExportManager();
            import.PhotoPath = other;
            ContactInfo read = import.ReadImportFile(Path.Combine(Folder, "out.bsk")).Single();
            string name = "", value = "";
            read.GetField(0, ref name, ref value);
            Assert.Equal(new object[] { "Ann", false, "a@x|", "Main St", "Friend", info.Hash, "Birthday", "May 1" },
                new object[] { read.FirstName, read.Male, read.Email, read.Address, read.Note, read.Hash, name, value });
            Assert.Equal(photo, File.ReadAllBytes(Path.Combine(other, "p.jpg")));

            export.Filepath = Path.Combine(Folder, "Missing", "out.bsk");
            // Exporting into a folder that doesn't exist shows a message box that CloseMessageBox
            // dismisses, with Rentafen recorded as Message, instead of throwing.
            Func<bool> done = Answer(CloseMessageBox());
            export.Export(ref contacts);
            Assert.True(done());
            Assert.Equal("Rentafen", Message);
        }

        [Fact]
        public void ImportWritesNoPhotoOutsideThePhotosFolder()
        {
            // The file is built the way ReadImportFile reads it: UTF-8 XML, deflate-compressed,
            // then every byte XOR-ed with 0x7F. The picture name points one level above the photos
            // folder.
            string xml = "<CONTACTS><CONTACT first=\"Ann\" picture=\"../escape.jpg\" hash=\"h\"><PHOTO data=\"AQID\" /></CONTACT></CONTACTS>";
            MemoryStream memory = new MemoryStream();
            using (DeflateStream stream = new DeflateStream(memory, CompressionMode.Compress, true))
            {
                byte[] data = Encoding.UTF8.GetBytes(xml);
                stream.Write(data, 0, data.Length);
            }
            File.WriteAllBytes(Path.Combine(Folder, "in.bsk"), memory.ToArray().Select(b => (byte)(b ^ 0x7F)).ToArray());

            ExportManager import = new ExportManager();
            import.PhotoPath = Photos;
            // The contact still loads, but no escape.jpg may appear in Folder.
            Assert.Equal("Ann", import.ReadImportFile(Path.Combine(Folder, "in.bsk")).Single().FirstName);
            Assert.False(File.Exists(Path.Combine(Folder, "escape.jpg")));
        }
    }
}
