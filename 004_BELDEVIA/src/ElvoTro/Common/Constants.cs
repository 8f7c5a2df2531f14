/*
 * Gathers shared constants for the ElvoTro code: listener ports, a device path, the loopback
 * address, reply strings, a multicast group and adapter-name prefix, and status codes. It also
 * holds the remote command and subscription enums and two bool-returning receive-callback
 * delegates.
 */
namespace ElvoTro.Common
{
    internal static class Constants
    {
        public const int UDPPort = 18061;
        public const int RPCPort = 18161;
        public const int HttpPort = 18063;

        public const string MCMDaqPath = "/dev/mcm-daq";
        public const string LocalIPAddress = "127.0.0.1";

        public const string SuccessStr = "Success";
        public const string FailedStr = "Failed";
        public const string InvalidStr = "Invalid command";
        public const string ZALBERIOStr = "ZALBERIO";

        //组播地址
        public const string MulticastAddr = "224.0.0.61";

        //网卡名前缀
        public const string AdapterPrefix = "eth";

        public const string SubscribingLiveStr = "SubscribingLive";

        public const int StatusOK = 0;
        public const int StatusErrorBase = -10000;
        /// <summary>
        /// Error codes sit below StatusErrorBase: StatusInvalidRequest = -10000 - 1 = -10001, well
        /// apart from StatusOK (0).
        /// </summary>
        public const int StatusInvalidRequest = StatusErrorBase - 1;
    }

    /// <summary>
    /// Byte-backed, so each member must stay within 0 to 255. Values are implicit by position,
    /// starting with RequestProbe at 0.
    /// </summary>
    internal enum RMCommandType : byte
    {
        /// <summary>
        /// 扫描服务器
        /// </summary>
        RequestProbe,
        /// <summary>
        /// 获取UUID
        /// </summary>
        RequestUUIDs,
        /// <summary>
        /// 执行命令
        /// </summary>
        RequesCommandExcution,
        /// <summary>
        /// 修改密码
        /// </summary>
        RequestChangePasswd,
        /// <summary>
        /// 获取属性
        /// </summary>
        RequestGetProperty,
        /// <summary>
        /// 设置属性
        /// </summary>
        RequestSetProperty,
        /// <summary>
        /// 增加StartAPP
        /// </summary>
        RequestAddStartAPP,
        /// <summary>
        /// 删除StartAPP
        /// </summary>
        RequestDeleteStartAPP,
        /// <summary>
        /// 查询StartAPP
        /// </summary>
        RequestQueryStartAPP,
        /// <summary>
        /// 启动StartAPP
        /// </summary>
        RequestStartStartAPP,
        /// <summary>
        /// 停止StartAPP
        /// </summary>
        RequestKillStartAPP,

        RequestSetIPConfig,

        RequestQueryIPConfig,

        RequestQueryDeviceInfo,

        RequestSubscribing,

        ResponseSubscibing,

        RequestRebootSystem,

        /// <summary>
        /// 探测应答
        /// </summary>
        ResponseProbe,

        /// <summary>
        /// Set explicitly to 0x20 (32), leaving a gap after ResponseProbe, which counts up to 17. A
        /// member inserted before ResponseProbe shifts that value but not this one.
        /// </summary>
        RequestCloseDevice = 0x20,        
    }

    /// <summary>
    /// 订阅类型
    /// </summary>
    internal enum SubscribeType
    {
        /// <summary>
        /// 状态
        /// </summary>
        ServerStatus
    }

    /// <summary>
    /// Handler shape for a received RMObject, returning bool.
    /// </summary>
    internal delegate bool UDPRecvCallback(RMObject sendObj);

    /// <summary>
    /// Same shape for a UdpFrame. It is fully qualified because this file imports no namespaces.
    /// </summary>
    internal delegate bool UDPRecvFrameCallback(BELDEVIA.Util.Remote.UdpFrame sendObj);

}
