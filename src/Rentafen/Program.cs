using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace Rentafen
{
    static class Program
    {
        /// <summary>
        /// Held open while the program runs; its lock keeps a second copy from starting.
        /// </summary>
        static FileStream instanceLock;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main( string[] args )
        {
            // The mutex is the first check. Because && short-circuits, LockInstance runs only when
            // the mutex was taken. Both must succeed, or the program exits without showing a
            // window.
            using (Mutex mutex = new Mutex(false, "Seldaren Rentafen"))
            {
                if (mutex.WaitOne(0, false) && LockInstance())
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    List<string> commandArgs = null;
                    // With no arguments the form gets null, not an empty list.
                    if (args.Length > 0)
                    {
                        commandArgs = new List<string>();

                        for (int i = 0; i < args.Length; i++)
                            commandArgs.Insert(i, args[i]);
                    }

                    Form1 form = new Form1();
                    form.Arguments = commandArgs;
                    Application.Run(form);
                }
            }
        }

        /// <summary>
        /// Under Mono a named mutex is not shared between processes, so a lock on a file in the
        /// temporary folder also tells whether another copy runs. The lock ends with the process.
        /// </summary>
        static bool LockInstance()
        {
            try
            {
                // FileShare.ReadWrite lets a second copy open the file; what fails is its Lock on
                // byte 0, which throws IOException. The file name includes the user name, so each
                // user gets a separate lock.
                instanceLock = new FileStream(Path.Combine(Path.GetTempPath(), "Seldaren Rentafen " + Environment.UserName),
                    FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                instanceLock.Lock(0, 1);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
