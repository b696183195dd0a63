/*
 * Checks the defaults SettingsManager uses when no settings exist, and the minimum width applied
 * to stored values. Also checks that saved settings load back unchanged through a new manager, and
 * that the settings wizard is wanted only until settings have been saved.
 */
using Microsoft.Win32;
using Xunit;

namespace Rentafen.Tests
{
    public class SettingsManagerTests : ProgramTest
    {
        [Fact]
        public void WithoutSettingsTheDefaultsAndTheMinimumSizeApply()
        {
            // The key exists here because the constructor wrote three settings, so this delete
            // does not throw.
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Seldaren\Rentafen");
            SettingsManager settings = new SettingsManager();
            // Load returns false when there are no settings, and the defaults listed next apply.
            Assert.False(settings.Load());
            Assert.Equal(new object[] { 600, 450, false, false, "ENGLISH", "F", "A", "2", "0" },
                new object[] { settings.Width, settings.Height, settings.ApplyPosition, settings.ApplySplitter, settings.Language, settings.SortBy, settings.Sort, settings.Details, settings.FileFormat });

            // Worked example: a stored width of 100 is raised to 600, while a height of 900 is
            // kept.
            SetSetting("width", 100);
            SetSetting("height", 900);
            Assert.True(settings.Load());
            Assert.Equal(600, settings.Width);
            Assert.Equal(900, settings.Height);
        }

        [Fact]
        public void SavedSettingsComeBackAndEndTheSettingsWizard()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Seldaren\Rentafen");
            SettingsManager settings = new SettingsManager();
            // With no settings the wizard is wanted. After a successful Save it is not.
            Assert.True(settings.ShowSettingsWizard());
            settings.X = 5;
            settings.Y = 6;
            settings.Splitter = 150;
            settings.Maximized = true;
            settings.Language = "RUSSIAN";
            settings.SaveDirectory = "/tmp";
            settings.UpdatesChannel = "http://localhost/updates.xml";
            Assert.True(settings.Save());
            Assert.False(settings.ShowSettingsWizard());

            SettingsManager loaded = new SettingsManager();
            Assert.True(loaded.Load());
            // ApplyPosition and ApplySplitter load back as true once a position and splitter were
            // saved.
            Assert.Equal(new object[] { 5, 6, 150, true, true, true, "RUSSIAN", "/tmp", "http://localhost/updates.xml" },
                new object[] { loaded.X, loaded.Y, loaded.Splitter, loaded.Maximized, loaded.ApplyPosition, loaded.ApplySplitter, loaded.Language, loaded.SaveDirectory, loaded.UpdatesChannel });
        }
    }
}
