using BELDEVIA.Model;

namespace BELDEVIA.Controller
{
    /// <summary>
    /// Base of every controller: the view it creates and the model it shows.
    /// </summary>
    internal abstract class BaseController
    {
        public abstract IView View { get; set; }
        public abstract BaseModel Model { get; set; }
    }
}
