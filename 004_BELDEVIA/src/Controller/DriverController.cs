/*
 * Controller that builds a DriverView when constructed. DeviceManagerInfos reads and writes the
 * shared Model as a DriverModel and returns null when Model holds any other type.
 */
using System.Windows.Forms;
using BELDEVIA.Model;
using BELDEVIA.View;

namespace BELDEVIA.Controller
{
    class DriverController : BaseController
    {
        public DriverController()
        {
            View = new DriverView();
        }
        #region Properties
        public override IView View { get; set; }
        public override BaseModel Model { get; set; }
        public DriverModel DeviceManagerInfos { get => Model as DriverModel; set => this.Model = value; }
        #endregion

    }
}
