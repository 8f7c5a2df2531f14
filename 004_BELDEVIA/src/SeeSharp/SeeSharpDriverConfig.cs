using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace BELDEVIA.SeeSharp
{
    /// <summary>
    /// Scan configuration of one SeeSharp driver: its assembly and the models it serves.
    /// </summary>
    class SeeSharpDriverConfig
    {
        /// <summary>
        /// Configurations keyed by driver name. Null while no SeeSharp driver is configured, and
        /// the scan is then skipped.
        /// </summary>
        public static Dictionary<string, SeeSharpDriverConfig> ConfigList { get; set; }

        public string DriverName { get; set; }

        /// <summary>
        /// Driver assembly path; a relative path is taken from the startup folder.
        /// </summary>
        public string DriverPath { get; set; }

        /// <summary>
        /// Model configurations keyed by the model without dashes.
        /// </summary>
        public Dictionary<string, ModelCfg> ModelsConfig { get; } = new Dictionary<string, ModelCfg>();

        public string GetDriverFullPath()
        {
            return Path.Combine(Application.StartupPath, DriverPath ?? string.Empty);
        }
    }

    /// <summary>
    /// One model of a SeeSharp driver and the DeviceBase type that scans it.
    /// </summary>
    class ModelCfg
    {
        public string Model { get; set; }

        /// <summary>
        /// Passed to DeviceBase.GetDeviceInfoList.
        /// </summary>
        public string DeviceParam { get; set; }

        /// <summary>
        /// Assembly-qualified name of the DeviceBase subclass.
        /// </summary>
        public string DeviceType { get; set; }

        public Type GetDeviceType()
        {
            return Type.GetType(DeviceType, true);
        }
    }
}
