/*
 * Starts the WinForms message loop on the main form, passing the command-line arguments so the
 * first one can preselect a module.
 */
using System;
using System.Windows.Forms;

namespace SMTriggerTool
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Mainform(args));
        }
    }
}
