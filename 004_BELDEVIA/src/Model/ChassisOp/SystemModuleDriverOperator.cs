using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Microsoft.Win32;

namespace BELDEVIA.Model.ChassisOp
{
    /// <summary>
    /// System module drive operator
    /// </summary>
    internal class SystemModuleDriverOperator : IDisposable
    {
        /// <summary>
        /// Key for save instance list
        /// </summary>
        private static Dictionary<string, SystemModuleDriverOperator> _dict = new Dictionary<string, SystemModuleDriverOperator>();

        /// <summary>
        /// Driver library pointer
        /// </summary>
        private IntPtr _hLib;

        /// <summary>
        /// System module driver library reference
        /// </summary>
        private static Dictionary<string, IntPtr> _libs = new Dictionary<string, IntPtr>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 系统模块驱动库引用计数器
        /// </summary>
        private static Dictionary<string, int> _libsRefCount = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Driver vendor
        /// </summary>
        private string _vendor;

        /// <summary>
        /// 机箱型号
        /// </summary>
        private string _model;

        /// <summary>
        /// 驱动库文件名
        /// </summary>
        private string _filePath;

        /// <summary>
        /// 是否已经执行过Dispose
        /// </summary>
        private bool _disposed;

        #region kernel32.dll函数定义

        /// <summary>
        /// Load a dynamic link library(DLL)
        /// </summary>
        /// <param name="path">Name of dynamic link library(DLL)</param>
        /// <returns>Module handle if successful, otherwise Zero</returns>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string path);

        /// <summary>
        /// Get the proc address form the dynamic library
        /// </summary>
        /// <param name="lib">Module handle</param>
        /// <param name="funcName">Proc name</param>
        /// <returns>Proc address if successful, otherwise Zero</returns>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr lib, string funcName);

        /// <summary>
        /// // 释放已加载库
        /// </summary>
        /// <param name="hModule">Module handle</param>
        /// <returns>if successful return true, otherwise false</returns>
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        #endregion

        #region functions

        /// <summary>
        /// Get count of current system module drivers which support register opeations.
        /// </summary>
        /// <param name="vendor">Drivers vendor</param>
        /// <param name="model">XE8050 or XE1082</param>
        /// <param name="pNumPXIBuses">
        /// Function success, store number of count.
        /// Otherwise store zero
        /// </param>
        /// <returns>
        /// On Success, return zero, 
        /// otherwise return positive number is warning, 
        /// negative number is error.
        /// </returns>
        /// <remarks>
        /// Vendor name is getting from <Control><NT><CurrentVersion><Chassis> subkey of registry table value:<Vendor>,
        /// model name is getting from <Control><NT><CurrentVersion><Chassis> subkey of registry table value:<Model>,
        /// </remarks>
        public tPXISA_SystemModule_GetCount PXISA_SystemModule_GetCount { get; private set; }

        /// <summary>
        /// Get system support module name by index
        /// </summary>
        /// <param name="vendor">
        /// Drivers vendor
        /// </param>
        /// <param name="model">
        /// Drivers supported chassis model(XE8050 or XE1082).
        /// </param>
        /// <param name="index">Index of support module name</param>
        /// <param name="pName">Function success, store module name</param>
        /// <param name="pAddressInfo">Function success, store module address information</param>
        /// <returns>
        /// On Success, return zero, 
        /// otherwise return positive number is warning, 
        /// negative number is error.
        /// </returns>
        /// <remarks>
        /// model:
        ///     Vendor name is getting from 
        ///             <Control><NT><CurrentVersion><Chassis> subkey 
        ///             of registry table value:<Vendor>,
        ///     model name is getting from 
        ///             <Control><NT><CurrentVersion><Chassis> subkey 
        ///             of registry table value:<Model>,
        /// addressInfo:
        /// Driver Note Description
        /// tbs12 (1) Supports trigger configuration by remote register operation on the TBS trigger board, TBS1212 or TBS1292 installed in this chassis.
        /// tcbc14 (1) Supports gated configuration by remote register operation on the TCBC trigger board, TCBC1413, TCBC1482, or TCBC1436 device installed in slot 14 on several other chassis.
        /// tcbc15_0 (1) Supports gated configuration by remote register operation on the TCBC trigger board, TCBC1436 device installed in slot 15 on this chassis. Because the TCBC1436 device installed in slot 15 of the chassis does not have a stacking connector, you must install a jumper between pins 1 and 2 of J2 of slot 15 to enable cross-platform triggering.
        /// tcbc15_1 (1) Supports gated configuration by remote register operation on the TCBC trigger board, TCBC1413 or TCBC1482 device installed in slot 15 on several other chassis.
        /// tcap14 (2) Reads the temperature of each channel on attenuator modules, TCAP1411 and TCAP1476, installed in this chassis.
        /// tprb15 (3) Reads the current temperature of the temperature probe installed on PPA8 when System Control Module is in slot 15 .
        /// tprb16 (3) Reads the current temperature of the temperature probe installed on PPA8 when System Control Module is in slot 16 .
        /// tprb17 (3) Reads the current temperature of the temperature probe installed on PPA8 when System Control Module is in slot 17 .
        /// tprb18 (3) Reads the current temperature of the temperature probe installed on PPA8 when System Control Module is in slot 18 .
        /// tprb19 (3) Reads the current temperature of the temperature probe installed on PPA8 when System Control Module is in slot 19 .
        /// </remarks>
        public tPXISA_SystemModule_GetName PXISA_SystemModule_GetName { get; private set; }

