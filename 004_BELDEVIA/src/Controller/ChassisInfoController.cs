/*
 * Controller that creates its own ChassisInfoView when constructed and exposes Model and View
 * through typed casts. Info and _view return null whenever Model or View holds some other type.
 */
using System.Windows.Forms;
using BELDEVIA.Model;
using BELDEVIA.View;

namespace BELDEVIA.Controller
{
    class ChassisInfoController : BaseController
    {
        public ChassisInfoController()
        {
            View = new ChassisInfoView();
        }
        #region Properties
        public override BaseModel Model { get; set; }
        public ChassisInfo Info { get => Model as ChassisInfo; }
        public override IView View { get; set; }
        private ChassisInfoView _view { get => View as ChassisInfoView; }
        #endregion


        public void UpdateChassisSensors()
        {

        }
    }
}
