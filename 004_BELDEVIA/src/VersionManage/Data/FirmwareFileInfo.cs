/*
 * Pairs a firmware file path with its parsed firmware metadata.
 */
using System.IO;
using GallaDor.Flash.FirmwareConverter;

namespace BELDEVIA.VersionManage.Data
{
    class FirmwareFileInfo
    {
        public string Path { get; set; }

        public IxvoBexFirmwareInfo Info { get; set; }
    }
}
