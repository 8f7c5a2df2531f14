/*
 * Record of one installed driver, keyed by model, as GetAllLocalDriverInfoEx builds it.
 */
using System;

namespace BELDEVIA.VersionManage.Data
{
    /// <summary>
    /// 本地驱动安装信息集合
    /// </summary>
    class LocalDriverInfo
    {
        public string LocalName { get; set; }

        public string RemoteName { get; set; }

        public string Version { get; set; }

        public string Model { get; set; }
    }
}
