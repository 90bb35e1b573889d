using System;
using System.Windows.Forms;

namespace Diablo3Rank
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm mainForm = new MainForm();
            // Errors on the UI thread reach Application.ThreadException, not the domain's
            // UnhandledException, so they are handed on to MainForm's handler for it.
            Application.ThreadException += (sender, e) => mainForm.CurrentDomain_UnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, false));
            Application.Run(mainForm);
        }
    }
}
