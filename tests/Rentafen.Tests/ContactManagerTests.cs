/*
 * Tests the contact store and the image-index helper. They cover the order GetImageIndex gives to
 * sex and the three detail flags, and how LoadDatabase caps an unlicensed list and filters entries
 * by hash. They also check that SaveDatabase round-trips fields and the note while backing up the
 * previous database, and that loading fails without a database file. The Database folder and the
 * NewInfo, SaveDatabase and LoadDatabase helpers come from the ProgramTest base.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Contact;
using Xunit;

namespace Rentafen.Tests
{
    public class ContactManagerTests : ProgramTest
    {
        [Fact]
        public void ImageIndexFollowsSexThenEmailPhoneAddress()
        {
            Helper helper = new Helper();
            // The combinations are listed in index order: none, each single flag, each pair, then
            // all three. The male indices come first, so a male with phone and address is 6 and a
            // female with the same flags is 8 + 6 = 14.
            bool[][] flags =
            {
                new[] { false, false, false }, new[] { true, false, false }, new[] { false, true, false }, new[] { false, false, true },
                new[] { true, true, false }, new[] { true, false, true }, new[] { false, true, true }, new[] { true, true, true }
            };
            Assert.Equal(Enumerable.Range(0, 16),
                new[] { true, false }.SelectMany(male => flags.Select(f => helper.GetImageIndex(male, f[0], f[1], f[2]))));
        }

        [Fact]
        public void UnlicensedLoadStopsAtTheLimitAndSkipsDuplicateAndMissingHashes()
        {
            // NoHash has no hash and is skipped. C0 repeats Dup's h0, so the first holder of a
            // hash wins. That leaves Dup and C1 to C9, and only the first eight of them are kept:
            // Dup and C1 to C7.
            string contacts = "<CONTACT first=\"NoHash\" />" + "<CONTACT first=\"Dup\" hash=\"h0\" />";
            for (int i = 0; i < 10; i++)
                contacts += "<CONTACT first=\"C" + i + "\" hash=\"h" + i + "\" />";
            File.WriteAllText(Path.Combine(Database, "database.xml"), "<CONTACTS>" + contacts + "</CONTACTS>");

            List<ContactInfo> list = new List<ContactInfo>();
            // A fresh License is unlicensed, so the load applies the eight-contact limit, yet it
            // still reports success although entries were dropped.
            Assert.True(LoadDatabase(list, new License()));

            Assert.Equal(new[] { "Dup", "C1", "C2", "C3", "C4", "C5", "C6", "C7" }, list.Select(c => c.FirstName));
        }

        [Fact]
        public void SaveKeepsFieldsAndNoteAndBacksUpThePreviousDatabase()
        {
            ContactInfo info = NewInfo("Ann", "Lee", false, "a@x|", "1|", "Main St", "p.jpg");
            info.Note = "Friend";
            info.AddField("Birthday", "May 1");
            info.AddField("Company", "Acme");
            SaveDatabase(info);
            SaveDatabase(NewInfo("Bob", "Moe"));

            // Copying the backup over the database makes the load see the state before the second
            // save, so only Ann must come back.
            File.Copy(Path.Combine(Database, "database.bac"), Path.Combine(Database, "database.xml"), true);
            ContactInfo loaded = LoadDatabase().Single();
            string name = "", value = "";
            // Index 1 is the second field added, so the expected pair is Company and Acme, with
            // FieldCount 2. Email and phone keep their trailing | as stored.
            loaded.GetField(1, ref name, ref value);
            Assert.Equal(new object[] { "Ann", "Lee", false, "a@x|", "1|", "Main St", "p.jpg", "Friend", 2, "Company", "Acme" },
                new object[] { loaded.FirstName, loaded.LastName, loaded.Male, loaded.Email, loaded.Phone, loaded.Address, loaded.Picture, loaded.Note, loaded.FieldCount, name, value });
        }

        [Fact]
        public void LoadWithoutDatabaseFails()
        {
            // Nothing is saved in this test, so there is no database.xml and the load returns
            // false.
            Assert.False(LoadDatabase(new List<ContactInfo>()));
        }
    }
}
