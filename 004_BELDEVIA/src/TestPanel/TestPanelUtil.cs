/*
 * Reads a per-driver test panel configuration from the TestPanel folder under the application
 * startup directory. The JSON file name comes from the driver name, and the file is parsed into a
 * TestPanelConfig whose two dictionaries map model keys to TestPanelInfo entries. Any read or
 * parse failure returns null instead of throwing.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace BELDEVIA.TestPanel
{
    static class TestPanelUtil
    {
        /// <summary>
        /// Resolved once, when the class is first used, from the startup directory plus the
        /// TestPanel subfolder.
        /// </summary>
        public static string TestPanelBasePath = $"{Application.StartupPath}{Path.DirectorySeparatorChar}TestPanel";

        /// <summary>
        /// 用于获取TestPanel配置信息
        /// </summary>
        /// <param name="driverName">驱动名称</param>
        /// <param name="model">模块名称，多个以/分割</param>
        /// <returns>TestPanel配置信息，无法获取或解析时为null</returns>
        public static TestPanelConfig GetTestPanel(string driverName, string model)
        {
            TestPanelConfig result = null;
            try
            {
                // For driver "ABC" this reads "<startup>\TestPanel\ABC_TestPanel.json" as UTF-8. A
                // missing file, an unreadable file or invalid JSON throws here, and the empty
                // catch leaves result as null.
                result = JsonConvert.DeserializeObject<TestPanelConfig>(File.ReadAllText($"{TestPanelBasePath}{Path.DirectorySeparatorChar}{driverName}_TestPanel.json", Encoding.UTF8));
            }
            catch { }
            return result;
        }
    }

    /// <summary>
    /// TestPanel配置信息
    /// </summary>
    class TestPanelConfig
    {
        /// <summary>
        /// 驱动名称
        /// </summary>
        public string DriverName { get; set; }
        /// <summary>
        /// 测试界面或工具(Key可以是具体型号，也可以是组合型号)
        /// </summary>
        public Dictionary<string, TestPanelInfo> TestPanels { get; }
        /// <summary>
        /// 自检测界面或工具(Key可以是具体型号，也可以是组合型号)
        /// </summary>
        public Dictionary<string, TestPanelInfo> SelfTest{ get; }

        /// <summary>
        /// Both dictionaries are get-only and created here, so Json.NET fills these instances from
        /// the JSON instead of assigning new ones, and a file without those keys still yields
        /// empty, non-null dictionaries.
        /// </summary>
        public TestPanelConfig()
        {
            TestPanels = new Dictionary<string, TestPanelInfo>();
            SelfTest = new Dictionary<string, TestPanelInfo>();
        }
    }

    /// <summary>
    /// Entry of a test or self-test dictionary, holding the path of the tool's main program
    /// relative to the panel location.
    /// </summary>
    class TestPanelInfo
    {
        /// <summary>
        /// 主程序相对路径
        /// </summary>
        public string Path { get; set; }
    }
}
