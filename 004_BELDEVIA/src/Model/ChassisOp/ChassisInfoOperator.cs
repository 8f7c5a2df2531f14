/*
 * Reads and writes chassis monitoring values over SMBus: rail voltages, temperatures, fan speeds
 * and fan mode, clock source status, trigger bus control words and firmware version. Each public
 * method first turns a chassis name into a driver operator, a module instance name and an address
 * string. Most do this through GetChassisInfo, which reads pxiesys.ini; some instead split names
 * that start with "PXI-2". Every bus access then goes through the private SMBus helpers, which
 * call the driver operator when there is one and SELVAFENBusAPI when it is null. Raw words are
 * scaled into the small value classes at the end of the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BELDEVIA.Util;
using System.Windows.Forms;

namespace BELDEVIA.Model.ChassisOp
{
    /// <summary>
    /// Keeps no state between calls: everything lives in locals and parameters, so each public call
    /// repeats the chassis lookup.
    /// </summary>
    internal static class ChassisInfoOperator
    {
        /// <summary>
        /// Native performance counter and frequency calls, used only by delay.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern short QueryPerformanceCounter(ref long x);

        [DllImport("Kernel32.dll")]
        private static extern short QueryPerformanceFrequency(ref long x);

        /// <summary>
        /// Busy-waits for delay_Time microseconds by polling the performance counter. The target
        /// tick count is delay_Time * frequency / 1000000, so with a 10,000,000 Hz counter a 250 µs
        /// delay spins for 2500 ticks. It keeps the thread running the whole time instead of
        /// sleeping, and a very large delay_Time times the frequency overflows long.
        /// </summary>
        private static void delay(long delay_Time)
        {
            long x = 0;
            long y = 0;
            long z = 0;
            long current = 0;

            QueryPerformanceFrequency(ref z);

            long end = delay_Time * z / 1000000;
            QueryPerformanceCounter(ref y);
            while (current < end)
            {
                QueryPerformanceCounter(ref x);
                current = x - y;
            }
        }

        // 读取机箱的电压
        public static ChassisVoltage ReadVoltages(string chassis)
        {
            ChassisVoltage volts = new ChassisVoltage();

            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            // Returns null rather than a zeroed object when the chassis cannot be resolved, so
            // callers must check for null.
            if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                return null;
            }

            // Each command yields a signed 16-bit raw value in thousandths, so raw 5000 becomes
            // 5.0 and raw -12000 becomes -12.0.
            volts.Voltage_5V = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_Voltage_5V, sysName, addrInfo) / 1000.0;
            volts.Voltage_5Vsb = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_Voltage_5Vsb, sysName, addrInfo) / 1000.0;
            volts.Voltage_3_3V = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_Voltage_3_3V, sysName, addrInfo) / 1000.0;
            volts.Voltage_12V = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_Voltage_12V, sysName, addrInfo) / 1000.0;
            volts.Voltage_N12V = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_Voltage_N12V, sysName, addrInfo) / 1000.0;

            return volts;
        }

        // 读取机箱的温度
        public static ChassisTemperature ReadTemperatures(string chassis)
        {
            ChassisTemperature temps = new ChassisTemperature();

            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                return null;
            }

            // Sensor values are in tenths: raw 356 gives 35.6.
            temps.T1 = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_T1, sysName, addrInfo) / 10.0;
            temps.T2 = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_T2, sysName, addrInfo) / 10.0;
            temps.T3 = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_T3, sysName, addrInfo) / 10.0;
            temps.T4 = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_T4, sysName, addrInfo) / 10.0;
            temps.T5 = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_T5, sysName, addrInfo) / 10.0;
            temps.T6 = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_T6, sysName, addrInfo) / 10.0;
            temps.T7 = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_T7, sysName, addrInfo) / 10.0;
            temps.T8 = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_T8, sysName, addrInfo) / 10.0;
            // The target temperature is stored as the raw word, unscaled, unlike T1..T8.
            temps.TargetTemperatureRD = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_TargetChassisTemp, sysName, addrInfo);

            return temps;
        }

        // 读取机箱的风扇状态
        public static FanSpeed ReadFanSpeeds(string chassis)
        {
            FanSpeed fans = new FanSpeed();

            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                return null;
            }

            // The signed result is cast to ushort, so a raw -1 shows up as 65535.
            fans.F1 = (ushort)MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_FAN_S1, sysName, addrInfo);
            fans.F2 = (ushort)MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_FAN_S2, sysName, addrInfo);
            fans.F3 = (ushort)MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_FAN_S3, sysName, addrInfo);
            // The mode is cast straight from the raw word with no range check; the block readers,
            // by contrast, accept only 0 and 1.
            fans.Mode = (FanSpeedMode)MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_FAN_SpeedMode, sysName, addrInfo);

            return fans;
        }

        // 读取机箱的时钟源状态
        public static ChassisClockStatus ReadClockStatus(string chassis)
        {
            ChassisClockStatus status = new ChassisClockStatus();

            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                return null;
            }

            // The four listed models keep clock status in one word at slave 0x5C, command 0. All
            // other models use two words at slave 0x58.
            if (chassisModel == "PXIe-2723G2" ||
                chassisModel == "PXIe-2723G3" ||
                chassisModel == "PXIe-2518G2" ||
                chassisModel == "PXIe-2518G3"
                )
            {
                ushort reg = SMBus_ReadWORD(sysModOp, sysName, addrInfo, 0x5C, 0);
                // Locked needs both low bits set, and bits 2-3 pick the source. Example: reg
                // 0x0007 gives IsLocked true and index 1, so only ExternalClockSelected is true.
                // Index 3 leaves all three flags false.
                status.IsLocked = ((reg & 3) == 3);
                int index = (reg & 0xC) >> 2;
                status.OscillatorSelected = (index == 0);
                status.ExternalClockSelected = (index == 1);
                status.InternalClockSelected = (index == 2);
            }
            else
            {
                // Commands 0 and 24 are read separately. Lock comes from bit 3 of the first word
                // and each source flag from its own bit of the second, so more than one flag can
                // be true at once.
                ushort status0 = SMBus_ReadWORD(sysModOp, sysName, addrInfo, 0x58, 0);
                ushort status1 = SMBus_ReadWORD(sysModOp, sysName, addrInfo, 0x58, 24);

                status.IsLocked = ((status0 & 0x8) != 0);
                status.OscillatorSelected = ((status1 & 0x1) != 0);
                status.ExternalClockSelected = ((status1 & 0x2) != 0);
                status.InternalClockSelected = ((status1 & 0x4) != 0);
            }

            return status;
        }

        // 读取2722机箱块信息(电压、温度、风扇)
        // 返回true（读取成功）false（失败）
        public static bool ChassisPXIe2722ReadBlockInfo(string chassis,
            ref ChassisVoltage volts,
            ref ChassisTemperature temp,
            ref FanSpeed fans,
            ref UInt16 fwVer)
        {
            // volts, temp and fans must be non-null objects. A null one throws inside the try, and
            // the method returns false after freeing the buffer. Values written before a failure
            // stay in the caller's objects.
            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            // Names starting with "PXI-2" skip the ini lookup and are split on '-': "PXI-2-A-B-C"
            // gives sysVendor "A" and sysModel "B-C". Fewer than five parts throws here, outside
            // the try, so the exception reaches the caller. The first module the operator reports
            // supplies the instance name and address; if it reports none, both stay empty.
            if (!string.IsNullOrWhiteSpace(chassis) && chassis.StartsWith("PXI-2"))
            {
                string[] names = chassis.Split(new char[]{'-'});
                sysVendor = names[2];
                sysModel = names[3] + "-" + names[4];

                sysModOp = SystemModuleDriverOperator.GetInstance(sysVendor, sysModel);
                if (sysModOp.GetModuleCount() > 0)
                {
                    KeyValuePair<string, string> kv = sysModOp.GetModuleName(1);
                    sysName = kv.Key;
                    addrInfo = kv.Value;
                }
            }
            else if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                return false;
            }

            // Twice the struct size is allocated, which leaves room as long as the two part
            // lengths together fit. The buffer is unmanaged and is released in finally.
            IntPtr pBuf = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PXIe2722ChassisBlockInfo)) * 2);
            try
            {
                // The block is split across commands 70 and 71. The second read is placed directly
                // after the first (pBuf + 25, the part 1 length), so the struct sees one contiguous
                // 50-byte image.
                SMBus_ReadBlock(sysModOp, sysName, addrInfo, BELDEVIAConstants.MCUSlaveAddress, (int)MCUCommands.Block_Read_Chassis_Data_Part1, BELDEVIAConstants.ChassisPXIe2722BlockReadPart1Len, pBuf);      //2722机箱70~94Byte
                SMBus_ReadBlock(sysModOp, sysName, addrInfo, BELDEVIAConstants.MCUSlaveAddress, (int)MCUCommands.Block_Read_Chassis_Data_Part2, BELDEVIAConstants.ChassisPXIe2722BlockReadPart2Len, pBuf + BELDEVIAConstants.ChassisPXIe2722BlockReadPart1Len); //2722机箱95~119Byte

                // The struct is copied from the combined buffer, so its field layout must match
                // the byte order of part 1 followed by part 2.
                PXIe2722ChassisBlockInfo blockInfo = (PXIe2722ChassisBlockInfo)Marshal.PtrToStructure(pBuf, typeof(PXIe2722ChassisBlockInfo));

                // 电压
                volts.Voltage_12V = blockInfo.P_12V / 1000.0;
                volts.Voltage_N12V = blockInfo.P_N12V / 1000.0;
                volts.Voltage_5V = blockInfo.P_5V / 1000.0;
                volts.Voltage_5Vsb = blockInfo.P_5Vsb / 1000.0;
                volts.Voltage_3_3V = blockInfo.P_3V3 / 1000.0;

                // 温度
                temp.T1 = blockInfo.T1 / 10.0;
                temp.T2 = blockInfo.T2 / 10.0;
                temp.T3 = blockInfo.T3 / 10.0;
                temp.T4 = blockInfo.T4 / 10.0;
                temp.T5 = blockInfo.T5 / 10.0;
                temp.T6 = blockInfo.T6 / 10.0;
                temp.T7 = blockInfo.T7 / 10.0;
                temp.T8 = blockInfo.T8 / 10.0;

                // Target temperature, fan mode and firmware version are not in the block and come
                // from single MCU reads.
                double targetTemp = temp.TargetTemperatureRD = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_TargetChassisTemp, sysName, addrInfo);
                if (targetTemp > -30.0 && targetTemp < 120)
                {
                    temp.TargetTemperatureRD = targetTemp;
                }

                // 风扇
                fans.F1 = blockInfo.F1;
                fans.F2 = blockInfo.F2;
                fans.F3 = blockInfo.F3;
                short mode = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_FAN_SpeedMode, sysName, addrInfo);
                // Only 0 or 1 is taken as a fan mode; any other raw value leaves fans.Mode as the
                // caller passed it.
                if (mode >= 0 && mode <= 1)
                {
                    fans.Mode = (FanSpeedMode)mode;
                }

                // 固件版本
                fwVer = (UInt16)MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_Chassis_FirmwareVersion, sysName, addrInfo);
            }
            catch
            {
                // Any exception from the bus calls or the marshalling becomes false, and finally
                // still releases pBuf.
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pBuf);
            }

            return true;
        }

        // 读取2519机箱块信息(电压、温度、风扇)
        // 返回true（读取成功）false（失败）
        public static bool ChassisPXIe2519ReadBlockInfo(string chassis,
            ref ChassisVoltage volts,
            ref ChassisTemperature temp,
            ref FanSpeed fans,
            ref UInt16 fwVer)
        {
            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            // Unlike the 2722 reader, only the ini lookup is used, and every bus call targets
            // PXIe_2519_MCUSlaveAddress instead of the default MCU address.
            if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                return false;
            }

            IntPtr pBuf = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PXIe2519ChassisBlockInfo)) * 2);
            try
            {
                // The part lengths differ from the 2722 reader, but part 2 again lands right after
                // part 1 in the buffer.
                SMBus_ReadBlock(sysModOp, sysName, addrInfo, BELDEVIAConstants.PXIe_2519_MCUSlaveAddress, (int)MCUCommands.Block_Read_Chassis_Data_Part1, BELDEVIAConstants.ChassisPXIe2519BlockReadPart1Len, pBuf);       //2519机箱70~91Byte
                SMBus_ReadBlock(sysModOp, sysName, addrInfo, BELDEVIAConstants.PXIe_2519_MCUSlaveAddress, (int)MCUCommands.Block_Read_Chassis_Data_Part2, BELDEVIAConstants.ChassisPXIe2519BlockReadPart2Len, pBuf + BELDEVIAConstants.ChassisPXIe2519BlockReadPart1Len);  //2519机箱92~111Byte
                PXIe2519ChassisBlockInfo blockInfo = (PXIe2519ChassisBlockInfo)Marshal.PtrToStructure(pBuf, typeof(PXIe2519ChassisBlockInfo));

                // 电压
                volts.Voltage_12V = blockInfo.P_12V / 1000.0;
                volts.Voltage_N12V = blockInfo.P_N12V / 1000.0;
                volts.Voltage_5V = blockInfo.P_5V / 1000.0;
                volts.Voltage_5Vsb = blockInfo.P_5Vsb / 1000.0;
                volts.Voltage_3_3V = blockInfo.P_3V3 / 1000.0;

                // 温度
                temp.T1 = blockInfo.T1 / 10.0;
                temp.T2 = blockInfo.T2 / 10.0;
                temp.T3 = blockInfo.T3 / 10.0;
                temp.T4 = blockInfo.T4 / 10.0;
                temp.T5 = blockInfo.T5 / 10.0;

                // Each single read after the block reads is preceded by a 3 ms sleep, which keeps
                // consecutive bus transactions apart.
                System.Threading.Thread.Sleep(3);
                short targetTemp = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_TargetChassisTemp, sysName, addrInfo, BELDEVIAConstants.PXIe_2519_MCUSlaveAddress);
                // The check is on the raw word, so only raw values -29 to 119 are stored; anything
                // else leaves TargetTemperatureRD unchanged.
                if (targetTemp > -30 && targetTemp < 120)
                {
                    temp.TargetTemperatureRD = targetTemp;
                }

                // 风扇
                fans.F1 = blockInfo.F1;
                System.Threading.Thread.Sleep(3);
                fans.F2 = (UInt16)MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_FAN_S2, sysName, addrInfo, BELDEVIAConstants.PXIe_2519_MCUSlaveAddress);
                System.Threading.Thread.Sleep(3);
                short mode = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_FAN_SpeedMode, sysName, addrInfo, BELDEVIAConstants.PXIe_2519_MCUSlaveAddress);
                if (mode >= 0 && mode <= 1)
                {
                    fans.Mode = (FanSpeedMode)mode;
                }

                // 固件版本
                System.Threading.Thread.Sleep(3);
                fwVer = (UInt16)MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_Chassis_FirmwareVersion, sysName, addrInfo, BELDEVIAConstants.PXIe_2519_MCUSlaveAddress);
            }
            catch
            {
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pBuf);
            }

            return true;
        }

        // 读取2315机箱块信息(电压、温度、风扇)
        // 返回true（读取成功）false（失败）
        public static bool ChassisPXIe2315ReadBlockInfo(string chassis,
            ref ChassisVoltage volts,
            ref ChassisTemperature temp,
            ref FanSpeed fans,
            ref UInt16 fwVer)
        {
            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            // Follows the same sequence as the other block readers, using the default MCU slave
            // address and this model's part lengths.
            if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                return false;
            }

            IntPtr pBuf = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PXIe2315ChassisBlockInfo)) * 2);
            try
            {
                SMBus_ReadBlock(sysModOp, sysName, addrInfo, BELDEVIAConstants.MCUSlaveAddress, (int)MCUCommands.Block_Read_Chassis_Data_Part1, BELDEVIAConstants.ChassisPXIe2315BlockReadPart1Len, pBuf);       //2315机箱70~88Byte
                SMBus_ReadBlock(sysModOp, sysName, addrInfo, BELDEVIAConstants.MCUSlaveAddress, (int)MCUCommands.Block_Read_Chassis_Data_Part2, BELDEVIAConstants.ChassisPXIe2315BlockReadPart2Len, pBuf + BELDEVIAConstants.ChassisPXIe2315BlockReadPart1Len);  //2315机箱89~107Byte
                PXIe2315ChassisBlockInfo blockInfo = (PXIe2315ChassisBlockInfo)Marshal.PtrToStructure(pBuf, typeof(PXIe2315ChassisBlockInfo));

                // 电压
                volts.Voltage_12V = blockInfo.P_12V / 1000.0;
                volts.Voltage_N12V = blockInfo.P_N12V / 1000.0;
                volts.Voltage_5V = blockInfo.P_5V / 1000.0;
                volts.Voltage_5Vsb = blockInfo.P_5Vsb / 1000.0;
                volts.Voltage_3_3V = blockInfo.P_3V3 / 1000.0;

                // 温度
                temp.T1 = blockInfo.T1 / 10.0;
                temp.T2 = blockInfo.T2 / 10.0;
                temp.T3 = blockInfo.T3 / 10.0;
                System.Threading.Thread.Sleep(3);
                short targetTemp = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_TargetChassisTemp, sysName, addrInfo);
                if (targetTemp > -30 && targetTemp < 120)
                {
                    temp.TargetTemperatureRD = targetTemp;
                }

                // 风扇
                System.Threading.Thread.Sleep(3);
                fans.F1 = blockInfo.F1;
                fans.F2 = blockInfo.F2;
                short mode = MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_FAN_SpeedMode, sysName, addrInfo);
                if (mode >= 0 && mode <= 1)
                {
                    fans.Mode = (FanSpeedMode)mode;
                }

                // 固件版本
                fwVer = (UInt16)MCU_Send1B_Recv2B(sysModOp, MCUCommands.Read_Chassis_FirmwareVersion, sysName, addrInfo);
            }
            catch
            {
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pBuf);
            }

            return true;
        }

        // 设置机箱目标温度
        public static void SetTargetTemperature(string chassis, double targetTemp)
        {
            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            // For "PXI-2" names chassisModel stays empty, so the slave-address check below always
            // picks the default MCU address for them.
            if (!string.IsNullOrWhiteSpace(chassis) && chassis.StartsWith("PXI-2"))
            {
                string[] names = chassis.Split(new char[]{'-'});
                sysVendor = names[2];
                sysModel = names[3] + "-" + names[4];

                sysModOp = SystemModuleDriverOperator.GetInstance(sysVendor, sysModel);
                if (sysModOp.GetModuleCount() > 0)
                {
                    KeyValuePair<string, string> kv = sysModOp.GetModuleName(1);
                    sysName = kv.Key;
                    addrInfo = kv.Value;
                }
            }
            else if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                // Returns silently when the chassis cannot be resolved, so the caller gets no sign
                // that nothing was written.
                return;
            }

            // The cast truncates toward zero: 45.7 is sent as 45.
            ushort target = (ushort)targetTemp;
            int slaveAddr = BELDEVIAConstants.MCUSlaveAddress;//2722MCU
            // Models whose name contains either checked string use the alternate MCU slave
            // address; all others use MCUSlaveAddress.
            if ((chassisModel.Contains("PXIe-2518") || chassisModel.Contains("PXIe-2519")))
            {
                slaveAddr = BELDEVIAConstants.PXIe_2519_MCUSlaveAddress;
            }
            SMBus_WriteWORD(sysModOp, sysName, addrInfo, slaveAddr, (int)MCUCommands.Write_TargetChassisTemp, target);
        }

        // 设置机箱风扇模式
        public static void SetTargetFanMode(string chassis, FanSpeedMode mode)
        {
            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            if (!string.IsNullOrWhiteSpace(chassis) && chassis.StartsWith("PXI-2"))
            {
                string[] names = chassis.Split(new char[]{'-'});
                sysVendor = names[2];
                sysModel = names[3] + "-" + names[4];

                sysModOp = SystemModuleDriverOperator.GetInstance(sysVendor, sysModel);
                if (sysModOp.GetModuleCount() > 0)
                {
                    KeyValuePair<string, string> kv = sysModOp.GetModuleName(1);
                    sysName = kv.Key;
                    addrInfo = kv.Value;
                }
            }
            else if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                return;
            }

            // The enum's numeric value is written as the word; the block readers accept only 0 and
            // 1 when reading it back.
            ushort fanMode = (ushort)mode;
            int slaveAddr = BELDEVIAConstants.MCUSlaveAddress;//2722MCU
            if ((chassisModel.Contains("PXIe-2518") || chassisModel.Contains("PXIe-2519")))
            {
                slaveAddr = BELDEVIAConstants.PXIe_2519_MCUSlaveAddress;
            }
            // Uses the same addressing as SetTargetTemperature, with the fan mode command in place
            // of the temperature command.
            SMBus_WriteWORD(sysModOp, sysName, addrInfo, slaveAddr, (int)MCUCommands.Write_FAN_SpeedMode, fanMode);
        }

        // 读取2722机箱触发情况
        public static void GetTrigBusControl(string chassis, out ushort trigBusCtl_0, out ushort trigBusCtl_1)
        {
            // Both outputs start at 0, so an unresolved chassis reads back as two zero words.
            trigBusCtl_0 = 0;
            trigBusCtl_1 = 0;

            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
            {
                return;
            }

            // Both words come from slave 0x58 at the two trigger control command addresses. This
            // method has no "PXI-2" path, so such names succeed only if the ini file has a section
            // for them.
            trigBusCtl_0 = SMBus_ReadWORD(sysModOp, sysName, addrInfo, 0x58, BELDEVIAConstants.PXITrigControl_0Address);
            trigBusCtl_1 = SMBus_ReadWORD(sysModOp, sysName, addrInfo, 0x58, BELDEVIAConstants.PXITrigControl_1Address);
        }

        // 设置2722机箱触发开关
        public static void SetTrigBusControl(string chassis, ushort trigBusCtl_0, ushort trigBusCtl_1)
        {
            string chassisVendor = string.Empty;
            string chassisModel = string.Empty;
            string sysVendor = string.Empty;
            string sysModel = string.Empty;
            string sysName = string.Empty;
            string addrInfo = string.Empty;
            SystemModuleDriverOperator sysModOp = null;

            // For "PXI-2" names no lookup happens and sysModOp stays null. Both writes then go
            // through SELVAFENBusAPI, which ignores sysName and addrInfo.
            if (string.IsNullOrWhiteSpace(chassis) || !chassis.StartsWith("PXI-2"))
            {
                if (!GetChassisInfo(chassis, ref chassisVendor, ref chassisModel, ref sysVendor, ref sysModel, ref sysName, ref addrInfo, ref sysModOp))
                {
                    return;
                }
            }

            // Word 0 is written before word 1, and each write replaces a full word. To change some
            // bits, callers pass complete words, for example values read by GetTrigBusControl with
            // those bits changed.
            SMBus_WriteWORD(sysModOp, sysName, addrInfo, 0x58, BELDEVIAConstants.PXITrigControl_0Address, trigBusCtl_0);
            SMBus_WriteWORD(sysModOp, sysName, addrInfo, 0x58, BELDEVIAConstants.PXITrigControl_1Address, trigBusCtl_1);
        }

        // 调用MCU指令，发送1字节，收回2字节
        private static short MCU_Send1B_Recv2B(SystemModuleDriverOperator sysModOp, 
            MCUCommands cmd, string name, string addrInfo, int mcuSlaveAddr = BELDEVIAConstants.MCUSlaveAddress)
        {
            // A null sysModOp means no system module driver instance exists. In that case the call
            // goes through SELVAFENBusAPI, which addresses the MCU by slave address only.
            if (sysModOp == null)
            {
                return SELVAFENBusAPI.MCU_Send1B_Recv2B(cmd, name, addrInfo, mcuSlaveAddr);
            }
            else
            {
                // On the driver path the sequence is: a send-byte of the command, a 1 ms pause,
                // then two receive-byte calls that return the low byte first and the high byte
                // second.
                int buffSize = 0;
                IntPtr pTmp = Marshal.AllocHGlobal(4);
                IntPtr pValue = Marshal.AllocHGlobal(4);
                short result = 0;

                try
                {
                    // pValue holds the command as the send call's data. pTmp is the one-byte
                    // target that each receive overwrites.
                    Marshal.WriteInt32(pValue, (int)cmd);
                    Marshal.WriteByte(pTmp, 0, (byte)(int)cmd);

                    sysModOp.PXISA_SystemModule_SMBusOperation(name, addrInfo, (int)SMBusProtocol.SMBUS_SEND_BYTE, mcuSlaveAddr, (int)cmd, 0, 1, pValue, ref buffSize, IntPtr.Zero);
                    System.Threading.Thread.Sleep(1);
                    // buffSize is reset before each receive because the driver takes it by ref and
                    // may change it.
                    buffSize = 1;
                    sysModOp.PXISA_SystemModule_SMBusOperation(name, addrInfo, (int)SMBusProtocol.SMBUS_RECEIVE_BYTE, mcuSlaveAddr, (int)cmd, 0, 0, IntPtr.Zero, ref buffSize, pTmp);
                    result |= (short)Marshal.ReadByte(pTmp);

                    buffSize = 1;
                    sysModOp.PXISA_SystemModule_SMBusOperation(name, addrInfo, (int)SMBusProtocol.SMBUS_RECEIVE_BYTE, mcuSlaveAddr, (int)cmd, 0, 0, IntPtr.Zero, ref buffSize, pTmp);
                    // The bytes combine little-endian into a signed short: 0x88 then 0x13 give
                    // 0x1388 = 5000. A high byte of 0x80 or more gives a negative value.
                    result |= (short)((int)Marshal.ReadByte(pTmp) << 8);
                }
                finally
                {
                    // Both buffers are freed even if a driver call throws, and the exception still
                    // propagates.
                    Marshal.FreeHGlobal(pTmp);
                    Marshal.FreeHGlobal(pValue);
                }

                return result;
            }
        }

        // 调用SMBus_WriteWORD指令
        private static void SMBus_WriteWORD(SystemModuleDriverOperator sysModOp, string name, string addrInfo, 
            int slaveAddr, int cmd, ushort data)
        {
            // The null-operator path addresses the device by slave address and command only; name
            // and addrInfo are not passed on.
            if (sysModOp == null)
            {
                SELVAFENBusAPI.SMBus_WriteWORD(slaveAddr, cmd, data);
            }
            else
            {
                int sz = 0;
                byte[] bytes = new byte[2];
                // Example: data 0x1234 is sent as bytes 0x34, 0x12.
                bytes[0] = (byte)(data&0xFF);
                bytes[1] = (byte)(data>>8);
                //第一个byte是低位字节，第二个byte是高位字节(data>>8)
                GCHandle gch = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                try
                {
                    IntPtr pInt = gch.AddrOfPinnedObject();
                    sysModOp.PXISA_SystemModule_SMBusOperation(name, addrInfo, (int)SMBusProtocol.SMBUS_WRITE_WORD, slaveAddr, cmd, 0, 2, pInt, ref sz, IntPtr.Zero);
                }
                finally
                {
                    gch.Free();
                }
            }
        }

        // 调用SMBus_ReadWORD读取指令
        private static ushort SMBus_ReadWORD(SystemModuleDriverOperator sysModOp, string name, string addrInfo, int slaveAddr, int cmd)
        {
            if (sysModOp == null)
            {
                return SELVAFENBusAPI.SMBus_ReadWORD(slaveAddr, cmd);
            }
            else
            {
                // The driver writes up to sz = 2 bytes into the pinned one-element array. The
                // array starts at zero, so if the driver writes nothing the result is 0.
                int sz = 2;
                ushort[] dataValue = new ushort[1];
                GCHandle gch = GCHandle.Alloc(dataValue, GCHandleType.Pinned);
                try
                {
                    IntPtr pInt = gch.AddrOfPinnedObject();
                    sysModOp.PXISA_SystemModule_SMBusOperation(name, addrInfo, (int)SMBusProtocol.SMBUS_READ_WORD, slaveAddr, cmd, 0, 0, IntPtr.Zero, ref sz, pInt);
                }
                finally
                {
                    gch.Free();
                }
                return dataValue[0];
            }
        }

        // 调用SMBus_ReadBlock读取指令
        private static void SMBus_ReadBlock(SystemModuleDriverOperator sysModOp, string name, string addrInfo, int slaveAddr, int cmd, int len, IntPtr pBuf)
        {
            if (sysModOp == null)
            {
                SELVAFENBusAPI.SMBus_ReadBlock(slaveAddr, cmd, len, pBuf);
            }
            else
            {
                // pBuf must have room for len bytes. The caller's pointer offset decides where in
                // a larger struct image this block lands.
                int sz = len;
                sysModOp.PXISA_SystemModule_SMBusOperation(name, addrInfo, (int)SMBusProtocol.SMBUS_READ_BLOCK, slaveAddr, cmd, 0, 0, IntPtr.Zero, ref sz, pBuf);
            }
        }

        // 读取机箱信息
        internal static bool GetChassisInfo(string chassis, ref string chassisVendor, ref string chassisModel, 
            ref string sysVendor, ref string sysModel, ref string sysName, ref string addrInfo, ref SystemModuleDriverOperator sysModOp)
        {
            // 读取pxiesys.ini
            string path = (Environment.GetFolderPath(Environment.SpecialFolder.Windows) is string w && w.Length > 0 ? w : Environment.GetEnvironmentVariable("WINDIR")) + "\\pxiesys.ini";
            // The file is pxiesys.ini in the Windows folder, with WINDIR used when the
            // special-folder lookup is empty. The chassis section is the chassis string and the
            // system module section is that string plus "Slot1": chassis "Chassis1" reads sections
            // "Chassis1" and "Chassis1Slot1".
            chassisVendor = IniReader.ReadString(path, chassis, "Vendor", string.Empty);
            chassisModel = IniReader.ReadString(path, chassis, "Model", string.Empty);
            sysVendor = IniReader.ReadString(path, chassis + "Slot1", "Vendor", string.Empty);
            sysModel = IniReader.ReadString(path, chassis + "Slot1", "Model", string.Empty);
            sysName = IniReader.ReadString(path, chassis + "Slot1", "InstanceName", string.Empty);
            addrInfo = IniReader.ReadString(path, chassis + "Slot1", "AddressInfo", string.Empty);

            // 获取SystemModuleDriveOperator
            if (sysVendor == null || sysVendor == string.Empty || sysModel == null || sysModel == string.Empty)
            {
                // An empty vendor or model returns false before any driver lookup, though all six
                // strings have already been overwritten.
                return false;
            }
            try
            {
                // Exceptions from GetInstance are swallowed. sysModOp then keeps what the caller
                // passed in, which every caller in this class sets to null.
                sysModOp = SystemModuleDriverOperator.GetInstance(sysVendor, sysModel);
            }
            catch
            {
            }

            // True only when all four strings are non-empty and an operator exists, so callers
            // that pass this check always use the driver path and never SELVAFENBusAPI.
            return sysVendor != string.Empty && sysModel != string.Empty && sysName != string.Empty && addrInfo != string.Empty && sysModOp != null;
        }
    }

    /// <summary>
    /// Holds temperatures after scaling: T1..T8 are divided by 10 by the readers, while
    /// TargetTemperatureRD holds the raw target word.
    /// </summary>
    internal class ChassisTemperature
    {
        public ChassisTemperature()
        {
            this.Name = "Values";
        }

        public string Name { get; }

        public double T1 { set; get; }
        public double T2 { set; get; }
        public double T3 { set; get; }
        public double T4 { set; get; }
        public double T5 { set; get; }
        public double T6 { set; get; }
        public double T7 { set; get; }
        public double T8 { set; get; }

        public double TargetTemperatureRD { set; get; }

        /// <summary>
        /// Copies every value except Name, which is fixed at construction. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public void CopyFrom(ChassisTemperature temps)
        {
            this.T1 = temps.T1;
            this.T2 = temps.T2;
            this.T3 = temps.T3;
            this.T4 = temps.T4;
            this.T5 = temps.T5;
            this.T6 = temps.T6;
            this.T7 = temps.T7;
            this.T8 = temps.T8;
            this.TargetTemperatureRD = temps.TargetTemperatureRD;
        }
    }
    /// <summary>
    /// Holds rail voltages after the readers divide raw thousandths by 1000. Name is fixed to
    /// "Values" and has no setter.
    /// </summary>
    internal class ChassisVoltage
    {
        public string Name { get; }

        public double Voltage_5Vsb { set; get; }
        public double Voltage_3_3V { set; get; }
        public double Voltage_5V { set; get; }
        public double Voltage_12V { set; get; }
        public double Voltage_N12V { set; get; }

        public ChassisVoltage()
        {
            this.Name = "Values";
        }

        public void CopyFrom(ChassisVoltage volts)
        {
            this.Voltage_12V = volts.Voltage_12V;
            this.Voltage_3_3V = volts.Voltage_3_3V;
            this.Voltage_5V = volts.Voltage_5V;
            this.Voltage_5Vsb = volts.Voltage_5Vsb;
            this.Voltage_N12V = volts.Voltage_N12V;
        }
    }
    /// <summary>
    /// Fan speeds hold the raw words as read. Mode is mirrored into two 0/1 flags.
    /// </summary>
    internal class FanSpeed
    {
        public FanSpeed()
        {
            this.Name = "Values";
        }

        public string Name { get; }

        public ushort F1 { set; get; }
        public ushort F2 { set; get; }
        public ushort F3 { set; get; }

        public FanSpeedMode Mode { set; get; }
        /// <summary>
        /// Returns 1 only for Auto, and IsFanSpeedModeHigh returns 1 only for FullSpeed, so any
        /// other mode gives 0 from both.
        /// </summary>
        public int IsFanSpeedModeAuto
        {
            get { return this.Mode == FanSpeedMode.Auto ? 1 : 0; }
        }
        public int IsFanSpeedModeHigh
        {
            get { return this.Mode == FanSpeedMode.FullSpeed ? 1 : 0; }
        }

        /// <summary>
        /// Copies speeds and mode; the two flags follow automatically because they are computed
        /// from Mode.
        /// </summary>
        public void CopyFrom(FanSpeed fans)
        {
            this.F1 = fans.F1;
            this.F2 = fans.F2;
            this.F3 = fans.F3;
            this.Mode = fans.Mode;
        }
    }
}
