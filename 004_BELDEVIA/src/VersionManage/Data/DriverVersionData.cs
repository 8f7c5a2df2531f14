/*
 * Serializable shapes for driver version JSON. DriverVersionsData holds a driver name and its list
 * of releases. Each SingleDriverVersion carries its download link, notes, importance level and the
 * ModelData entries it supports. Each ModelData lists model names, hardware revisions and the
 * bundled firmware version.
 */
using System;
using System.Collections.Generic;

namespace BELDEVIA.VersionManage.Data
{
    [Serializable]
    public class DriverVersionsData
    {
        public string Name { get; set; }

        public List<SingleDriverVersion> Versions { get; set; }
    }

    /// <summary>
    /// VersionUtility matches a model by exact string membership in ModelName. It reads
    /// HWRevisions, kept as objects because JSON numbers arrive untyped, through
    /// Utility.ObjectListToIntList before searching it for a hardware value.
    /// </summary>
    [Serializable]
    public class ModelData
    {
        /// <summary>
        /// 适配的型号，使用字符串表示，如JYTSDR-420，这种写法会被解析为适配420-02的所有硬件版本与420-01的所有硬件版本
        /// </summary>
        public List<string> ModelName { get; set; }

        /// <summary>
        /// 适配的硬件版本，使用int表示，如2代表02硬件，解析方式为XXYY 如0002 0003 则代表02 03 2代表02-02硬件 10000代表1-00
        /// </summary>
        public List<object> HWRevisions { get; set; }

        /// <summary>
        /// 驱动内置主控固件版本
        /// </summary>
        public string FirmwareIncluded { get; set; }
    }

    /// <summary>
    /// DriverManager sorts a list of these by Version with DriverVersionComparer, and sorts each
    /// one's CompatibleModels by FirmwareIncluded.
    /// </summary>
    [Serializable]
    public class SingleDriverVersion
    {
        /// <summary>
        /// 驱动版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 驱动下载链接
        /// </summary>
        public string DownloadURL { get; set; }

        /// <summary>
        /// 该版本支持的型号与硬件版本映射
        /// </summary>
        public List<ModelData> CompatibleModels { get; set; }

        public string GallaDorVersionRequired { get; set; }

        public string ReleaseNote { get; set; }

        /// <summary>
        /// 驱动重要性等级，Critical为高，Recommended为中，Minor为低
        /// </summary>
        public string ImportanceLevel { get; set; }
    }
}
