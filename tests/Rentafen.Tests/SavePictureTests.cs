/*
 * Runs SavePicture's private file-name check by reflection. Also checks that out-of-range Format
 * and Details values are clamped when the dialog is shown.
 */
using System.Windows.Forms;
using Xunit;

namespace Rentafen.Tests
{
    public class SavePictureTests : ProgramTest
    {
        [Fact]
        public void FileNameIsCheckedAfterTheLastSeparator()
        {
            SavePicture dialog = new SavePicture(false);
            // A backslash before the last "/" is accepted. A NUL character, a path ending in "/"
            // and an empty string are all refused.
            Assert.True((bool)Call(dialog, "TestFilename", "/tmp/a\\b/Ann Lee.png"));
            Assert.False((bool)Call(dialog, "TestFilename", "/tmp/a\0b.png"));
            Assert.False((bool)Call(dialog, "TestFilename", "/tmp/"));
            Assert.False((bool)Call(dialog, "TestFilename", ""));
        }

        [Fact]
        public void FormatAndDetailsOutOfRangeAreClamped()
        {
            SavePicture dialog = new SavePicture(false);
            // Format 7 leaves BMP checked instead of PNG, and Details -1 gives quality 0.
            dialog.Format = 7;
            dialog.Details = -1;
            dialog.Show();
            Assert.True(Get<RadioButton>(dialog, "radioBMP").Checked);
            Assert.False(Get<RadioButton>(dialog, "radioPNG").Checked);
            Assert.Equal(0, Get<TrackBar>(dialog, "trackQuality").Value);
        }
    }
}
