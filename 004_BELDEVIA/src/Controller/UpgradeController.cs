/*
 * Creates an upgrade view for this controller and offers typed access to it through _view.
 */
using BELDEVIA.Model;
using BELDEVIA.View;

namespace BELDEVIA.Controller
{
    class UpgradeController : BaseController
    {
        public UpgradeController()
        {
            View = new UpgradeView();
        }

        public override BaseModel Model { get; set; }
        public override IView View { get; set; }
        /// <summary>
        /// Null if View is later replaced with a non-UpgradeView.
        /// </summary>
        private UpgradeView _view { get { return View as UpgradeView; } }
    }
}
