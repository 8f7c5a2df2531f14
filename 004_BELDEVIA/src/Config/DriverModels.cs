/*
 * Loads a JSON map from string keys to lists of strings, read once from Config\DriverModels.json
 * under the application's startup folder when the static class is first used. Path separators are
 * rewritten to suit Unix or Windows. Any failure while reading or parsing is swallowed, which
 * leaves DriverModelsConfig null, so callers must handle null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BELDEVIA.Config
{
    static class DriverModels
    {
        const string DriverConfigJson = "Config\\DriverModels.json";
        public static Dictionary<string, List<string>> DriverModelsConfig { get; }
        static DriverModels()
        {
            try
            {
                var Path = System.Windows.Forms.Application.StartupPath + "\\" + DriverConfigJson;
                if (Environment.OSVersion.Platform == System.PlatformID.Unix)
                {
                    Path = Path.Replace(@"\", "/");
                }
                else
                {
                    Path = Path.Replace("/", @"\");
                }
                DriverModelsConfig = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(System.IO.File.ReadAllText(Path, Encoding.UTF8));
            }
            catch (Exception)
            {
            }
        }
    }
}
