using System.Collections.Generic;
using System.Reflection;

namespace BELDEVIA.SeeSharp
{
    /// <summary>
    /// Loads each SeeSharp driver assembly once and hands out the same Assembly afterwards.
    /// </summary>
    static class SeeSharpDriverCache
    {
        private static readonly Dictionary<string, Assembly> _assemblies = new Dictionary<string, Assembly>();

        public static Assembly GetDriverAssembly(string driverPath)
        {
            lock (_assemblies)
            {
                if (!_assemblies.TryGetValue(driverPath, out var assembly))
                {
                    assembly = Assembly.LoadFrom(driverPath);
                    _assemblies.Add(driverPath, assembly);
                }
                return assembly;
            }
        }
    }
}
