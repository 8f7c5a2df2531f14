using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace BELDEVIA.Tests
{
    /// <summary>
    /// The program reads its files (Config/, LocalDriverInfos/, ...) from Application.StartupPath,
    /// the folder of the process's first argument. Under dotnet test that is the SDK's test host
    /// folder, so before any test runs the first argument is set (Mono embedding API) to a
    /// BELDEVIA.exe in the test output folder, where the build copies those files.
    /// </summary>
    static class ProgramFolder
    {
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        [ModuleInitializer]
        internal static void UseTestOutputFolder()
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(ProgramFolder).Assembly.Location), "BELDEVIA.exe");
            mono_runtime_set_main_args(1, new[] { exe });
        }
    }
}
