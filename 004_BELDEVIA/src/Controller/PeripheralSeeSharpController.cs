/*
 * Couples a peripheral view to this controller: the constructor creates it and sets its
 * Controller, and Node casts the model to DeviceNode.
 */
using BELDEVIA.Model;
using BELDEVIA.View;

namespace BELDEVIA.Controller
{
    class PeripheralSeeSharpController : BaseController
    {
        public PeripheralSeeSharpController()
        {
            View = new PeripheralSeeSharpView();
            _view.Controller = this;
        }

        public override BaseModel Model { get; set; }

        /// <summary>
        /// Null when Model is unset or is not a DeviceNode.
        /// </summary>
        public DeviceNode Node { get { return this.Model as DeviceNode; } }
        public override IView View { get; set; }
        private PeripheralSeeSharpView _view { get { return View as PeripheralSeeSharpView; } }
    }
}
