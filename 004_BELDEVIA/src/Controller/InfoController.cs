/*
 * Controller that builds an InfoView when constructed and exposes it as IInfoView. That cast
 * returns null if View is later replaced by a type without IInfoView.
 */
using System.Windows.Forms;
using BELDEVIA.Model;
using BELDEVIA.View;

namespace BELDEVIA.Controller
{
    class InfoController : BaseController
    {
        public InfoController()
        {
            View = new InfoView();
        }
        #region Properties
        public override BaseModel Model { get; set; }
        public override IView View { get; set; }
        private IInfoView _view { get => View as IInfoView; }
        #endregion

    }
}
