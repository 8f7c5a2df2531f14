using BELDEVIA.Controller;
using BELDEVIA.Util;
using System;
using System.Windows.Forms;

namespace BELDEVIA
{
    static class Program
    {
        /// <summary>
        /// Starts the main controller, which shows the main window until it closes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AppManager.Start<MainController>();
        }
    }
}
