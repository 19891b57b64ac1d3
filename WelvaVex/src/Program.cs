/*
 * Launches the Windows Forms application by setting visual styles and text rendering, then running
 * the main frame form.
 */
using System;
using System.Windows.Forms;

namespace WelvaVex
{
    internal static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, or it throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            // This blocks until the form closes, which then ends Main.
            Application.Run(new frmMainFrame());
        }
    }
}
