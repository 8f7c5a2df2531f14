using System.Windows.Forms;
using static BELDEVIA.Util.Utility;

namespace BELDEVIA.VersionManage
{
    static class Constants
    {
        /// <summary>
        /// Key looked up through GetConfigValue to override the default driver base URL.
        /// </summary>
        public const string DriverBaseUrlStr = "DriverBaseUrl";
        /// <summary>
        /// Used whenever the configuration value is missing or empty; the trailing slash lets file
        /// names be appended directly.
        /// </summary>
        public const string DefaultDriverBaseUrl = "https://updates.example/upgrade/driver/";

        public const string DriverMappingInfoFileName = "DriverMappingInfo.json";

        /// <summary>
        /// Formats a driver name into its info file name, e.g. "ABC" becomes "ABC.json", which
        /// DriverManager appends to DriverInfoRequestUrl.
        /// </summary>
        public const string DriverInfoNameFormat = "{0}.json";

        /// <summary>
        /// 默认缓存数量，缓存所有适配过的硬件产品型号
        /// </summary>
        public const int DefaultCacheSize = 10000;

        /// <summary>
        /// 读取版本信息超时时间，单位毫秒
        /// </summary>
        public const int ReadTimeout = 3000;

        /// <summary>
        /// 解析数据超时时间，单位毫秒
        /// </summary>
        public const int ParseTimeout = 3000;

        public const int ReadRemoteInfoError = -1000;

        public const int InvalidDriverInfo = -1001;

        public const int DriverNotFound = -1002;

        /// <summary>
        /// 上位机驱动信息目录名称，该目录于根目录下
        /// </summary>
        public static string LocalDriverInfoPath = Application.StartupPath + "\\LocalDriverInfos\\";

        /// <summary>
        /// First fallback folder, tried by GetAllLocalDriverVersionData only when
        /// LocalDriverInfoPath does not exist.
        /// </summary>
        public static string LocalDriverInfoPathBak = Application.StartupPath + "\\DriverInfo\\";

        /// <summary>
        /// Second fallback folder, tried only when both LocalDriverInfoPath and
        /// LocalDriverInfoPathBak are missing.
        /// </summary>
        public static string LocalDriverInfoPathBak1 = Application.StartupPath + "\\DriverInfos\\";

        public static string LocalConfigPath = Application.StartupPath + "\\Config\\";

        public static string LocalFirmwarePath = Application.StartupPath + "\\Firmware\\";

        /// <summary>
        /// Empty means not yet resolved; the getter fills it on first use.
        /// </summary>
        private static string _driverInfoRequestUrl = string.Empty;

        /// <summary>
        /// 远程更新服务器端访问链接
        /// </summary>
        public static string DriverInfoRequestUrl
        {
            get
            {
                // The first read looks up the configuration and stores either that value or the
                // default. Because the default is never empty, later reads return the stored value
                // without consulting configuration again, so a configuration change takes effect
                // only after a restart.
                if (_driverInfoRequestUrl == null || _driverInfoRequestUrl == string.Empty)
                {
                    var tempUpgradeUrl = GetConfigValue(DriverBaseUrlStr);
                    _driverInfoRequestUrl = tempUpgradeUrl == null || tempUpgradeUrl == string.Empty ? DefaultDriverBaseUrl : tempUpgradeUrl;
                }
                return _driverInfoRequestUrl;
            }
        }

        /// <summary>
        /// 获取远程默认的软件升级数据集
        /// </summary>
        public static string DefaultSoftwareBaseUrl => DriverInfoRequestUrl.Replace("driver", "software");


        /// <summary>
        /// Uninstall registry key
        /// </summary>
        public const string UninstallKey = @"SoftWare\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Display Name
        /// </summary>
        public const string NameItem = "DisplayName";

        /// <summary>
        /// Display version
        /// </summary>
        public const string VersionItem = "DisplayVersion";

        /// <summary>
        /// Install date of software
        /// </summary>
        public const string InstallDateItem = "InstallDate";

        /// <summary>
        /// Software publisher name
        /// </summary>
        public const string PublisherItem = "Publisher";

        /// <summary>
        /// Unstall command
        /// </summary>
        public const string UninstallItem = "UninstallString";

        /// <summary>
        /// Publisher pattern
        /// </summary>
        public const string FitPublisher = "ZALBERIO";

        /// <summary>
        /// Anchored pattern for a whole device name: 2 to 5 word characters, an optional bus tag
        /// such as USB, PCIe or PXIe, then 4 to 10 characters from the class. For example, "AB" +
        /// "USB" + "5611" matches.
        /// </summary>
        public const string DeviceNamePattern = @"^(\w{2,5}(?:USB|PCI|PCIe|PCIE|PXI|PXIe|PXIe)?[\d|\w]{4,10})$";
    }
}
