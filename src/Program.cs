using System;
using System.Windows.Forms;

namespace FindGeolCode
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
            // The form owns the in-memory database, so closing it ends the application and its
            // data.
            Application.Run(new Form1());
        }
    }
}
