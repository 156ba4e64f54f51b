using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace RedUtility
{
    [ExcludeFromCodeCoverage]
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
            // Starts without a source file, so the input path comes from the text box or the
            // Browse dialog.
            Application.Run(new Form1());
        }
    }
}
