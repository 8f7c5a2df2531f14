/*
 * Provides a single, lazily created controller for the dialog that adds remote DDA units. The
 * first read of Instance builds it, and its private constructor creates the view and points the
 * view back at it.
 */
using BELDEVIA.Model;
using BELDEVIA.View;

namespace BELDEVIA.Controller
{
    /// <summary>
    /// Single shared controller of the dialog that adds remote DDA units.
    /// </summary>
    class ManageRemoteDeviceController : BaseController
    {
        #region 单例模式
        static ManageRemoteDeviceController instance;
        public static ManageRemoteDeviceController Instance
        {
            get
            {
                // The lock makes two threads that read Instance for the first time at once still
                // create only one controller.
                lock (_singletonLock)
                {
                    if (instance == null)
                    {
                        instance = new ManageRemoteDeviceController();
                    }
                    return instance;
                }
            }
        }
        static object _singletonLock = new object();
        #endregion

        private ManageRemoteDeviceController()
        {
            View = new ManageRemoteDeviceView();
            View.Controller = this;
        }
        #region override
        public override IView View { get; set; }
        public override BaseModel Model { get; set; }
        #endregion
    }
}
