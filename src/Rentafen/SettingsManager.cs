/*
 * Holds window layout, folder paths, sorting, display and update-check preferences, and persists
 * them as values under HKEY_CURRENT_USER\SOFTWARE\Seldaren\Rentafen. Load reads each value with
 * its own default, enforces a minimum window size of 600×450, and raises ApplyPosition and
 * ApplySplitter only when stored values differ from the -9991 sentinel. Save writes every field
 * back, creating missing subkeys, and shows an English or Russian error box, chosen by Language,
 * when the key chain cannot be opened. ShowSettingsWizard reads three values to decide whether
 * first-run setup is needed. Numbers are stored as DWORDs and booleans as "True"/"False" strings.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Rentafen
{
    public class SettingsManager
    {
        /// <summary>
        /// -9991 marks a coordinate or size that has never been stored; Load compares against it to
        /// set pos and split.
        /// </summary>
        private int x = -9991;
        private int y = -9991;
        private int width = -9991;
        private int height = -9991;
        private int splitter = -9991;
        /// <summary>
        /// pos and split can only be set to true, by Load; nothing resets them, and they are
        /// exposed read-only.
        /// </summary>
        private bool pos = false;
        private bool split = false;
        private bool showAppIcon = true;
        private bool autoUpdateCheck = true;
        private string language = "ENGLISH";
        private int lastupdatecheck = 0;
        private string pathPhotos = "";
        private string pathPictures = "";
        private string pathDatabase = "";
        private string nameDisplay = "";
        private string sort = "A";
        private string sortBy = "F";
        private string details = "2";
        private string fileFormat = "0";
        private string saveDirectory = "";
        /// <summary>
        /// Load uses the same value as its default when "updateschannel" is absent.
        /// </summary>
        private string updatesChannel = "http://updates.example/updates/rentafen.xml";
        private string version = "";
        private bool maximized = false;

        public int LastUpdateCheck
        {
            get { return lastupdatecheck; }
            set { lastupdatecheck = value; }
        }
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        public string UpdatesChannel
        {
            get { return updatesChannel; }
            set { updatesChannel = value; }
        }
        public string Details
        {
            get { return details; }
            set { details = value; }
        }
        public string FileFormat
        {
            get { return fileFormat; }
            set { fileFormat = value; }
        }
        public string SaveDirectory
        {
            get { return saveDirectory; }
            set { saveDirectory = value; }
        }
        public int X
        {
            get { return x; }
            set { x = value; }
        }
        public int Y
        {
            get { return y; }
            set { y = value; }
        }
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        public int Height
        {
            get { return height; }
            set { height = value; }
        }
        public int Splitter
        {
            get { return splitter; }
            set { splitter = value; }
        }
        public bool ApplyPosition
        {
            get { return pos; }
        }
        public bool ApplySplitter
        {
            get { return split; }
        }
        public bool ShowAppIcon
        {
            get { return showAppIcon; }
            set { showAppIcon = value; }
        }
        public bool Maximized
        {
            get { return maximized; }
            set { maximized = value; }
        }
        public bool AutoUpdateCheck
        {
            get { return autoUpdateCheck; }
            set { autoUpdateCheck = value; }
        }
        public string Language
        {
            get { return language; }
            set { language = value; }
        }
        public string PathPhotos
        {
            get { return pathPhotos; }
            set { pathPhotos = value; }
        }
        public string PathPictures
        {
            get { return pathPictures; }
            set { pathPictures = value; }
        }
        public string PathDatabase
        {
            get { return pathDatabase; }
            set { pathDatabase = value; }
        }
        public string DisplayName
        {
            get { return nameDisplay; }
            set { nameDisplay = value; }
        }
        public string Sort
        {
            get { return sort; }
            set { sort = value; }
        }
        public string SortBy
        {
            get { return sortBy; }
            set { sortBy = value; }
        }
        /// <summary>
        /// Returns true only when the Rentafen key exists, but the size clamping and the position
        /// and splitter flags run either way. Without the key, width and height stay at -9991 and
        /// are then clamped to 600 and 450.
        /// </summary>
        public bool Load()
        {
            bool bool_retval = false;
            RegistryKey SoftwareRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE", false);
            if (SoftwareRegKey != null)
            {
                RegistryKey SeldarenRegKey = SoftwareRegKey.OpenSubKey("Seldaren", false);
                if (SeldarenRegKey != null)
                {
                    RegistryKey RentafenRegKey = SeldarenRegKey.OpenSubKey("Rentafen", false);
                    if (RentafenRegKey != null)
                    {
                        // These unboxing casts expect DWORD values, as Save writes them; a value
                        // of another registry type throws InvalidCastException.
                        lastupdatecheck = (int)RentafenRegKey.GetValue("lastupdatecheck", 0);
                        x = (int)RentafenRegKey.GetValue("x", -9991);
                        y = (int)RentafenRegKey.GetValue("y", -9991);
                        width = (int)RentafenRegKey.GetValue("width", 600);
                        height = (int)RentafenRegKey.GetValue("height", 450);
                        splitter = (int)RentafenRegKey.GetValue("splitter", -9991);
                        // bool.Parse accepts the "True"/"False" text that Save writes via
                        // ToString. When the key exists but "updatecheck" is missing, auto-update
                        // becomes false, unlike the field's initial true.
                        showAppIcon = bool.Parse((string)RentafenRegKey.GetValue("appicon", "True"));
                        maximized = bool.Parse((string)RentafenRegKey.GetValue("maximized", "False"));
                        autoUpdateCheck = bool.Parse((string)RentafenRegKey.GetValue("updatecheck", "False"));
                        pathDatabase = (string)RentafenRegKey.GetValue("database", "");
                        pathPictures = (string)RentafenRegKey.GetValue("pictures", "");
                        pathPhotos = (string)RentafenRegKey.GetValue("photos", "");
                        version = (string)RentafenRegKey.GetValue("version", "");
                        language = (string)RentafenRegKey.GetValue("language", "ENGLISH");
                        nameDisplay = (string)RentafenRegKey.GetValue("dispname", "");
                        sort = (string)RentafenRegKey.GetValue("sort", "A");
                        sortBy = (string)RentafenRegKey.GetValue("sortby", "F");
                        details = (string)RentafenRegKey.GetValue("details", "2");
                        fileFormat = (string)RentafenRegKey.GetValue("fileformat", "0");
                        saveDirectory = (string)RentafenRegKey.GetValue("savedirectory", "");
                        updatesChannel = (string)RentafenRegKey.GetValue("updateschannel", @"http://updates.example/updates/rentafen.xml");
                        RentafenRegKey.Close();
                        bool_retval = true;
                    }
                    SeldarenRegKey.Close();
                }
                SoftwareRegKey.Close();
            }
            // Stored sizes below the minimum are raised; for example, a stored width of 500
            // becomes 600.
            if (width < 600)
            {
                width = 600;
            }
            if (height < 450)
            {
                height = 450;
            }
            // The position is applied only when both x and y were stored; a single stored
            // coordinate is ignored.
            if (x != -9991 && y != -9991)
            {
                pos = true;
            }
            if (splitter != -9991)
            {
                split = true;
            }
            return bool_retval;
        }
        /// <summary>
        /// bool_retval records whether every key in the chain could be opened or created and drives
        /// the error message; bOperationSucceded, which is true only after all values were written,
        /// is the return value.
        /// </summary>
        public bool Save()
        {
            bool bool_retval = true;
            bool bOperationSucceded = false;
            bool russian = false;
            RegistryKey SoftwareRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
            // The language check ignores case, so "russian" also selects the Russian message.
            if (string.Compare(language, "RUSSIAN", true) == 0)
            {
                russian = true;
            }
            if (SoftwareRegKey != null)
            {
                RegistryKey SeldarenRegKey = SoftwareRegKey.OpenSubKey("Seldaren", true);
                if (SeldarenRegKey == null)
                {
                    SeldarenRegKey = SoftwareRegKey.CreateSubKey("Seldaren");
                }
                if (SeldarenRegKey != null)
                {
                    RegistryKey RentafenRegKey = SeldarenRegKey.OpenSubKey("Rentafen", true);
                    if (RentafenRegKey == null)
                    {
                        RentafenRegKey = SeldarenRegKey.CreateSubKey("Rentafen");
                    }
                    if (RentafenRegKey != null)
                    {
                        // Integers go in as DWORDs so that Load's int casts succeed, and booleans
                        // go in as strings so that bool.Parse can read them back.
                        RentafenRegKey.SetValue("lastupdatecheck", lastupdatecheck);
                        RentafenRegKey.SetValue("x", x);
                        RentafenRegKey.SetValue("y", y);
                        RentafenRegKey.SetValue("width", width);
                        RentafenRegKey.SetValue("height", height);
                        RentafenRegKey.SetValue("splitter", splitter);
                        RentafenRegKey.SetValue("appicon", showAppIcon.ToString());
                        RentafenRegKey.SetValue("maximized", maximized.ToString());
                        RentafenRegKey.SetValue("updatecheck", autoUpdateCheck.ToString());
                        RentafenRegKey.SetValue("database", pathDatabase);
                        RentafenRegKey.SetValue("pictures", pathPictures);
                        RentafenRegKey.SetValue("photos", pathPhotos);
                        RentafenRegKey.SetValue("version", version);
                        RentafenRegKey.SetValue("language", language);
                        RentafenRegKey.SetValue("dispname", nameDisplay);
                        RentafenRegKey.SetValue("sort", sort);
                        RentafenRegKey.SetValue("sortby", sortBy);
                        RentafenRegKey.SetValue("details", details);
                        RentafenRegKey.SetValue("fileformat", fileFormat);
                        RentafenRegKey.SetValue("savedirectory", saveDirectory);
                        RentafenRegKey.SetValue("updateschannel", updatesChannel);
                        RentafenRegKey.Close();
                        bOperationSucceded = true;
                    }
                    else
                    {
                        bool_retval = false;
                    }
                    SeldarenRegKey.Close();
                }
                else
                {
                    bool_retval = false;
                }
                SoftwareRegKey.Close();
            }
            else
            {
                bool_retval = false;
            }
            // The message box is modal and appears for any failure to open or create the key
            // chain; the caller only sees false.
            if (bool_retval == false)
            {
                if (russian)
                {
                    MessageBox.Show("Произошла ошибка при попытке открыть системный реестр. Убедитесь, что у вас есть права для открытия системного реестра.",
                        "Rentafen", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    MessageBox.Show("Cannot access system registry. Make sure you have permissions to access system registry",
                        "Rentafen", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            return bOperationSucceded;
        }
        /// <summary>
        /// Returns true, meaning the wizard should be shown, unless "language", "appicon" and
        /// "updatecheck" are all present and non-empty. Each missing value reads as "", so any
        /// absent key or value keeps the result true.
        /// </summary>
        public bool ShowSettingsWizard()
        {
            bool bool_retval = true;
            RegistryKey SoftwareRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE", false);
            if (SoftwareRegKey != null)
            {
                RegistryKey SeldarenRegKey = SoftwareRegKey.OpenSubKey("Seldaren", false);
                if (SeldarenRegKey != null)
                {
                    RegistryKey RentafenRegKey = SeldarenRegKey.OpenSubKey("Rentafen", false);
                    if (RentafenRegKey != null)
                    {
                        string bootsettings = (string)RentafenRegKey.GetValue("language", "");
                        string appicon = (string)RentafenRegKey.GetValue("appicon", "");
                        string updates = (string)RentafenRegKey.GetValue("updatecheck", "");
                        // The non-short-circuit & evaluates all three length checks, giving the
                        // same result as && here because the operands have no side effects.
                        if (bootsettings.Length > 0 & appicon.Length > 0 & updates.Length > 0)
                        {
                            bool_retval = false;
                        }
                        RentafenRegKey.Close();
                    }
                    SeldarenRegKey.Close();
                }
                SoftwareRegKey.Close();
            }
            return bool_retval;
        }
    }
}
