using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace Rentafen
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main( string[] args )
        {
            using (Mutex mutex = new Mutex(false, "Seldaren Rentafen"))
            {
                if (mutex.WaitOne(0, false))
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    List<string> commandArgs = null;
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
    }
}
