/*
 * Starts the main form, allowing only one running instance per named mutex.
 */
using System;
using System.Windows.Forms;

delegate void OnTextChanged(string text);

namespace AceWatcher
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
            using (System.Threading.Mutex mutex = new System.Threading.Mutex(false, "ACEviewLimitToSingleInstance"))
            {
                // A zero timeout returns at once. True means this process owns the mutex and runs
                // the form, holding it until the using block disposes it.
                if (mutex.WaitOne(0, true)) Application.Run(new FrmAceWatcher());
                else MessageBox.Show("ACEview is already running", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
