using System.Collections.Generic;

namespace BELDEVIA.Model
{
    /// <summary>
    /// Describes a remote system shown in the tree. The constructor ensures IPAddressList is never
    /// null at creation.
    /// </summary>
    internal class RemoteSystemModel
    {
        /// <summary>
        /// 管理器制造商
        /// </summary>
        public string Vendor { get; set; }
        /// <summary>
        /// 管理器型号
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// 主机名
        /// </summary>
        public string HostName { get; set; }
        /// <summary>
        /// 域名【预留，没有实现填充】
        /// </summary>
        public string DNSName { get; set; }
        /// <summary>
        /// IP地址，包括IP4和IP6的地址
        /// </summary>
        public List<string> IPAddressList { get; set; }
        /// <summary>
        /// 操作系统版本信息
        /// </summary>
        public string OS { get; set; }
        /// <summary>
        /// 注释，来自Device Loader的System Configuration信息【预留，没有实现填充】
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// 生成管理器的唯一标识信息
        /// </summary>
        public string UUID { get; set; }
        /// <summary>
        /// 系统信息，具体结构因制造商而定，在获取时，需要处理
        /// </summary>
        public object SystemInfo { get;set; }

        public bool IsOnline { get; set; }

        public bool IsEnabled { get; set; }

        public RemoteSystemModel()
        {
            IPAddressList = new List<string>();
        }
    }
}
