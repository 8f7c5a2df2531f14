/*
 * Wraps a native trigger library so PXI chassis trigger lines can be routed and driven from .NET.
 * DorreTorDevice opens one native handle per system module instance name and caches it in a static
 * list, so every DorreTorTask created for the same name shares that handle. A task builds a
 * DorreTorLines collection holding one DorreTorLineConfig per DorreTorLine value. Each config
 * keeps no hardware state. Its Route property turns a DorreTorLineRoute into a native operating
 * type plus, for hardware routing, a source line, and turns those back on reads. Value reads or
 * drives a line only after Route confirms the matching software mode.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DorreTor
{
    #region NativeMethods
    /// <summary>
    /// Operating type passed to the native config calls; SoftwareIn (1) and SoftwareOut (2) equal
    /// the low bits of the matching DorreTorLineRoute values.
    /// </summary>
    enum DorreTorLineOperatingType
    {
        Hardware = 0,
        SoftwareIn = 1,
        SoftwareOut = 2,
    }
    /// <summary>
    /// Each line is a single bit: PXI_Trig0 to PXI_Trig7 are bits 0 to 7 (1 to 128) and Trig_In_Out
    /// is bit 8 (256); the Route setter builds PXI lines as 1 &lt;&lt; i from this layout.
    /// </summary>
    public enum DorreTorLine
    {
        PXI_Trig0 = 1 << 0,
        PXI_Trig1 = 1 << 1,
        PXI_Trig2 = 1 << 2,
        PXI_Trig3 = 1 << 3,
        PXI_Trig4 = 1 << 4,
        PXI_Trig5 = 1 << 5,
        PXI_Trig6 = 1 << 6,
        PXI_Trig7 = 1 << 7,
        Trig_In_Out = 1 << 8,
    };
    /// <summary>
    /// Each RouteFrom value uses the same bit as its source line, so the number goes straight to
    /// SetRouteSignal as the source. The software values set bit 9 (512) plus the operating type,
    /// giving 513 and 514, which match no source bit.
    /// </summary>
    public enum DorreTorLineRoute
    {
        None = 0,
        RouteFrom_PXI_Trig0 = 1 << 0,
        RouteFrom_PXI_Trig1 = 1 << 1,
        RouteFrom_PXI_Trig2 = 1 << 2,
        RouteFrom_PXI_Trig3 = 1 << 3,
        RouteFrom_PXI_Trig4 = 1 << 4,
        RouteFrom_PXI_Trig5 = 1 << 5,
        RouteFrom_PXI_Trig6 = 1 << 6,
        RouteFrom_PXI_Trig7 = 1 << 7,
        RouteFrom_Trig_In_Out = 1 << 8, // Only for PXI_Trig0~7
        SoftwareIn = (1 << 9) | 1,
        SoftwareOut = (1 << 9) | 2,
    };

    /// <summary>
    /// P/Invoke declarations into the native trigger library; each call returns an int status that
    /// the calling code treats as success when it is 0.
    /// </summary>
    class NativeMethods
    {
        private const string dllPath = "SELVAFEN_TrigCore.dll";

        /// <summary>
        /// The instance name is marshalled as an ANSI string and the opened handle comes back
        /// through the ref parameter.
        /// </summary>
        [DllImport(dllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_Open([In][MarshalAs(UnmanagedType.LPStr)] string systemModuleInstanceName, ref IntPtr hDevice);

        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_Close(IntPtr hDevice);

        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_SetConfig(IntPtr hDevice, DorreTorLine line, DorreTorLineOperatingType opType);

        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_GetConfig(IntPtr hDevice, DorreTorLine line, ref DorreTorLineOperatingType opType);

        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_SetValue(IntPtr hDevice, DorreTorLine line, [MarshalAs(UnmanagedType.Bool)] bool value);

        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_GetValue(IntPtr hDevice, DorreTorLine line, [MarshalAs(UnmanagedType.Bool)] ref bool pValue);

        /// <summary>
        /// The source is an Int32 rather than a DorreTorLine, so route values such as None (0) can
        /// be passed as they are.
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_SetRouteSignal(IntPtr hDevice, DorreTorLine destLine, Int32 sourceLine);

        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_GetRouteSignal(IntPtr hDevice, DorreTorLine destLine, ref Int32 sourceLine);
    }
    #endregion

    /// <summary>
    /// The private constructor means instances are created only through GetInstance.
    /// </summary>
    public class DorreTorDevice
    {
        string _instanceName;
        /// <summary>
        /// Cache shared by every task in the process; it also serves as the lock object in
        /// GetInstance.
        /// </summary>
        static List<DorreTorDevice> _listDevices = new List<DorreTorDevice>();
        /// <summary>
        /// Internal so that line configs can pass the handle to native calls.
        /// </summary>
        internal IntPtr _deviceHandle;

        public static DorreTorDevice GetInstance(string systemModuleIntanceName)
        {
            // The lock makes the find and the add one step, so two threads asking for the same
            // name cannot open the module twice.
            lock (_listDevices)
            {
                DorreTorDevice dorreTorDevice = null;
                // Names are matched with a case-sensitive ordinal Equals. If the constructor
                // throws, nothing is added, so a later call tries the open again.
                if ((dorreTorDevice = _listDevices.Find((t) => t._instanceName.Equals(systemModuleIntanceName))) == null)
                {
                    dorreTorDevice = new DorreTorDevice(systemModuleIntanceName);
                    _listDevices.Add(dorreTorDevice);
                }
                return dorreTorDevice;
            }
        }

        /// <summary>
        /// Returns one instance name per entry in the System section's ChassisList key, in list
        /// order, or an empty list when the key is missing or blank.
        /// </summary>
        public static List<String> GetAllSystemModuleName()
        {
            List<string> list = new List<string>();
            // Uses the Windows folder and falls back to the WINDIR variable when GetFolderPath
            // returns an empty string.
            var IniPath = (Environment.GetFolderPath(Environment.SpecialFolder.Windows) is string w && w.Length > 0 ? w : Environment.GetEnvironmentVariable("WINDIR")) + "\\pxiesys.ini";
            string ChassisList = IniReader.ReadString(IniPath, "System", "ChassisList", String.Empty);

            ChassisList.Replace(" ", "");
            if (string.IsNullOrWhiteSpace(ChassisList))
                return list;

            // For example "1,,3" splits into "1", "", "3". The blank entry is skipped, and the
            // others read the InstanceName key from sections Chassis1Slot1 and Chassis3Slot1.
            string[] ChassisArray = ChassisList.Split(',');

            for (int i = 0; i < ChassisArray.Length; i++)
            {
                if(!string.IsNullOrWhiteSpace(ChassisArray[i]))
                {
                    // A non-numeric entry makes Convert.ToInt32 throw a FormatException, which
                    // escapes this method.
                    var chassisID = Convert.ToInt32(ChassisArray[i]);
                    // A missing key gives an empty string, and that empty string is still added to
                    // the list.
                    var instanceName = IniReader.ReadString(IniPath, "Chassis" + chassisID.ToString() + "Slot1", "InstanceName", String.Empty);
                    list.Add(instanceName);
                }
            }
            
            return list;
        }

        private DorreTorDevice(string systemModuleIntanceName)
        {
            int triggerStatus = 0;
            // A nonzero status throws with the native error code, so GetInstance never caches a
            // device whose open failed.
            if ((triggerStatus = NativeMethods.SELVAFEN_Trig_Open(systemModuleIntanceName, ref _deviceHandle)) != 0)
            {
                throw new Exception(string.Format("Failed to open system moudle with error code: {0}", triggerStatus));
            }
            _instanceName = systemModuleIntanceName;
        }

       
    }

    public class DorreTorTask
    {
        internal DorreTorDevice _device;
        public DorreTorTask(string instanceName)
        {
            // Several tasks with the same name get the same DorreTorDevice and therefore the same
            // native handle.
            _device = DorreTorDevice.GetInstance(instanceName);

            // Built after _device is set, because every line config reaches the handle through
            // this task.
            Lines = new DorreTorLines(this);
        }
        public DorreTorLines Lines { get; }
    }

    public class DorreTorLines
    {
        DorreTorTask _task;
        /// <summary>
        /// Filled once in the constructor and never changed afterwards.
        /// </summary>
        Dictionary<DorreTorLine, DorreTorLineConfig> _dictTrigLines;
        internal DorreTorLines(DorreTorTask task)
        {
            _task = task;
            _dictTrigLines = new Dictionary<DorreTorLine, DorreTorLineConfig>();

            // One config is created per DorreTorLine member, so the indexer accepts exactly those
            // nine lines.
            foreach (var line in Enum.GetValues(typeof(DorreTorLine)))
            {
                _dictTrigLines.Add((DorreTorLine)line, new DorreTorLineConfig(_task, (DorreTorLine)line));
            }
        }

        /// <summary>
        /// Throws for any value that is not one of the nine members, for example PXI_Trig0 |
        /// PXI_Trig1 (3).
        /// </summary>
        public DorreTorLineConfig this[DorreTorLine line]
        {
            get
            {
                if(_dictTrigLines.ContainsKey(line))
                {
                    return _dictTrigLines[line];
                }
                throw new Exception(string.Format("Invalid trigger line {0}", line));
            }
        }
        /// <summary>
        /// Clear all trigger lines to stop route
        /// </summary>
        public void ClearAllRoutes()
        {
            // Assigning Route changes only hardware state, not the dictionary, so the enumeration
            // stays valid. Setting Trig_In_Out throws while any PXI line still routes from
            // Trig_In_Out.
            foreach (var line in _dictTrigLines.Keys)
            {
                _dictTrigLines[line].Route = DorreTorLineRoute.None;
            }
        }
    }

    /// <summary>
    /// Every Route or Value access calls the native library, so the hardware is the only record of
    /// the line's state.
    /// </summary>
    public class DorreTorLineConfig
    {
        DorreTorLine _line;
        DorreTorTask _task;
        public DorreTorLineConfig(DorreTorTask task, DorreTorLine line)
        {
            _line = line;
            _task = task;
        }
        /// <summary>
        /// The getter reads the operating type first and asks for the route source only when that
        /// type is Hardware.
        /// </summary>
        public DorreTorLineRoute Route
        {
            get
            {
                DorreTorLineOperatingType opType = DorreTorLineOperatingType.Hardware;
                NativeMethods.SELVAFEN_Trig_GetConfig(_task._device._deviceHandle, _line, ref opType);
                // The range test works because PXI lines take values 1 to 128, while Trig_In_Out
                // (256) lies outside it.
                if ((_line >= DorreTorLine.PXI_Trig0 && _line <= DorreTorLine.PXI_Trig7))
                {
                    if (opType == DorreTorLineOperatingType.Hardware)
                    {
                        int sourceLine = 0;
                        NativeMethods.SELVAFEN_Trig_GetRouteSignal(_task._device._deviceHandle, _line, ref sourceLine);
                        // A PXI line reports only Trig_In_Out as a hardware source. For example, a
                        // source of 256 gives RouteFrom_Trig_In_Out, while 0 or 4 gives None.
                        if(sourceLine == (int)DorreTorLineRoute.RouteFrom_Trig_In_Out)
                        {
                            return DorreTorLineRoute.RouteFrom_Trig_In_Out;
                        }
                        return DorreTorLineRoute.None;
                    }
                    else
                    {
                        // Any non-Hardware type other than SoftwareIn is reported as SoftwareOut.
                        if(opType == DorreTorLineOperatingType.SoftwareIn)
                        {
                            return DorreTorLineRoute.SoftwareIn;
                        }
                        return DorreTorLineRoute.SoftwareOut;
                    }
                }
                else if (_line == DorreTorLine.Trig_In_Out)
                {
                    if (opType == DorreTorLineOperatingType.Hardware)
                    {
                        int sourceLine = 0;
                        NativeMethods.SELVAFEN_Trig_GetRouteSignal(_task._device._deviceHandle, _line, ref sourceLine);
                        if (sourceLine == (int)DorreTorLineRoute.None)
                        {
                            return DorreTorLineRoute.None;
                        }
                        else if (sourceLine >= (int)DorreTorLineRoute.None && sourceLine <= (int)DorreTorLineRoute.RouteFrom_Trig_In_Out)
                        {
                            return (DorreTorLineRoute)(sourceLine);
                        }
                        else
                        {
                            return DorreTorLineRoute.None;
                        }
                    }
                    else
                    {
                        if (opType == DorreTorLineOperatingType.SoftwareIn)
                        {
                            return DorreTorLineRoute.SoftwareIn;
                        }
                        return DorreTorLineRoute.SoftwareOut;
                    }
                }
                else
                {
                    // Reached only when the config was built with a line outside the nine members.
                    throw new Exception(string.Format("Invalid trigger line {0}", _line));
                }
            }
            set
            {
                if ((_line >= DorreTorLine.PXI_Trig0 && _line <= DorreTorLine.PXI_Trig7))
                {
                    // A PXI line accepts only Trig_In_Out as a hardware source, never another PXI
                    // line.
                    switch (value)
                    {
                        case DorreTorLineRoute.None:
                        case DorreTorLineRoute.RouteFrom_Trig_In_Out:
                        case DorreTorLineRoute.SoftwareIn:
                        case DorreTorLineRoute.SoftwareOut:
                            break;
                        default:
                            throw new Exception(string.Format("Invalid trigger line route {0}, PXI_Trig0~PXI_Trig7 can only config as None/RouteFrom_Trig_In_Out/SoftwareIn/SoftwareOut.", value));
                    }

                    if (value == DorreTorLineRoute.RouteFrom_Trig_In_Out)
                    {
                        // Each Route read queries the hardware. This throws when Trig_In_Out is
                        // already routed from a PXI line, so the two lines never route from each
                        // other.
                        if (_task.Lines[DorreTorLine.Trig_In_Out].Route != DorreTorLineRoute.None &&
                            _task.Lines[DorreTorLine.Trig_In_Out].Route != DorreTorLineRoute.SoftwareOut &&
                            _task.Lines[DorreTorLine.Trig_In_Out].Route != DorreTorLineRoute.SoftwareIn)
                        {
                            throw new Exception(string.Format("Trig_In_Out has been config route destination as {0}", _task.Lines[DorreTorLine.Trig_In_Out].Route));
                        }
                    }
                    if (value == DorreTorLineRoute.SoftwareIn ||
                        value == DorreTorLineRoute.SoftwareOut)
                    {
                        // SoftwareIn and SoftwareOut are bit 9 (512) plus the operating type, so
                        // subtracting 512 gives 1 or 2, e.g. SoftwareOut (514) becomes
                        // DorreTorLineOperatingType.SoftwareOut.
                        NativeMethods.SELVAFEN_Trig_SetConfig(_task._device._deviceHandle, _line, (DorreTorLineOperatingType)((int)value - 512));
                    }
                    else
                    {
                        // The operating type is set to Hardware before the source is written. For
                        // None, the source written is 0.
                        NativeMethods.SELVAFEN_Trig_SetConfig(_task._device._deviceHandle, _line, DorreTorLineOperatingType.Hardware);
                        NativeMethods.SELVAFEN_Trig_SetRouteSignal(_task._device._deviceHandle, _line, (int)value);
                    }
                }
                else if (_line == DorreTorLine.Trig_In_Out)
                {
                    // Trig_In_Out cannot be changed at all, not even to None, while any PXI line
                    // routes from it. Clear those PXI routes first.
                    for (int i = 0; i < 8; i++)
                    {
                        if (_task.Lines[(DorreTorLine)(1 << i)].Route == DorreTorLineRoute.RouteFrom_Trig_In_Out)
                        {
                            if ((1 << i) != (int)_line)
                            {
                                throw new Exception(string.Format("Invalid trigger line route {0}, Trig_In_Out has been config as route source of {1}.", value, (DorreTorLine)(1 << i)));
                            }
                        }
                    }

                    // A line cannot be routed from itself.
                    if (value == DorreTorLineRoute.RouteFrom_Trig_In_Out)
                    {
                        throw new Exception(string.Format("Invalid trigger line route {0}, Trig_In_Out can only config as None/RouteFrom_PXI_Trig0~7/SoftwareIn/SoftwareOut.", value));
                    }
                    if (value == DorreTorLineRoute.SoftwareIn ||
                        value == DorreTorLineRoute.SoftwareOut)
                    {
                        // Same 512 subtraction as in the PXI branch, giving operating type 1 or 2.
                        NativeMethods.SELVAFEN_Trig_SetConfig(_task._device._deviceHandle, _line, (DorreTorLineOperatingType)((int)value - 512));
                    }
                    else
                    {
                        NativeMethods.SELVAFEN_Trig_SetConfig(_task._device._deviceHandle, _line, DorreTorLineOperatingType.Hardware);
                        // For example, RouteFrom_PXI_Trig3 writes source 8.
                        NativeMethods.SELVAFEN_Trig_SetRouteSignal(_task._device._deviceHandle, _line, (int)value);
                    }
                }
                else
                {
                    throw new Exception(string.Format("Invalid trigger line {0}", _line));
                }
            }
        }
        /// <summary>
        /// Get value only for DorreTorLineRoute.SoftwareIn
        /// </summary>
        public bool Value
        {
            get
            {
                // Reads Route first, which costs native calls, and throws unless the line is in
                // SoftwareIn mode.
                if (Route != DorreTorLineRoute.SoftwareIn)
                {
                    throw new Exception("Get value is only valid for SoftwareIn.");
                }
                bool line_status = false;
                // A nonzero status raises a generic exception that does not include the native
                // code.
                if (NativeMethods.SELVAFEN_Trig_GetValue(_task._device._deviceHandle, _line, ref line_status) == 0)
                {
                    return line_status;
                }
                throw new Exception("Get value failed.");
            }
            set
            {
                // Writing requires SoftwareOut, so a SoftwareIn line can be read but not driven,
                // and the reverse.
                if (Route != DorreTorLineRoute.SoftwareOut)
                {
                    throw new Exception("Set value is only valid for SoftwareOut.");
                }
                if (NativeMethods.SELVAFEN_Trig_SetValue(_task._device._deviceHandle, _line, value) !=0)
                {
                    throw new Exception("Set value failed.");
                }
            }
        }
    }
}