        /// <summary>
        /// Get system module information
        /// </summary>
        /// <param name="name">Module name</param>
        /// <param name="addressInfo">Module address information</param>
        /// <param name="field">
        /// tag: Get configured/enabled channel mask,
        /// see registered enumeration type (PXISA_SystemModuleGetInformationField)
        /// If the driver supports register operation, 
        /// this parameter can be either a literal value or a constant value 
        /// prefixed with PXISA_ADDR_.
        /// </param>
        /// <param name="pValue">On Success store module information, whether or not Failed to store zero</param>
        /// <returns>
        /// On Success, return zero, 
        /// otherwise return positive number is warning, 
        /// negative number is error.
        /// </returns>
        public tPXISA_SystemModule_GetInformation PXISA_SystemModule_GetInformation { get; private set; }

        /// <summary>
        /// System module driver provide register
        /// </summary>
        public tPXISA_SystemModule_SMBusOperation PXISA_SystemModule_SMBusOperation { get; private set; }

        #endregion

        /// <summary>
        /// Driver vendor
        /// </summary>
        public string Vendor => _vendor;

        /// <summary>
        /// Chassis model
        /// </summary>
        public string Model => _model;

        /// <summary>
        /// Get instance by vendor and model
        /// </summary>
        /// <param name="vendor">Vendor</param>
        /// <param name="model">Chassis model</param>
        /// <returns>SystemModuleDriverOperator</returns>
        public static SystemModuleDriverOperator GetInstance(string vendor, string model)
        {
            // Guards the whole lookup-or-create step so two threads asking for the same vendor and
            // model share one instance instead of both constructing and the second Add throwing.
            lock (_dict)
            {
                // The cache key is vendor and model joined by an underscore, so "A_B"/"C" and
                // "A"/"B_C" would map to the same key "A_B_C".
                if (_dict.ContainsKey($"{vendor}_{model}"))
                {
                    return _dict[$"{vendor}_{model}"];
                }
                else
                {
                    // Construction runs under the dictionary lock, so a slow registry read or
                    // driver load blocks every other caller of GetInstance and Dispose.
                    SystemModuleDriverOperator info = new SystemModuleDriverOperator(vendor, model);
                    _dict.Add($"{vendor}_{model}", info);
                    return info;
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="vendor">Driver vendor</param>
        /// <param name="model">Chassis model</param>
        private SystemModuleDriverOperator(string vendor, string model)
        {
            // Vendor and model must be set before Init, because Init builds the registry path from
            // them.
            _vendor = vendor;
            _model = model;
            // Init only loads or shares a library handle while this is zero.
            _hLib = IntPtr.Zero;
            Init();
        }

        /// <summary>
        /// Create driver library handle and get functions instance.
        /// </summary>
        private void Init()
        {
            _filePath = String.Empty;
            // Each vendor/model pair needs its own registry subkey naming the driver library;
            // without it the constructor throws and nothing is cached.
            RegistryKey reg_sys = Registry.LocalMachine.OpenSubKey($"SOFTWARE\\PXISA\\Services\\System Modules\\{_vendor}\\{_model}");
            if (reg_sys == null)
            {
                throw new Exception($"Not support vendor/model({_vendor}/{_model})");
            }
            // Throws NullReferenceException if the subkey exists but has no "Library" value.
            _filePath = reg_sys.GetValue("Library").ToString();
            if (_hLib == IntPtr.Zero)
            {
                // The library table and its reference counts are shared by every instance, so they
                // are only read or changed under this lock.
                lock (_libs)
                {
                    // Library paths compare case-insensitively, so two models whose registry
                    // entries differ only in letter case share one loaded handle.
                    if (_libs.ContainsKey(_filePath))
                    {
                        _hLib = _libs[_filePath];
                    }
                    else
                    {
                        // The count is created at zero before loading, and the increment below is
                        // shared by the fresh-load and already-loaded paths.
                        _libsRefCount[_filePath] = 0;
                        _hLib = LoadLibrary(_filePath);    ///加载外部的动态启动库
                        // If the load fails the method throws before the handle is cached; the
                        // zero count entry stays in the table.
                        if (_hLib == IntPtr.Zero)
                        {
                            throw new Exception("Load system module driver failed.");
                        }
                        _libs.Add(_filePath, _hLib);
                    }

                    // Every instance counts once per library; Dispose frees the handle only when
                    // this count falls back to zero.
                    _libsRefCount[_filePath]++;
                }
            }

            // This one goes through Invoke, which does not check for a null address, unlike the
            // GetFunction calls below that throw when an export is missing.
            PXISA_SystemModule_SMBusOperation = (tPXISA_SystemModule_SMBusOperation)Invoke("PXISA_SystemModule_SMBusOperation", typeof(tPXISA_SystemModule_SMBusOperation));

            // 获取系统模块数量函数
            PXISA_SystemModule_GetCount = GetFunction<tPXISA_SystemModule_GetCount>("PXISA_SystemModule_GetCount");

            // 获取系统模块名称函数
            PXISA_SystemModule_GetName = GetFunction<tPXISA_SystemModule_GetName>("PXISA_SystemModule_GetName");

            // A missing export in any of these lookups throws from the constructor after the
            // library count was already raised.
            PXISA_SystemModule_GetInformation = GetFunction<tPXISA_SystemModule_GetInformation>("PXISA_SystemModule_GetInformation");
        }

        #region Dispose

        /// <summary>
        /// Release driver library handle.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose must not lower the shared reference count again.
            if (_disposed)
            {
                return;
            }

            // The dictionary lock is taken before the library lock, in the same order GetInstance
            // then Init take them, so the two paths cannot deadlock each other.
            lock (_dict)
            {
                lock (_libs)
                {
                    // Assumes Init finished loading; _filePath must be a key in the count table or
                    // this indexer throws.
                    _libsRefCount[_filePath]--;
                    if (_libsRefCount[_filePath] == 0)
                    {
                        // The native handle is released only by the last instance that used this
                        // library path.
                        FreeLibrary(_hLib);
                        _libs.Remove(_filePath);
                        _libsRefCount.Remove(_filePath);
                    }

                    _disposed = true;
                }

                // Removing the cache entry lets a later GetInstance for the same pair build a
                // fresh instance and reload the driver.
                if (_dict.ContainsKey($"{_vendor}_{_model}"))
                {
                    _dict.Remove($"{_vendor}_{_model}");
                }
            }
        }

        #endregion

        #region Native System Module Driver Operation
        #region High Level Functions
        #region 函数调用封装
        /// <summary>
        /// 获取系统模块数量
        /// </summary>
        /// <returns>可寄存器操作的系统模块数量</returns>
        /// <exception cref="ObjectDisposedException">对象已被释放</exception>
        /// <exception cref="Exception">驱动异常</exception>
        /// <exception cref="NotSupportedException">函数不支持</exception>
        public int GetModuleCount()
        {
            if (_disposed)
                throw new ObjectDisposedException("");

            if (PXISA_SystemModule_GetCount == null)
                throw new NotSupportedException("PXISA_SystemModule_GetCount函数不支持");

            // The driver writes the count into this through the ref argument; it starts at zero so
            // a failed call leaves zero.
            int NumberOfModules = 0;
            int result = PXISA_SystemModule_GetCount(
                _vendor,           // 驱动供应商
                _model,            // 支持的机箱型号
                ref NumberOfModules// 输出模块数量
            );

            // Zero is success; positive warnings are treated as failures here too, the same as
            // negative errors.
            if (result != 0) // PXISA_Result.Success
                throw new Exception($"获取模块数量失败: {result}");

            return NumberOfModules;
        }
        /// <summary>
        /// 根据索引获取系统模块名称，包含模块名称和地址信息。
        /// </summary>
        /// <param name="index">模块索引</param>
        /// <returns>模块名称，包含模块名称和地址信息</returns>
        /// <exception cref="ObjectDisposedException">对象已被释放</exception>
        /// <exception cref="Exception">驱动异常</exception>
        /// <exception cref="NotSupportedException">函数不支持</exception>
        public KeyValuePair<string, string> GetModuleName(int index)
        {
            if (_disposed)
                throw new ObjectDisposedException("");

            if (PXISA_SystemModule_GetName == null)
                throw new NotSupportedException("PXISA_SystemModule_GetName函数不支持");

            // Each output buffer is 256 bytes, so the driver must write a NUL-terminated ANSI
            // string shorter than that for each one.
            IntPtr pName = Marshal.AllocHGlobal(256);
            IntPtr pAddr = Marshal.AllocHGlobal(256);

            try
            {
                int result = PXISA_SystemModule_GetName(
                    _vendor,    // 驱动供应商
                    _model,     // 支持的机箱型号
                    index,      // 模块索引
                    pName,      // 输出名称
                    pAddr       // 输出地址信息
                );
                if (result != 0) // PXISA_Result.Success
                    throw new Exception($"获取模块名称失败 (索引={index}): {result}");
                // The strings are copied into managed memory before the finally block frees both
                // buffers.
                string name = Marshal.PtrToStringAnsi(pName);
                string address = Marshal.PtrToStringAnsi(pAddr);

                // 防止Marshal返回null（虽然理论上不会，但防御式编程）
                if (name == null) name = string.Empty;
                // An empty string stands in for a null address so callers never get a null value
                // in the pair.
                return new KeyValuePair<string, string>(name, address ?? string.Empty);
            }
            finally
            {
                // 确保始终释放非托管内存
                Marshal.FreeHGlobal(pName);
                Marshal.FreeHGlobal(pAddr);
            }
        }


        /// <summary>
        /// 获取所有系统模块名称列表
        /// </summary>
        /// <returns>包含所有模块名称的列表</returns>
        public List<KeyValuePair<string, string>> GetAllModuleNames()
        {
            if (_disposed)
                throw new ObjectDisposedException("");

            // A failure to read the count throws out of this method, while failures for single
            // indexes are skipped below.
            int moduleCount = GetModuleCount();
            List<KeyValuePair<string, string>> namesList = new List<KeyValuePair<string, string>>();

            for (int i = 0; i < moduleCount; i++)
            {
                try
                {
                    // A failing index is logged and left out, so the list can be shorter than the
                    // count and is no longer aligned with driver indexes.
                    namesList.Add(GetModuleName(i));
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"获取模块 {i} 信息失败: {ex.Message}");
                }
            }

            return namesList;
        }

        /// <summary>
        /// 获取系统模块信息
        /// </summary>
        /// <param name="name">模块名称</param>
        /// <param name="addressInfo">模块地址信息</param>
        /// <param name="field">要获取的信息字段</param>
        /// <returns>字段值</returns>
        /// <exception cref="ObjectDisposedException">对象已被释放</exception>
        /// <exception cref="Exception">驱动异常</exception>
        /// <exception cref="NotSupportedException">函数不支持</exception>
        public int GetModuleInformation(string name, string addressInfo, int field)
        {

            if (_disposed)
                throw new ObjectDisposedException("");

            if (PXISA_SystemModule_GetInformation == null)
                throw new NotSupportedException("PXISA_SystemModule_GetInformation函数不支持");

            int value = 0;
            int result = PXISA_SystemModule_GetInformation(
                name,       // 模块名称
                addressInfo,// 模块地址信息
                field,      // 字段
                ref value   // 输出字段值
            );

            // Like the other calls, any non-zero result, warning or error, raises an exception
            // naming the module and field.
            if (result != 0) // PXISA_Result.Success
                throw new Exception($"获取模块信息失败: {result} (名称={name}, 字段={field})");

            return value;
        }

        #endregion
        #endregion
        #region Low Level Functions
        /// <summary>
        /// 获取dll文件中指定函数的委托类型
        /// </summary>
        /// <param name="name">函数名</param>
        /// <param name="t">函数类型</param>
        /// <returns>代理类型的特定函数</returns>
        private Delegate Invoke(string name, Type t)
        {
            // The returned address is not checked; if the export is missing, the conversion below
            // fails with a framework exception rather than the driver-specific message.
            var fun = GetProcAddress(_hLib, name);
            return Marshal.GetDelegateForFunctionPointer(fun, t);
        }

        /// <summary>
        /// 获取驱动函数并转换为指定的委托类型
        /// </summary>
        /// <typeparam name="T">委托类型（必须继承Delegate）</typeparam>
        /// <param name="funcName">函数名（区分大小写）</param>
        /// <returns>转换后的委托实例</returns>
        /// <exception cref="Exception">当GetProcAddress失败时抛出异常</exception>
        private T GetFunction<T>(string funcName) where T : Delegate
        {
            // 获取函数地址
            IntPtr funcPtr = GetProcAddress(_hLib, funcName);
            if (funcPtr == IntPtr.Zero)
            {
                // The import is declared without SetLastError, so this code is not guaranteed to
                // reflect the failed GetProcAddress call.
                int errorCode = Marshal.GetLastWin32Error();
                throw new Exception($"获取函数地址失败 (Error Code: {errorCode}): {funcName}");
            }

            // 转换为指定委托类型
            return Marshal.GetDelegateForFunctionPointer<T>(funcPtr);
        }
        #endregion
        #endregion
    }
}
