/*
 * Provides one shared controller for the system configuration view, created lazily under a lock on
 * first access. Its constructor only creates the view, and _view gives typed access to it.
 */
using BELDEVIA.Model;
using BELDEVIA.View;

namespace BELDEVIA.Controller
{
    class SystemConfigController : BaseController
    {
        #region 单例模式
        static SystemConfigController instance;
        /// <summary>
        /// Each read takes the lock, so concurrent first reads still construct a single controller.
        /// </summary>
        public static SystemConfigController Instance
        {
            get
            {
                lock (_singletonLock)
                {
                    if (instance == null)
                    {
                        instance = new SystemConfigController();
                    }
                    return instance;
                }
            }
        }
        static object _singletonLock = new object();
        #endregion

        /// <summary>
        /// Private, so Instance is the only way to obtain this controller; the view's Controller is
        /// not assigned here.
        /// </summary>
        private SystemConfigController()
        {
            View = new SystemConfigView();
        }
        #region override
        public override BaseModel Model { get; set; }
        public override IView View { get; set; }
        private SystemConfigView _view { get { return View as SystemConfigView; } }
        #endregion
    }
}
