/*
 * Declares a firmware description record and two static lookup tables keyed by name: one maps a
 * model string to a flash start address, the other maps a chip string to an identification code.
 * Both tables reserve the key "UserSpecified" with value -1, which cannot collide with any listed
 * address or code, since all of them are positive.
 */
using System.Collections.Generic;

namespace GallaDor.Flash.FirmwareConverter
{
    class IxvoBexFirmwareInfo
    {
        public int Rev {get; set; }
        public System.DateTime Date { get; set; }
        public int TargetVID { get; set; }
        public int TargetPID { get; set; }
        public string TargerHWModel { get; set; }
        /// <summary>
        /// A list lets one record hold several revision values, and it stays null unless assigned.
        /// </summary>
        public List<int> TargetHWRev { get; set; }
        public uint TargetFPGAIdCode { get; set; }
        public string FlashType { get; set; }
        public string FlashStartAddress { get; set; }
        public string FlashStartAddressModel { get; set; }
        public int FlashIPAddress { get; set; }
        public int ImportanceLevel { get; set; }
        public int SecondFwSize { get; set; }
        public byte[] VerifyInfo { get; set; }
    }

    public static class FlashInfoConstant
    {
        /// <summary>
        /// Several models share 0x00400000, so an address alone does not identify the model.
        /// </summary>
        public static Dictionary<string, int> FlashStartAddresses = new Dictionary<string, int>
        {
            { "PCIe7506", 0x00400000},
            { "PXIe1010", 0x00800000},
            { "PXIe7506", 0x03800000},
            { "PXIe9852", 0x00400000},
            { "UserSpecified", -1},
        };
    }

    public static class FpgaInfoConstant
    {
        /// <summary>
        /// Values are int while TargetFPGAIdCode is uint; every listed code is below int.MaxValue,
        /// so casting between them keeps the value unchanged.
        /// </summary>
        public static Dictionary<string, int> FpgaChip = new Dictionary<string, int>
        {
            { "7K70T",          0x03647093},
            { "7K160T",         0x0364C093},
            { "7K325T",         0x03651093},
            { "7K410T",         0x03656093},
            { "KU060",          0x03919093},
            { "7VX690T",        0x03691093},
            { "FMK230T8",       0x02236143},
            { "FMK300T8",       0x02251143},
            { "UserSpecified",  -1},
        };
    }
}
