using BELDEVIA.Model;
using BELDEVIA.View;


namespace BELDEVIA.Controller
{
    /// <summary>
    /// Controller for the board without a driver view. Node is null unless Model is a DeviceNode.
    /// </summary>
    class PeripheralNoDriverInfoController : BaseController
    {
        public PeripheralNoDriverInfoController()
        {
            View = new PeripheralNoDriverInfoView();
            // Gives the view a back-reference to this controller.
            _view.Controller = this;
        }

        public override BaseModel Model { get; set; }


        public DeviceNode Node { get { return this.Model as DeviceNode; } }
        public override IView View { get; set; }
        private PeripheralNoDriverInfoView _view { get { return View as PeripheralNoDriverInfoView; } }
    }
}
