/*
 * Lists USB DAQ cards of one type through a native library loaded at run time. Its three exported
 * functions are bound to private delegates through DllImportHelper. GetDeviceList picks the 32- or
 * 64-bit library by process bitness. On Unix it probes card numbers by registering and releasing
 * each one; elsewhere it runs the device scan into a pinned array and filters the result by module
 * type.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace BELDEVIA.SeeSharp.Device.Common
{
    internal class UDDaskUtility
    {
        private const string UDDASK_DLL_FILE_NAME_x64 = "usb-dask64.dll";
        private const string UDDASK_DLL_FILE_NAME_x86 = "usb-dask.dll";
        /// <summary>
        /// Size of the pinned scan buffer, and the number of card indices probed on Unix.
        /// </summary>
        private const int MAX_ENUMERATE_DEVICES = 32;

        /// <summary>
        /// Each call looks up the export by name again and invokes it; the delegate signature must
        /// match the native one.
        /// </summary>
        public static Int16 UD_Register_Card(DllImportHelper h, UInt16 CardType, UInt16 card_num)
        {
            return h.LoadExternalFunction<Register_Card>("UD_Register_Card")(CardType, card_num);
        }

        public static Int16 UD_Release_Card(DllImportHelper h, UInt16 CardNumber)
        {
            return h.LoadExternalFunction<Release_Card>("UD_Release_Card")(CardNumber);
        }

        private static Int16 UD_Device_Scan(DllImportHelper h, out UInt16 pModuleNum, IntPtr pAvailModules)
        {
            return h.LoadExternalFunction<Device_Scan>("UD_Device_Scan")(out pModuleNum, pAvailModules);
        }

        /// <summary>
        /// Register_Card 问题在于，卡复位后，存在重新刷FPGA的时间，该时间超出了该函数的超时时间。
        /// 因此在Windows上使用UD_Device_Scan枚举设备。
        /// </summary>
        /// <param name="cardType"></param>
        /// <returns>在Windows上，返回扫描到的CardID;在Unix上，返回可注册的卡序号</returns>
        public static List<string> GetDeviceList(UInt16 cardType)
        {
            string filename = UDDASK_DLL_FILE_NAME_x86;
            if(Environment.Is64BitProcess)
            {
                filename = UDDASK_DLL_FILE_NAME_x64;
            }
            using(DllImportHelper h = new DllImportHelper(filename))
            {
                // The buffer holds 32 four-byte entries and is pinned so the native scan can write
                // into it at a fixed address. The finally block frees the handle on every path,
                // before the helper is disposed.
                System.Runtime.InteropServices.GCHandle hDevices = System.Runtime.InteropServices.GCHandle.Alloc(new USBDAQ_DEVICE[MAX_ENUMERATE_DEVICES], System.Runtime.InteropServices.GCHandleType.Pinned);
                IntPtr pDevices = hDevices.AddrOfPinnedObject();
                try
                {
                    List<string> devIdxList = new List<string>();
                 
                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                    {
                        Int16 retFlag = 0;
                        // Indices 0 to 31 are tried. A non-negative result counts as a hit and is
                        // released at once so the card stays free, and the probed index, not the
                        // returned number, is recorded. No hits returns null.
                        for (UInt16 idx = 0; idx < MAX_ENUMERATE_DEVICES; idx++)
                        {
                            retFlag = UD_Register_Card(h, cardType, idx);
                            if (retFlag >= 0)
                            {
                                UD_Release_Card(h, (UInt16)retFlag);
                                devIdxList.Add(idx.ToString());
                            }
                        }
                        if (devIdxList.Count > 0)
                        {
                            return devIdxList;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        // moduleNum entries are read from the buffer, and only those whose module
                        // type equals cardType contribute their card ID, so this path returns an
                        // empty list rather than null when none match.
                        UInt16 moduleNum = 0;
                        UD_Device_Scan(h, out moduleNum, pDevices);
                        for (int i = 0; i < moduleNum; i++)
                        {
                            unsafe
                            {
                                if (((USBDAQ_DEVICE*)pDevices)[i].wModuleType == cardType)
                                {
                                    devIdxList.Add(((USBDAQ_DEVICE*)pDevices)[i].wCardID.ToString());
                                }
                            }
                        }
                        return devIdxList;
                    }
                }
                catch(Exception)
                {
                    // Exceptions raised inside the try, such as a failed export lookup, make the
                    // method return null.
                    return null;
                }
                finally
                {
                    hDevices.Free();
                }
            }
        }

        private delegate Int16 Device_Scan(out UInt16 pModuleNum, IntPtr pAvailModules);
        private delegate Int16 Register_Card(UInt16 CardType, UInt16 card_num);
        private delegate Int16 Release_Card(UInt16 CardNumber);

        /// <summary>
        /// Sequential layout with Pack = 1 gives a 4-byte entry holding the module type, then the
        /// card ID; it must match the native record layout for indexing the buffer to work.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        private struct USBDAQ_DEVICE
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
            public UInt16 wModuleType;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
            public UInt16 wCardID;
        }
    }
}
