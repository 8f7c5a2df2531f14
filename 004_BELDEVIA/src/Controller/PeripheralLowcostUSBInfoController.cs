using BELDEVIA.Model;
using BELDEVIA.View;


namespace BELDEVIA.Controller
{
    /// <summary>
    /// Controller for the low-cost USB board view. Node is null unless Model is a DeviceNode.
    /// </summary>
    class PeripheralLowcostUSBInfoController : BaseController
    {
        public PeripheralLowcostUSBInfoController()
        {
            View = new PeripheralLowcostUSBInfoView();
            // Gives the view a back-reference to this controller.
            _view.Controller = this;
        }

        public override BaseModel Model { get; set; }


        public DeviceNode Node { get { return this.Model as DeviceNode; } }
        public override IView View { get; set; }
        private PeripheralLowcostUSBInfoView _view { get { return View as PeripheralLowcostUSBInfoView; } }
    }
}
