/*
 * Tests the licence key dialog and License storage. Blank names and a lone hyphen leave the owner
 * invalid, while -x passes, and a wrong key keeps Apply disabled. ApplyKey stores the owner and
 * the key, so a new License reads both back and fills the dialog, yet still reports itself invalid
 * with the unlicensed limit of eight contacts.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace Rentafen.Tests
{
    public class LicenseTests : ProgramTest
    {
        [Fact]
        public void ApplyStaysDisabledUnlessNameAndKeyAreValid()
        {
            License license = new License();
            LicenseKey dialog = new LicenseKey(ref license, false);
            TextBox owner = Get<TextBox>(dialog, "textOwner");
            foreach (string name in new[] { "", "   ", "-" })
            {
                owner.Text = name;
                Assert.False(Get<bool>(dialog, "validName"));
            }
            owner.Text = "-x";
            Assert.True(Get<bool>(dialog, "validName"));
            Get<TextBox>(dialog, "textKey").Text = "A1234567890123456";
            Assert.False(Get<bool>(dialog, "validKey"));
            Assert.False(Get<Button>(dialog, "buttonApply").Enabled);
        }

        [Fact]
        public void AWrongKeyIsStoredAndReadBackButLeavesTheLicenseInvalid()
        {
            License license = new License();
            // The product number is three letters from A to Y, five digits and one more such
            // letter, joined by hyphens.
            Assert.Matches(new Regex("^[A-Y]{3}-[0-9]{5}-[A-Y]$"), license.ProductNumber);
            // ApplyKey returns true once the values are stored, even though the key is wrong.
            Assert.True(license.ApplyKey("Tester", "A1234567890123456"));

            License next = new License();
            next.ReadLicenseInformation();
            Assert.Equal("Tester", next.LicensedTo);
            Assert.Equal("A1234567890123456", next.LicenseKey);
            Assert.False(next.IsLicenseValid());
            Assert.Equal(8, next.ContactLimit);

            LicenseKey dialog = new LicenseKey(ref next, false);
            Assert.Equal("Tester", Get<TextBox>(dialog, "textOwner").Text);
            Assert.False(Get<Button>(dialog, "buttonApply").Enabled);
        }
    }
}
