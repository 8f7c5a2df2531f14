/*
 * Two firmware summary classes with the same three string properties. SimpleFirmwareInfoAttribute
 * adds Category, Description and DisplayName attributes, which property-grid style views read to
 * group and label the fields.
 */
using System;
using System.ComponentModel;

namespace BELDEVIA.Model
{
    internal class SimpleFirmwareInfo
    {
        public string Version { get; set; }
        public string TargetModel { get; set; }
        public string ImportanceLevel { get; set; }
    }

    /// <summary>
    /// A plain class, not derived from System.Attribute, with no link to SimpleFirmwareInfo.
    /// </summary>
    internal class SimpleFirmwareInfoAttribute
    {
        [Category("Firmware Information")]
        [Description("The version of the opened firmware file.")]
        [DisplayName("Firmware Version")]
        public string Version { get; set; }
        [Category("Firmware Information")]
        [Description("The target board model supported by the opened firmware file.")]
        [DisplayName("Target Model")]
        public string TargetModel { get; set; }
        [Category("Firmware Information")]
        [Description("The importance level of the opened firmware file.")]
        [DisplayName("Importance Level")]
        public string ImportanceLevel { get; set; }
    }
}
