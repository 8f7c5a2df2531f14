using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BELDEVIA.VersionManage.Data;
using Newtonsoft.Json;

namespace GallaDor.Flash.FirmwareConverter.Ultility
{
    /// <summary>
    /// Low-cost USB firmware packages (*.uf): a 4096-byte header holding the
    /// LowcostUSBFirmwareInfo as UTF-8 JSON padded with NULs, then the image. VerifyInfo is the
    /// SHA1 of the image.
    /// </summary>
    class LowcostUSBFirmwareUtility
    {
        const int HeaderLength = 4096;

        /// <summary>
        /// Header of the package, or null when the file is not one.
        /// </summary>
        public static LowcostUSBFirmwareInfo GetPackInfo(string srcPath)
        {
            try
            {
                using (FileStream fs = new FileStream(srcPath, FileMode.Open, FileAccess.Read))
                {
                    byte[] head = new byte[HeaderLength];
                    if (fs.Read(head, 0, HeaderLength) != HeaderLength)
                    {
                        return null;
                    }
                    return JsonConvert.DeserializeObject<LowcostUSBFirmwareInfo>(Encoding.UTF8.GetString(head).TrimEnd('\0'));
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Image of the package; throws when its SHA1 does not match the header.
        /// </summary>
        public static byte[] DePackage(string srcPath, out LowcostUSBFirmwareInfo info)
        {
            byte[] file = File.ReadAllBytes(srcPath);
            info = JsonConvert.DeserializeObject<LowcostUSBFirmwareInfo>(Encoding.UTF8.GetString(file, 0, Math.Min(HeaderLength, file.Length)).TrimEnd('\0'));
            byte[] image = file.Skip(HeaderLength).ToArray();
            using (SHA1 sha1 = SHA1.Create())
            {
                if (info == null || info.VerifyInfo == null || !sha1.ComputeHash(image).SequenceEqual(info.VerifyInfo))
                {
                    throw new Exception("Invalid firmware file.");
                }
            }
            return image;
        }
    }
}
