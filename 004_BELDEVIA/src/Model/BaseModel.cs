/*
 * Empty base class that DeviceInfoBase, DriverModel and DeviceNode derive from.
 */
namespace BELDEVIA.Model
{
    internal class BaseModel
    {
    }
}
