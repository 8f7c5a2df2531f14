/*
 * Wraps a native trigger manager library, loaded at run time, for one chassis. It exposes calls to
 * reserve, route, clear and query trigger lines. GetInstance turns a chassis name into a vendor, a
 * model and a chassis index, and keeps one instance per combination in a static dictionary, so
 * callers share one session. The private constructor runs Init, which finds the library path in
 * the registry, loads it, binds each native export to a delegate, reads an optional bus list from
 * pxiesys.ini and opens the chassis session. Each public operation passes that session to a native
 * call and turns a nonzero return code into an exception, while Dispose closes the session once.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace BELDEVIA.Model.ChassisOp
{
    internal class TriggerManagerOperator : IDisposable
    {
        /// <summary>
        /// 使用其他触发Bus
        /// </summary>
        public List<int> TriggerBusList = new List<int>();
        /// <summary>
        /// Module handle returned by LoadLibrary, which Invoke uses to resolve every export; Init
        /// loads the library only while this is still zero.
        /// </summary>
        private IntPtr _hLib = IntPtr.Zero;
        #region 动态调用触发管理器库
        /// <summary>
        /// 打开机箱
        /// </summary>
        /// <param name="chassisNum">机箱序号</param>
        /// <param name="clientLabel">客户端标识(C++程序传入的类型为char*，可传入'null'或长度为255的空格字符串)</param>
        /// <param name="session">会话句柄</param>
        /// <returns></returns>
        private delegate int tPXISA_ChassisTrig_OpenChassis(
            int chassisNum,
            string clientLabel,
            out IntPtr session);
        /// <summary>
        /// Each delegate field is bound in Init from the library export of the same name, and the
        /// public methods call only through these fields.
        /// </summary>
        private tPXISA_ChassisTrig_OpenChassis PXISA_ChassisTrig_OpenChassis;

        /// <summary>
        /// 关闭机箱
        /// </summary>
        /// <param name="session">会话句柄</param>
        /// <returns></returns>
        private delegate int tPXISA_ChassisTrig_CloseChassis(IntPtr session);
        /// <summary>
        /// Called only from Dispose, which then zeroes the session so the close is not repeated.
        /// </summary>
        private tPXISA_ChassisTrig_CloseChassis PXISA_ChassisTrig_CloseChassis;

        /// <summary>
        /// 设置线预约状态
        /// </summary>
        /// <param name="session">会话句柄</param>
        /// <param name="bus">总线编号</param>
        /// <param name="line">线编号</param>
        /// <param name="reserved">预约状态</param>
        /// <returns></returns>
        private delegate int tPXISA_ChassisTrig_SetReservation(
            IntPtr session,
            int bus,
            int line,
            int reserved);
        /// <summary>
        /// SetTrigLineReservation passes 1 for reserve and 0 for release in the reserved argument.
        /// </summary>
        private tPXISA_ChassisTrig_SetReservation PXISA_ChassisTrig_SetReservation;

        /// <summary>
        /// 配置通道
        /// </summary>
        /// <param name="session">会话句柄</param>
        /// <param name="srcBus">源总线编号</param>
        /// <param name="srcLine">源线编号</param>
        /// <param name="destBus">目标总线编号</param>
        /// <param name="destLine">目标线编号</param>
        /// <returns></returns>
        private delegate int tPXISA_ChassisTrig_SetRoute(
            IntPtr session, 
            int srcBus, 
            int srcLine, 
            int destBus, 
            int destLine);
        private tPXISA_ChassisTrig_SetRoute PXISA_ChassisTrig_SetRoute;

        /// <summary>
        /// 清除路由
        /// </summary>
        /// <param name="session">会话句柄</param>
        /// <param name="destBus">目标总线编号</param>
        /// <param name="destLine">目标线编号</param>
        /// <returns></returns>
        private delegate int tPXISA_ChassisTrig_ClearRoute(
            IntPtr session,
            int destBus,
            int destLine);
        private tPXISA_ChassisTrig_ClearRoute PXISA_ChassisTrig_ClearRoute;

        /// <summary>
        /// 获取线信息
        /// </summary>
        /// <param name="session">会话句柄</param>
        /// <param name="bus">总线编号</param>
        /// <param name="line">线编号</param>
        /// <param name="lineState">线状态(见PXITrigLineState)</param>
        /// <param name="srcBus">源总线编号</param>
        /// <param name="srcLine">源线编号</param>
        /// <param name="clientLabel">客户端标识</param>
        /// <returns></returns>
        private delegate int tPXISA_ChassisTrig_GetLineInformation(
            IntPtr session, 
            int bus,
            int line,
            out int lineState,
            out int srcBus,
            out int srcLine,
            StringBuilder clientLabel);
        /// <summary>
        /// The caller owns the StringBuilder the library writes the label into; GetTrigLineInfo
        /// sizes it at 128 characters.
        /// </summary>
        private tPXISA_ChassisTrig_GetLineInformation PXISA_ChassisTrig_GetLineInformation;

        /// <summary>
        /// 动态加载外部dll
        /// </summary>
        /// <param name="path">dll路径</param>
        /// <returns>dll模块句柄(IntPtr)</returns>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string path);

        /// <summary>
        /// 获取外部dll指定函数的指针
        /// </summary>
        /// <param name="lib">加载的dll模块句柄</param>
        /// <param name="funcName">函数名称</param>
        /// <returns>函数指针 (IntPtr)</returns>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr lib, string funcName);

        /// <summary>
        /// 卸载外部dll
        /// </summary>
        /// <param name="lib">lib加载的dll模块句柄</param>
        /// <returns>bool</returns>
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr lib);
        #endregion
        /// <summary>
        /// Vendor and model together pick the registry key in Init that holds the library path.
        /// </summary>
        private string _vendor;
        private string _model;
        /// <summary>
        /// Used both as the native chassis number for OpenChassis and as the ini section suffix, so
        /// index 2 reads section "Chassis2".
        /// </summary>
        private int _chassisIdx;
        /// <summary>
        /// Passed to every native call; Init sets it through OpenChassis and Dispose resets it to
        /// zero.
        /// </summary>
        private IntPtr _session = IntPtr.Zero;
        /// <summary>
        /// Label given to OpenChassis and exposed through ClientLabel, so callers can compare it
        /// with the label GetTrigLineInfo reports for a line.
        /// </summary>
        private const string _clietLabel = @"ZALBERIO Static Trigger Settings";

        #region 实例管理
        /// <summary>
        /// Cache keyed by vendor, model and chassis index joined with underscores; all access
        /// happens while holding a lock on the dictionary itself.
        /// </summary>
        private static Dictionary<string, TriggerManagerOperator> _dict = new Dictionary<string, TriggerManagerOperator>();
        public static string ClientLabel
        {
            get
            {
                return _clietLabel;
            }
        }

        /// <summary>
        /// Returns the cached instance for the key or builds a new one. Construction runs inside
        /// the lock, so if Init throws, nothing is stored under that key.
        /// </summary>
        public static TriggerManagerOperator GetInstance(string chassis)
        {
            string vendor = null;
            string model = null;
            string sysName = null;
            string addrInfo = null;
            int chassisIdx = 0;
            SystemModuleDriverOperator sysModOp = null;
            string chassisVendor = null, chassisModel = null;
            string[] arrays = null;

            // Names starting with "PXI-2" must split on '-' into at least five parts, or indexing
            // throws. Such a name carries no chassis number, so chassisIdx stays 0 and the
            // instance is cached by the system module's vendor and model.
            if (!string.IsNullOrWhiteSpace(chassis) && chassis.StartsWith("PXI-2"))
            {
                arrays = chassis.Split('-');
                vendor = arrays[2];
                model = $"{arrays[3]}-{arrays[4]}";
            }
            else
            {
                // Fills vendor and model through the ref arguments; the other outputs are not used
                // here.
                ChassisInfoOperator.GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref vendor, ref model, ref sysName, ref addrInfo, ref sysModOp);
                // All digits in the name are joined into one number: "Chassis12" gives 12, and
                // "A1B2" also gives 12. A name with no digits leaves an empty string, which
                // Convert.ToInt32 rejects with a FormatException.
                chassisIdx = Convert.ToInt32(Regex.Replace(chassis, "[^0-9]+", ""));
            }
            lock (_dict)
            {
                // With vendor "V", model "M1" and index 0, the key is "V_M1_0".
                if (_dict.ContainsKey(vendor + "_" + model + "_" + chassisIdx.ToString()))
                {
                    return _dict[vendor + "_" + model + "_" + chassisIdx.ToString()];
                }
                else
                {
                    TriggerManagerOperator triggerManagerOperator = new TriggerManagerOperator(vendor, model, chassisIdx);
                    _dict.Add(vendor + "_" + model + "_" + chassisIdx.ToString(), triggerManagerOperator);
                    return triggerManagerOperator;
                }
            }
        }
        #endregion

        private TriggerManagerOperator(string vendor, string model, int chassisIdx)
        {
            _vendor = vendor;
            _model = model;
            _chassisIdx = chassisIdx;
            Init();
        }

        /// <summary>
        /// Steps run in this order: registry lookup, library load, delegate binding, bus list read,
        /// then chassis open. The open needs the bound delegate, so it has to come last.
        /// </summary>
        private void Init()
        {
            string libraypath = string.Empty;

            RegistryKey chassisManagers = Registry.LocalMachine;
            // The model-specific key is tried first and the vendor-level key only when it is
            // absent.
            RegistryKey lib = chassisManagers.OpenSubKey(string.Format(@"SOFTWARE\PXISA\Services\Trigger Managers\{0}\{1}", _vendor,_model));
            // If no model-specific key exists, then read generic vendor-specific key
            // 没有指定机型里就读公共路径
            if (lib == null)
            {
                lib = chassisManagers.OpenSubKey(string.Format(@"SOFTWARE\PXISA\Services\Trigger Managers\{0}", _vendor));
            }
            // The "Library" value is the path handed to LoadLibrary.
            libraypath = lib.GetValue("Library").ToString();

            if (_hLib == IntPtr.Zero)
            {
                _hLib = LoadLibrary(libraypath);
            }


            // Each export is looked up by its exact name; Invoke wraps the returned pointer in the
            // delegate type given.
            PXISA_ChassisTrig_OpenChassis = (tPXISA_ChassisTrig_OpenChassis)Invoke("PXISA_ChassisTrig_OpenChassis", typeof(tPXISA_ChassisTrig_OpenChassis));
            PXISA_ChassisTrig_CloseChassis = (tPXISA_ChassisTrig_CloseChassis)Invoke("PXISA_ChassisTrig_CloseChassis", typeof(tPXISA_ChassisTrig_CloseChassis));
            PXISA_ChassisTrig_SetReservation = (tPXISA_ChassisTrig_SetReservation)Invoke("PXISA_ChassisTrig_SetReservation", typeof(tPXISA_ChassisTrig_SetReservation));
            PXISA_ChassisTrig_SetRoute = (tPXISA_ChassisTrig_SetRoute)Invoke("PXISA_ChassisTrig_SetRoute", typeof(tPXISA_ChassisTrig_SetRoute));
            PXISA_ChassisTrig_ClearRoute = (tPXISA_ChassisTrig_ClearRoute)Invoke("PXISA_ChassisTrig_ClearRoute", typeof(tPXISA_ChassisTrig_ClearRoute));
            PXISA_ChassisTrig_GetLineInformation = (tPXISA_ChassisTrig_GetLineInformation)Invoke("PXISA_ChassisTrig_GetLineInformation", typeof(tPXISA_ChassisTrig_GetLineInformation));

            // 通过指定的总线进行同步
            string triggerBusList = Util.IniReader.ReadString((Environment.GetFolderPath(Environment.SpecialFolder.Windows) is string w && w.Length > 0 ? w : Environment.GetEnvironmentVariable("WINDIR")) + @"\pxiesys.ini", "Chassis" + _chassisIdx.ToString(), "TriggerBusList", string.Empty);
            // The list comes from key TriggerBusList in section Chassis{index} of pxiesys.ini in
            // the Windows folder, or in WINDIR when that folder path is empty. An empty result
            // leaves TriggerBusList as it is.
            if (triggerBusList != string.Empty)
            {
                // Spaces are stripped so that " 1, 2" splits into "1" and "2".
                triggerBusList = triggerBusList.Replace(" ", "");
                List<string> listStrTmp = new List<string>(triggerBusList.Split(','));

                // Cleared so that only the values parsed from this read remain.
                TriggerBusList.Clear();
                foreach (string strTmp in listStrTmp)
                {
                    // Entries that do not parse are skipped: "1,x,3" yields 1 and 3, and an empty
                    // entry from a trailing comma is dropped.
                    try
                    {
                        TriggerBusList.Add(Convert.ToInt32(strTmp));
                    }
                    catch { }
                }
            }
            
            int ret = 0;
            // A nonzero code and a zero handle both count as failure. When only the handle is
            // missing, the message shows Error Code=0.
            if ((ret = PXISA_ChassisTrig_OpenChassis(_chassisIdx, _clietLabel, out _session)) != 0
                || _session == IntPtr.Zero)
                throw new Exception(string.Format("Open chassis faild. Error Code={0}.",ret));
        }

        /// <summary>
        /// Resolves the named export in the loaded module and wraps its pointer as a delegate of
        /// type t.
        /// </summary>
        private Delegate Invoke(string name, Type t)
        {
            return Marshal.GetDelegateForFunctionPointer(GetProcAddress(_hLib, name), t);
        }
        
        /// <summary>
        /// A null info is replaced with a new object; otherwise the caller's object is filled in
        /// place.
        /// </summary>
        public void GetTrigLineInfo(int bus, int line, ref PXITrigLineInfo info)
        {
            if (info == null)
                info = new PXITrigLineInfo();
            int lineState, srcBus, srcLine;
            int ret = 0;
            // Receives the client label of the line's current owner, up to the 128-character
            // capacity given.
            StringBuilder clientLabel = new StringBuilder(128);
            if ((ret = PXISA_ChassisTrig_GetLineInformation(_session, bus, line, out lineState, out srcBus, out srcLine, clientLabel)) != 0)
            {
                throw new Exception(string.Format("GetLineInformation faild. Error Code={0}", ret));
            }
            info.State = (PXITrigLineState)lineState;
            // For an Unconfigured line, the source bus and line are forced to 0, whatever the
            // library wrote.
            info.SrcBus = info.State == PXITrigLineState.Unconfigured ? 0 : srcBus;
            info.SrcLine = info.State == PXITrigLineState.Unconfigured ? 0 : srcLine;
            info.ClientLabel = clientLabel.ToString();
        }

        /// <summary>
        /// Maps reserve true to 1 and false to 0 for the native call, and throws with the returned
        /// code when it is nonzero.
        /// </summary>
        public void SetTrigLineReservation(int bus, int line, bool reserve)
        {
            int ret = 0;
            if ((ret = PXISA_ChassisTrig_SetReservation(_session, bus, line, reserve ? 1 : 0)) != 0)
                throw new Exception(string.Format("SetReservation faild. Error Code={0}", ret));
        }

        /// <summary>
        /// Routes the source bus and line to the destination bus and line on this session, and
        /// throws with the native code on failure.
        /// </summary>
        public void SetTrigLineRoute(int srcBus, int srcLine, int destBus, int destLine)
        {
            int ret = 0;
            if ((ret = PXISA_ChassisTrig_SetRoute(_session, srcBus, srcLine, destBus, destLine)) != 0)
                throw new Exception(string.Format("SetRoute faild. Error Code={0}", ret));
        }

        /// <summary>
        /// The route is identified by its destination alone; a nonzero native code throws.
        /// </summary>
        public void ClearTrigLineRoute(int destBus, int destLine)
        {
            int ret = 0;
            if ((ret = PXISA_ChassisTrig_ClearRoute(_session, destBus, destLine)) != 0)
                throw new Exception(string.Format("ClearRoute faild. Error Code={0}", ret));
        }



        #region IDisposable Support
        /// <summary>
        /// Makes the session close run at most once across Dispose and the finalizer.
        /// </summary>
        bool disposedValue = false;

        /// <summary>
        /// Both paths do the same work: close an open session, zero the handle, then mark the
        /// instance disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (_session != IntPtr.Zero)
                {
                    PXISA_ChassisTrig_CloseChassis(_session);
                    _session = IntPtr.Zero;
                }

                disposedValue = true;
            }
        }



        /// <summary>
        /// Runs Dispose(false) when the object is collected.
        /// </summary>
        ~TriggerManagerOperator()
        {
            Dispose(false);
        }

        /// <summary>
        /// Closes the native session; the instance still stays in the GetInstance cache afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

    }
}
