/*
 * Firmware importance levels and flash interface types. NotSet = -1 marks a flash type that has
 * not been chosen.
 */
namespace GallaDor.Flash.FirmwareConverter
{
    public enum FirmwareImportanceLevel
    {
        Minor = 0,
        Recommended = 1,
        Critical = 2,
    }

    public enum FlashType
    {
        NotSet = -1,
        SPI = 0,
        BPI = 1,
    }
}
