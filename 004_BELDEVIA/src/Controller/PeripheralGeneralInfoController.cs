/*
 * Creates a peripheral general-information view and links it to this controller, which presents
 * whatever model it is given as a DeviceNode through Node.
 */
using BELDEVIA.Model;
using BELDEVIA.View;


namespace BELDEVIA.Controller
{
    class PeripheralGeneralInfoController : BaseController
    {
        public PeripheralGeneralInfoController()
        {
            View = new PeripheralGeneralInfoView();
            _view.Controller = this;
        }

        public override BaseModel Model { get; set; }


        /// <summary>
        /// The cast gives null for an unset Model or one of another type.
        /// </summary>
        public DeviceNode Node { get { return this.Model as DeviceNode; } }
        public override IView View { get; set; }
        private PeripheralGeneralInfoView _view { get { return View as PeripheralGeneralInfoView; } }
    }
}
