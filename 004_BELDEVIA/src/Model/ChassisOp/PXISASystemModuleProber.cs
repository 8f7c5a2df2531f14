/*
 * Walks the registry two levels deep, vendor keys and then model keys. For each model it asks
 * SystemModuleDriverOperator.GetInstance for a driver and stores it in LoadedOperators. UnloadAll
 * later disposes every stored driver and empties the map.
 */
using Microsoft.Win32;
using System.Collections.Generic;

namespace BELDEVIA.Model.ChassisOp
{
    /// <summary>
    /// Loads every system module driver registered under
    /// HKLM\SOFTWARE\PXISA\Services\System Modules\{vendor}\{model}.
    /// </summary>
    internal class PXISASystemModuleProber
    {
        const string SystemModulesKey = "SOFTWARE\\PXISA\\Services\\System Modules";

        /// <summary>
        /// Loaded drivers keyed by "vendor\model".
        /// </summary>
        public IDictionary<string, SystemModuleDriverOperator> LoadedOperators { get; } = new Dictionary<string, SystemModuleDriverOperator>();

        /// <summary>
        /// A driver that fails to load is left out.
        /// </summary>
        public void LoadAllModulesDriver()
        {
            using (var modules = Registry.LocalMachine.OpenSubKey(SystemModulesKey))
            {
                // A missing key means no system modules are registered, so nothing is loaded.
                if (modules == null)
                {
                    return;
                }
                foreach (var vendor in modules.GetSubKeyNames())
                {
                    using (var vendorKey = modules.OpenSubKey(vendor))
                    {
                        foreach (var model in vendorKey.GetSubKeyNames())
                        {
                            // An exception from one model is swallowed so the remaining models and
                            // vendors are still tried. For example, vendor A with models X and Y,
                            // where X fails, still yields the key "A\Y".
                            try
                            {
                                LoadedOperators[vendor + "\\" + model] = SystemModuleDriverOperator.GetInstance(vendor, model);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        public void UnloadAll()
        {
            foreach (var op in LoadedOperators.Values)
            {
                op.Dispose();
            }
            LoadedOperators.Clear();
        }
    }
}
