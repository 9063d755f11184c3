using System;
using System.Windows.Forms;

namespace FlowMarkt
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must precede creating any window, or WinForms throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks in the message loop until MainForm closes, ending the application.
            Application.Run(new MainForm());
        }
    }
}
