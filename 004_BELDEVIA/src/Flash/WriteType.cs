/*
 * Selects what a flash write targets: an update image or device information.
 */
namespace BELDEVIA.Flash
{
    enum WriteType
    {
        WriteUpdataImage = 0,
        WriteDeviceInfo = 1,
    }
}
