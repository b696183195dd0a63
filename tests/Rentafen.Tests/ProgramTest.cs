/*
 * Gives each test a fresh temporary folder and registry settings pointing at it, and restores the
 * earlier registry values in Dispose. xUnit builds a new instance for every test, so the
 * constructor and Dispose wrap each test. Protected helpers reach private fields and handlers by
 * reflection, build contacts and databases, start the main form, and answer modal dialogs from a
 * timer. Test parallelism is turned off for the assembly because every test shares the same
 * registry keys and the open-forms list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Contact;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rentafen.Tests
{
    /// <summary>
    /// Gives each test its own Database, Photos and Pictures folders and its own registry keys,
    /// and puts back what was there before. Dialogs are answered from a timer.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        /// <summary>
        /// The same path is cleared under both CurrentUser and LocalMachine. Settings are written
        /// only under CurrentUser.
        /// </summary>
        const string KeyPath = @"SOFTWARE\Seldaren\Rentafen";
        /// <summary>
        /// A new GUID per instance keeps each test's folder apart from folders left by other runs.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "rentafen-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The timers are kept so that Dispose can stop any still running after a test ends.
        /// </summary>
        readonly List<Timer> timers = new List<Timer>();
        /// <summary>
        /// Holds the values the key had before the test, per root. Subkeys are not kept. A root
        /// missing from this dictionary had no key.
        /// </summary>
        readonly Dictionary<RegistryKey, Dictionary<string, object>> saved = new Dictionary<RegistryKey, Dictionary<string, object>>();

        protected string Database { get { return Path.Combine(Folder, "Database"); } }
        protected string Photos { get { return Path.Combine(Folder, "Photos"); } }
        protected string Pictures { get { return Path.Combine(Folder, "Pictures"); } }

        /// <summary>
        /// Folders are made first, then the sample pictures from the build output are copied in.
        /// Then the old registry values are stored and the keys deleted, and finally the three
        /// folder settings are written under CurrentUser.
        /// </summary>
        protected ProgramTest()
        {
            Directory.CreateDirectory(Database);
            Directory.CreateDirectory(Photos);
            Directory.CreateDirectory(Pictures);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pictures")))
                File.Copy(file, Path.Combine(Pictures, Path.GetFileName(file)));
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = root.OpenSubKey(KeyPath))
                {
                    if (key != null)
                        saved[root] = key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
                }
                // Passing false means a missing key is not an error.
                root.DeleteSubKeyTree(KeyPath, false);
            }
            SetSetting("database", Database);
            SetSetting("photos", Photos);
            SetSetting("pictures", Pictures);
        }

        /// <summary>
        /// Timers are disposed first so no tick runs against forms being disposed. OpenForms is
        /// copied into a list because disposing a form changes that collection.
        /// </summary>
        public void Dispose()
        {
            foreach (Timer timer in timers)
                timer.Dispose();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                root.DeleteSubKeyTree(KeyPath, false);
                if (saved.ContainsKey(root))
                {
                    using (RegistryKey key = root.CreateSubKey(KeyPath))
                        foreach (KeyValuePair<string, object> value in saved[root])
                            key.SetValue(value.Key, value.Value);
                }
                else if (root.OpenSubKey(@"SOFTWARE\Seldaren")?.SubKeyCount == 0)
                    root.DeleteSubKey(@"SOFTWARE\Seldaren");
            }
            // The recursive delete removes the database, photos and pictures together.
            Directory.Delete(Folder, true);
        }

        protected static void SetSetting(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
                key.SetValue(name, value);
        }

        /// <summary>
        /// Expects the key to exist, which the constructor ensures by writing three settings.
        /// </summary>
        protected static object GetSetting(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
                return key.GetValue(name);
        }

        /// <summary>
        /// Walks up the base types because GetField on a derived type does not return private
        /// fields declared in a base class. Throws MissingFieldException when no class in the chain
        /// has the field.
        /// </summary>
        protected static object Get(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        protected static T Get<T>(object target, string name)
        {
            return (T)Get(target, name);
        }

        /// <summary>
        /// Picks the first method with that name and number of parameters, without checking
        /// parameter types. The inner exception is rethrown so a test sees the handler's own
        /// exception rather than the reflection wrapper.
        /// </summary>
        protected static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Calls a handler that takes (sender, EventArgs)
        /// </summary>
        protected static void Click(object target, string handler, object sender = null)
        {
            Call(target, handler, sender, EventArgs.Empty);
        }

        /// <summary>
        /// Each contact gets a random hash, so contacts built with the same names still differ.
        /// </summary>
        protected static ContactInfo NewInfo(string first, string last, bool male = true, string email = "", string phone = "", string address = "", string picture = "")
        {
            ContactInfo info = new ContactInfo();
            info.FirstName = first;
            info.LastName = last;
            info.Male = male;
            info.Email = email;
            info.Phone = phone;
            info.Address = address;
            info.Picture = picture;
            info.Hash = Guid.NewGuid().ToString("N");
            return info;
        }

        protected void SaveDatabase(params ContactInfo[] contacts)
        {
            ContactManager manager = new ContactManager();
            manager.WorkDirectory = Database;
            List<ContactInfo> list = contacts.ToList();
            Assert.True(manager.Save(ref list));
        }

        /// <summary>
        /// ids and hashes start empty and are discarded. license is passed by ref and may be null.
        /// </summary>
        protected bool LoadDatabase(List<ContactInfo> contacts, License license = null)
        {
            ContactManager manager = new ContactManager();
            manager.WorkDirectory = Database;
            List<uint> ids = new List<uint>();
            Dictionary<string, uint> hashes = new Dictionary<string, uint>();
            return manager.Load(ref contacts, ref ids, ref hashes, ref license);
        }

        /// <summary>
        /// Ignores Load's result and returns whatever contacts were read.
        /// </summary>
        protected List<ContactInfo> LoadDatabase()
        {
            List<ContactInfo> contacts = new List<ContactInfo>();
            LoadDatabase(contacts, new License());
            return contacts;
        }

        /// <summary>
        /// Writes a solid-colour PNG and returns its path so a call can be used inline.
        /// </summary>
        protected static string MakePicture(string path, int width, int height, Color color)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics grx = Graphics.FromImage(bitmap))
                    grx.Clear(color);
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        protected Form1 Start(params string[] args)
        {
            Form1 form = new Form1();
            // With no arguments, Arguments is null rather than an empty list.
            form.Arguments = (args.Length > 0) ? args.ToList() : null;
            form.Show();
            Application.DoEvents();
            return form;
        }

        protected static ListView List(Form1 form)
        {
            return Get<ListView>(form, "listContacts");
        }

        /// <summary>
        /// DoEvents lets the list's selection-change handling run before the test continues.
        /// </summary>
        protected static void Select(Form1 form, int index)
        {
            List(form).Items[index].Selected = true;
            Application.DoEvents();
        }

        /// <summary>
        /// Returns the first visible open form of type T, or null.
        /// </summary>
        protected static T Shown<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        protected static Form ShownMessageBox()
        {
            // Matches the message box by type name only.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
        }

        /// <summary>
        /// The title of the last message box closed by CloseMessageBox
        /// </summary>
        protected string Message;

        /// <summary>
        /// A step for Answer: closes the message box once it is shown
        /// </summary>
        protected Func<bool> CloseMessageBox()
        {
            return () =>
            {
                Form box = ShownMessageBox();
                if (box == null)
                    return false;
                Message = box.Text;
                box.Close();
                return true;
            };
        }

        /// <summary>
        /// Runs the steps in turn from a timer while the caller opens a modal dialog; a step
        /// returns false while its dialog is not shown yet. After ten seconds every modal dialog
        /// is closed, until the returned function stops the timer; it tells whether every step
        /// ran in time.
        /// </summary>
        protected Func<bool> Answer(params Func<bool>[] steps)
        {
            // next is the index of the step still to run, and ticks counts every timer tick.
            int next = 0;
            int ticks = 0;
            Timer timer = new Timer();
            timers.Add(timer);
            // At 50 ms a tick, 200 ticks make the ten-second limit. From the 201st tick on, every
            // tick closes all modal forms.
            timer.Interval = 50;
            timer.Tick += delegate
            {
                if (next < steps.Length)
                {
                    // A step that returns false is put back and tried on the next tick. For
                    // example, a step that fails on three ticks and succeeds on the fourth leaves
                    // next at 1 after that fourth tick.
                    Func<bool> step = steps[next++];
                    if (!step())
                        next--;
                }
                if (++ticks > 200)
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        form.Close();
                }
            };
            // This is a Windows Forms timer, so its ticks run on the UI thread while a modal
            // dialog's message loop is pumping.
            timer.Start();
            return () =>
            {
                timer.Stop();
                // Gives true only if every step finished and the limit was not passed.
                return next >= steps.Length && ticks <= 200;
            };
        }

        /// <summary>
        /// Types a path into Mono's file dialog and presses its Open or Save button
        /// </summary>
        protected static Func<bool> ChooseFile(FileDialog dialog, string path)
        {
            return () =>
            {
                // The dialog's inner form field is null or hidden until the dialog is shown, so
                // the step keeps waiting until then.
                Form form = Get<Form>(dialog, "form");
                if (form == null || !form.Visible)
                    return false;
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Get<Button>(dialog, "openSaveButton").PerformClick();
                return true;
            };
        }
    }
}
