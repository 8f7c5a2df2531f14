/*
 * Ties a peripheral remote-device view to this controller; the view is built and linked back in
 * the constructor, and Node exposes the model as DeviceNode.
 */
using BELDEVIA.Model;
using BELDEVIA.View;

namespace BELDEVIA.Controller
{
    class PeripheralRemoteDeviceController : BaseController
    {
        public PeripheralRemoteDeviceController()
        {
            View = new PeripheralRemoteDeviceView();
            _view.Controller = this;
        }

        public override BaseModel Model { get; set; }

        /// <summary>
        /// Yields null unless Model currently holds a DeviceNode.
        /// </summary>
        public DeviceNode Node { get { return this.Model as DeviceNode; } }
        public override IView View { get; set; }
        private PeripheralRemoteDeviceView _view { get { return View as PeripheralRemoteDeviceView; } }
    }
}
