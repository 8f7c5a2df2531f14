/*
 * Binds an EBD system module view to this controller, which creates the view, links it back to
 * itself, and reads its model as a DeviceNode.
 */
using BELDEVIA.Model;
using BELDEVIA.View;

namespace BELDEVIA.Controller
{
    class EBDSystemModuleInfoController : BaseController
    {
        public EBDSystemModuleInfoController()
        {
            View = new EBDSystemModuleInfoView();
            _view.Controller = this;
        }

        public override BaseModel Model { get; set; }

        /// <summary>
        /// Is null whenever Model holds nothing or a type other than DeviceNode.
        /// </summary>
        public DeviceNode Node { get { return this.Model as DeviceNode; } }
        public override IView View { get; set; }
        private EBDSystemModuleInfoView _view { get { return View as EBDSystemModuleInfoView; } }
    }
}
