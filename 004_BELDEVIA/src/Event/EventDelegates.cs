/*
 * Event delegate shapes whose payload is an untyped object rather than an EventArgs subclass.
 */
namespace BELDEVIA.Event
{
    public delegate void LeaveEvent(object sender, object e);
    public delegate void ValueChangedEvent(object sender, object e);
}
