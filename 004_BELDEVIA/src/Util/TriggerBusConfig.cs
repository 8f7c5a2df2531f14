/*
 * Saves a chassis trigger bus setup to a per-chassis binary file. CheckTriggerManager rejects
 * trigger bus configuration unless the trigger manager vendor in configuration.ini matches.
 * SaveTriggerBusConfig loads any existing file for the chassis serial number into a
 * TriggerBusConfig, clears every reservation and bridge bit, and sets them again from an 8-by-3
 * grid of PXITrigLineInfo. It then writes the struct back byte for byte. TriggerBusConfig is a
 * packed 55-byte layout whose flag bytes hold one bit per trigger line for each bus and bridge.
 */
using GallaDor.Flash.Common;
using BELDEVIA.Model.ChassisOp;
using BELDEVIA.Util;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace BELDEVIA.Util
{
    class TriggerBusConfigUtil
    {
        public static void CheckTriggerManager()
        {

            // A missing file, section or key gives the empty default, which fails the check below.
            String triggerManagerVendor = IniReader.ReadString(BELDEVIAConstants.PXISA_configuration_ini_path, BELDEVIAConstants.TriggerManagerStr, BELDEVIAConstants.VendorStr, String.Empty);
            // Trigger bus configuration is allowed only when the configured trigger manager vendor
            // is exactly ZALBERIO.
            if (String.IsNullOrEmpty(triggerManagerVendor) || (triggerManagerVendor != BELDEVIAConstants.ZALBERIOStr))
            {
                throw new JYDriverException(JYDriverExceptionPublic.CannotCall,
                    "You cannot config trigger bus for trigger manger configed is not {0}", BELDEVIAConstants.ZALBERIOStr);
            }
        }

        /// <summary>
        /// Returns false when the input grid cannot be read and true after the file is written;
        /// errors from the write itself propagate.
        /// </summary>
        public static bool SaveTriggerBusConfig(PXITrigLineInfo[,] pxiTrigLinesInfo, String chassisSN)
        {

            var config = new TriggerBusConfig();
            // Marshal.SizeOf gives the packed native size of 55 bytes: two 8-byte times, a 32-byte
            // label and seven flag bytes.
            byte[] cfgBytes = new byte[Marshal.SizeOf(typeof(TriggerBusConfig))];
            
            // Pinning keeps the array at a fixed address so PtrToStructure can read it through
            // cfgPtr; the handle is freed in finally.
            GCHandle handle = GCHandle.Alloc(cfgBytes, GCHandleType.Pinned);
            IntPtr cfgPtr = handle.AddrOfPinnedObject();
            try
            {
                // When no file exists for this serial number, config keeps its constructor values:
                // UpdateTime set to now and every bit cleared.
                if (File.Exists(BELDEVIAConstants.TriggerBusConfigFilePath + "_" + chassisSN))
                {
                    using (var sr = new FileStream(BELDEVIAConstants.TriggerBusConfigFilePath + "_" + chassisSN, FileMode.Open, FileAccess.Read))
                    {
                        sr.Read(cfgBytes, 0, cfgBytes.Length);
                        // Overwrites the existing object's fields from the bytes read, including
                        // UpdateTime and WriteTime. Bytes the read does not fill stay zero.
                        Marshal.PtrToStructure(cfgPtr, config);
                    }
                }
            }
            catch { }
            finally
            {
                handle.Free();
            }

            // The label is replaced whatever the file held. A label longer than 32 encoded bytes
            // makes the setter throw, and that exception leaves this method because it is outside
            // any try.
            config.SessionLabel = TriggerManagerOperator.ClientLabel;

            // Clears all 24 reservation bits. Only buses 0 and 1 touch the bridges, because there
            // are two bridges, indexed 0 and 1, and the setters reject higher numbers. Clearing
            // first drops every route loaded from the file, so the result depends only on
            // pxiTrigLinesInfo.
            for (var line = 0; line < 8; ++line)
            {
                for (var bus = 0; bus < 3; ++bus)
                {
                    config.SetReservation(bus, line, false);

                    if (bus < 2)
                    {
                        config.SetBridgeEnabled(bus, line, false);
                        config.SetBridgeDirection(bus,line, false);
                    }
                }
            }

            try
            {
                for (var line = 0; line < 8; ++line)
                {
                    for (var bus = 0; bus < 3; ++bus)
                    {
                        // Both Reserved and ReservedRouted set the reservation bit; only
                        // ReservedRouted also sets a bridge.
                        config.SetReservation(bus, line, pxiTrigLinesInfo[line, bus].State == PXITrigLineState.ReservedRouted ||
                            pxiTrigLinesInfo[line, bus].State == PXITrigLineState.Reserved);
                        if (pxiTrigLinesInfo[line, bus].State == PXITrigLineState.ReservedRouted)
                        {
                            // A routed bus 0 enables bridge 0 with direction false, and a routed
                            // bus 2 enables bridge 1 with direction true. Bus 1 chooses by SrcBus,
                            // which is compared with 1 and 3 while bus is the 0-based index. Any
                            // other SrcBus sets only the reservation. Buses are visited in order,
                            // so on the same line a routed bus 2 overwrites the bridge 1 direction
                            // that bus 1 set.
                            if (bus == 0)
                            {
                                config.SetBridgeEnabled(0, line, true);
                                config.SetBridgeDirection(0, line, false);
                            }
                            else if (bus == 1)
                            {
                                if (pxiTrigLinesInfo[line, bus].SrcBus == 1)
                                {
                                    config.SetBridgeEnabled(0, line, true);
                                    config.SetBridgeDirection(0, line, true);
                                }
                                else if (pxiTrigLinesInfo[line, bus].SrcBus == 3)
                                {
                                    config.SetBridgeEnabled(1, line, true);
                                    config.SetBridgeDirection(1, line, false);
                                }
                            }
                            else if (bus == 2)
                            {
                                config.SetBridgeEnabled(1, line, true);
                                config.SetBridgeDirection(1, line, true);
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                return false;
            }
            
            
            // The first handle was freed after loading, so the same array is pinned again for
            // StructureToPtr to write into.
            handle = GCHandle.Alloc(cfgBytes, GCHandleType.Pinned);
            cfgPtr = handle.AddrOfPinnedObject();
            try
            {
                Marshal.StructureToPtr(config, cfgPtr, true);
                // FileMode.Create replaces any existing file, so the file ends up holding exactly
                // the 55 bytes just marshalled.
                using (var sw = new FileStream(BELDEVIAConstants.TriggerBusConfigFilePath + "_" + chassisSN, FileMode.Create, FileAccess.Write))
                {
                    sw.Write(cfgBytes, 0, cfgBytes.Length);
                }
            }
            finally
            {
                handle.Free();
            }
            return true;
        }
    }

    /// <summary>
    /// Pack = 1 with sequential layout fixes the field order and removes padding, so the private
    /// fields map one to one onto the 55-byte file record; properties take no space.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    class TriggerBusConfig
    {
        private Int64 _updateTime;
        private Int64 _writeTime;
        //char[32]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.I1)]
        private byte[] _sessionLabel;       
        private byte _reserveBus0;
        private byte _reserveBus1;
        private byte _reserveBus2;

        /// <summary>
        /// The bridge bytes use the same bit-per-line layout, one byte per bridge. A direction bit
        /// holds the left2Right flag given to SetBridgeDirection.
        /// </summary>
        private byte _bridge0Enabled;
        private byte _bridge1Enabled;

        private byte _bridge0Direction;
        private byte _bridge1Direction;


        public TriggerBusConfig()
        {
            UpdateTime = DateTime.UtcNow;
            // WriteTime starts at the base date (zero seconds); only UpdateTime takes the current
            // UTC time.
            _writeTime = 0;

            _reserveBus0 =
            _reserveBus1 =
            _reserveBus2 =
            _bridge0Enabled =
            _bridge1Enabled =
            _bridge0Direction =
            _bridge1Direction = 0;
        }

        /// <summary>
        /// UpdateTime是该配置结构体首次读取时设置的，用于标识本次修改时间。
        /// </summary>
        public DateTime UpdateTime
        {
            get
            {
                DateTime utcBase = new DateTime(1970, 1, 1);
                return utcBase.AddSeconds(_updateTime);
            }
            set
            {
                // Stores whole seconds after the base date used in the getter and truncates
                // fractions, so a value 90.7 seconds past the base is kept as 90. The value's
                // DateTimeKind is ignored, and the getter returns an Unspecified kind.
                _updateTime = (Int64)(value - new DateTime(1970, 1, 1)).TotalSeconds;
            }
        }
        public DateTime WriteTime
        {
            get
            {
                DateTime utcBase = new DateTime(1970, 1, 1);
                return utcBase.AddSeconds(_writeTime);
            }
            set
            {
                _writeTime = (Int64)(value - new DateTime(1970, 1, 1)).TotalSeconds;
            }
        }
        public String SessionLabel
        {
            get
            {
                // The array is created on demand because a newly constructed object has no label
                // bytes yet.
                if (_sessionLabel == null)
                    _sessionLabel = new byte[32];
                // All 32 bytes are decoded, so a shorter label comes back with trailing '\0'
                // characters.
                return Encoding.Default.GetString(_sessionLabel);
            }
            set
            {
                if (_sessionLabel == null)
                    _sessionLabel = new byte[32];
                Byte[] newBytes = Encoding.Default.GetBytes(value);
                // The label is encoded with Encoding.Default. More than 32 bytes throws, and a
                // shorter label ends up zero-padded because the array is cleared before the copy.
                if (newBytes.Length > _sessionLabel.Length)
                    throw new IndexOutOfRangeException();
                Array.Clear(_sessionLabel, 0, _sessionLabel.Length);
                Array.Copy(newBytes, _sessionLabel, newBytes.Length);
            }
        }


        public bool GetReservation(int bus, int line)
        {
            if (line > 7 || line < 0 || bus > 2 || bus < 0)
                throw new Exception("Invalid trigger bus number.");

            switch (bus)
            {
                case 0:
                    return (_reserveBus0 & (1 << line)) != 0;
                case 1:
                    return (_reserveBus1 & (1 << line)) != 0;
                case 2:
                    return (_reserveBus2 & (1 << line)) != 0;
                default:
                    throw new Exception("Invalid trigger bus number.");
            }
        }

        public void SetReservation(int bus, int line, bool reserveState)
        {
            if (line > 7 || line < 0 || bus > 2 || bus < 0)
                throw new Exception("Invalid trigger bus number.");

            switch (bus)
            {
                case 0:
                    _reserveBus0 = (byte)((_reserveBus0 & ~(1 << line)) | ((reserveState ? 1 : 0) << line));
                    break;
                case 1:
                    _reserveBus1 = (byte)((_reserveBus1 & ~(1 << line)) | ((reserveState ? 1 : 0) << line));
                    break;
                case 2:
                    _reserveBus2 = (byte)((_reserveBus2 & ~(1 << line)) | ((reserveState ? 1 : 0) << line));
                    break;
                default:
                    throw new Exception("Invalid trigger bus number.");
            }
        }

        public bool GetBridgeEnabed(int bridge, int line)
        {
            // Same bit test as GetReservation, but only bridges 0 and 1 are accepted.
            if (line > 7 || line < 0 || bridge > 1 || bridge < 0)
                throw new Exception("Invalid bridge or line number.");

            if (bridge == 0)
                return (_bridge0Enabled & (1 << line)) != 0;
            else if (bridge == 1)
                return (_bridge1Enabled & (1 << line)) != 0;

            throw new Exception("Invalid bridge number.");
        }

        public void SetBridgeEnabled(int bridge, int line, bool enabled)
        {
            if (line > 7 || line < 0 || bridge > 1 || bridge < 0)
                throw new Exception("Invalid bridge or line number.");

            switch (bridge)
            {
                case 0:
                    _bridge0Enabled = (byte)((_bridge0Enabled & ~(1 << line)) | ((enabled ? 1 : 0) << line));
                    break;
                case 1:
                    _bridge1Enabled = (byte)((_bridge1Enabled & ~(1 << line)) | ((enabled ? 1 : 0) << line));
                    break;
                default:
                    throw new Exception("Invalid bridge or line number.");
            }
        }

        public bool GetBridgeDirection(int bridge, int line)
        {
            if (line > 7 || line < 0 || bridge > 1 || bridge < 0)
                throw new Exception("Invalid bridge or line number.");

            if (bridge == 0)
                return (_bridge0Direction & (1 << line)) != 0;
            else if (bridge == 1)
                return (_bridge1Direction & (1 << line)) != 0;

            throw new Exception("Invalid bridge number.");
        }

        public void SetBridgeDirection(int bridge, int line, bool left2Right)
        {
            // left2Right is stored as the bit value: true sets the bit for line and false clears
            // it.
            if (line > 7 || line < 0 || bridge > 1 || bridge < 0)
                throw new Exception("Invalid bridge or line number.");

            switch (bridge)
            {
                case 0:
                    _bridge0Direction = (byte)((_bridge0Direction & ~(1 << line)) | ((left2Right ? 1 : 0) << line));
                    break;
                case 1:
                    _bridge1Direction = (byte)((_bridge1Direction & ~(1 << line)) | ((left2Right ? 1 : 0) << line));
                    break;
                default:
                    throw new Exception("Invalid bridge or line number.");
            }
        }
    }
}
