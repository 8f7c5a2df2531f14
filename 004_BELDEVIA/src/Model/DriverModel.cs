/*
 * Empty model class deriving from BaseModel, with no members of its own.
 */
namespace BELDEVIA.Model
{
    internal class DriverModel : BaseModel
    {
    }
}
