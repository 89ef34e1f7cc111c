/*
 * Loads text settings, then runs the test form; any exception that escapes is logged through the
 * shared error handler, and the finally block calls Save whether the form closed normally or
 * startup failed.
 */
using System;
using System.Windows.Forms;
using Zenvono.Common;

namespace TestApp
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                TextSettings.GetInstance().Load(@"C:\Program Files\Lanvito", "Lanvito");

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new DBTest());
            }
            catch (Exception e)
            {
                ErrorHandler.GetInstance().LogException("Main:", e);
            }
            finally
            {
                TextSettings.GetInstance().Save();
            }
        }
    }
}
