/*
 * Starts the application once through a static singleton. Start<T> creates the controller of type
 * T, keeps its view, hands the controller to the main form and runs the message loop on that form.
 * Instance throws until Start has been called, and Show displays another controller's form
 * alongside the main one.
 */
using BELDEVIA.Controller;
using BELDEVIA.View;
using System;
using System.Windows.Forms;

namespace BELDEVIA.Util
{
    class AppManager
    {
        static bool _started = false;
        static AppManager _instance = null;
        IView _mainView;

        public static AppManager Instance
        {
            get
            {
                if (!AppManager._started)
                {
                    throw new Exception("Tried to call the singleton instance of the AppManager before the AppManager started.");
                }
                return AppManager._instance;
            }
        }

        private AppManager()
        {

        }

        public static void Start<T>() where T : BaseController
        {
            if (AppManager._started)
                return;

            // The flag is set before the controller is built, so a second Start call returns at
            // once, even while the first call is still running the message loop.
            AppManager._started = true;
            var mainController = Activator.CreateInstance<T>();
            if (mainController != null)
            {
                AppManager._instance = new AppManager() { _mainView = mainController.View };
                (AppManager._instance._mainView.Form as Mainview).Controller = mainController;
                // Application.Run blocks until the main form closes, so Start returns only then.
                // _instance is assigned before this call, so Instance works while the form is
                // open.
                AppManager._instance.ApplicationRunForm(AppManager._instance._mainView.Form);
            }
            else
                Application.Exit();
        }

        public void Show(BaseController controller)
        {
            // Show displays the form without a modal loop, so this call returns at once.
            controller.View.Form.Show();
        }

        private void ApplicationRunForm(Object f)
        {
            try
            {
                Application.Run(f as Form);
            }
            catch (Exception ex)
            {

            }
        }
    }
}
