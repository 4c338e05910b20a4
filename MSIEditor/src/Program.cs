/*
 * Turns on visual styles and runs the message loop with a StartupForm as main window until it
 * closes.
 */
#region using directives

using System;
using System.Windows.Forms;

#endregion


namespace MSIEditor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new StartupForm());
        }
    }
}
