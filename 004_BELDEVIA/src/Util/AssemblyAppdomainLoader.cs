/*
 * Hosts driver loading in a separate AppDomain named "DriverLoader" and tears that domain down on
 * request. The constructor builds a setup that probes and shadow-copies both the given directory
 * and the current base directory, creates the domain, and creates a RemoteLoader inside it from
 * the executing assembly. Callers reach the domain only through the RemoteLoader field. Unload
 * then releases the domain, and after that RemoteLoader no longer points into a live domain.
 */
using System;
using System.Runtime.ExceptionServices;
using static BELDEVIA.Config.ConfigPath;

namespace BELDEVIA.Util
{
    public class AssemblyAppdomainLoader
    {
        /// <summary>
        /// Holds the child domain until Unload succeeds; null means it has already been unloaded.
        /// </summary>
        private AppDomain _appDomain;
        public readonly RemoteLoader RemoteLoader;

        /// <summary>
        /// baseDirectory is placed first in both PrivateBinPath and ShadowCopyDirectories, which
        /// are semicolon-separated lists, so assemblies there are probed before the base directory
        /// and loaded from shadow copies rather than locked in place.
        /// </summary>
        public AssemblyAppdomainLoader(string baseDirectory)
        {
            AppDomainSetup setup = new AppDomainSetup()
            {
                ApplicationName = "DriverLoader",
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                //自定义配置的文件目录
                PrivateBinPath = baseDirectory + ";" + AppDomain.CurrentDomain.BaseDirectory,
                //自定义配置的缓存目录
                CachePath = AppDomain.CurrentDomain.BaseDirectory,
                //设置为true才是真正使用ShadowCopyDirectories进行影子复制
                ShadowCopyFiles = "true",
                //自定义配置的影子复制目录
                ShadowCopyDirectories = baseDirectory + ";" + AppDomain.CurrentDomain.BaseDirectory
            };
            //创建AppDomain
            _appDomain = AppDomain.CreateDomain("DriverLoader", AppDomain.CurrentDomain.Evidence, setup);
            _appDomain.FirstChanceException += _appDomain_FirstChanceException;
            _appDomain.UnhandledException += _appDomain_UnhandledException;
            //跨域创建RemoteLoader对象，得到的是代理对象，调用其方法时在新的AppDomain中执行
            string exeAssembly = System.Reflection.Assembly.GetExecutingAssembly().GetName().FullName;
            // Loads the executing assembly into the new domain by its full display name and
            // creates RemoteLoader there by its full type name. This only works if that assembly
            // can be resolved from the setup's ApplicationBase.
            this.RemoteLoader = (RemoteLoader)_appDomain.CreateInstanceAndUnwrap(exeAssembly, typeof(RemoteLoader).FullName);
        }

        private static void _appDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        private static void _appDomain_FirstChanceException(object sender, System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs e)
        {
        }

        /// <summary>
        /// 卸载AppDomain
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void Unload()
        {
            // A second call returns early because the field is already null. The field is cleared
            // only after AppDomain.Unload returns, so a failed unload leaves it set and Unload can
            // be tried again. CannotUnloadAppDomainException is passed on to the caller, while any
            // other exception is swallowed; with HandleProcessCorruptedStateExceptions applied,
            // that includes corrupted-state exceptions.
            try
            {
                if (_appDomain == null)
                {
                    return;
                }

                AppDomain.Unload(_appDomain);
                _appDomain = null;
            }
            catch (CannotUnloadAppDomainException ex)
            {
                throw ex;
            }
            catch (Exception)
            {
            }
        }
    }
}
