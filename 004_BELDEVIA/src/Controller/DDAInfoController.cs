using BELDEVIA.Model;
using BELDEVIA.View;


namespace BELDEVIA.Controller
{
    /// <summary>
    /// Controller for the remote DDA unit view. Node is null unless Model is a DeviceNode.
    /// </summary>
    class DDAInfoController : BaseController
    {
        public DDAInfoController()
        {
            View = new DDAInfoView();
            // Gives the view a back-reference to this controller.
            _view.Controller = this;
        }

        public override BaseModel Model { get; set; }


        public DeviceNode Node { get { return this.Model as DeviceNode; } }
        public override IView View { get; set; }
        private DDAInfoView _view { get { return View as DDAInfoView; } }
    }
}
