/*
 * Types for chassis monitoring and trigger routing through native calls: MCU command codes, SMBus
 * protocol selectors, packed sensor block layouts for three chassis models, and delegate
 * signatures for PXISA functions. The block structs are sequential with Pack = 1, so their byte
 * layout has no padding and fields follow declaration order exactly. Reordering, adding or
 * retyping a field changes how a raw block maps onto the struct.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BELDEVIA.Model.ChassisOp
{
    enum FanSpeedMode
    {
        Auto = 0,
        FullSpeed = 1,
    }

    /// <summary>
    /// The read codes step by 2 from 0x04. Each write code is its read code plus 0x80: 0x30 becomes
    /// 0xB0 and 0x44 becomes 0xC4.
    /// </summary>
    enum MCUCommands
    {
        Read_Voltage_5V = 0x04,
        Read_Voltage_3_3V = 0x06,
        Read_Voltage_12V = 0x08,
        Read_Voltage_N12V = 0x0A,
        Read_Voltage_5Vsb = 0x0C,
        Read_T1 = 0x10,
        Read_T2 = 0x12,
        Read_T3 = 0x14,
        Read_T4 = 0x16,
        Read_T5 = 0x18,
        Read_T6 = 0x1A,
        Read_T7 = 0x1C,
        Read_T8 = 0x1E,
        Read_FAN_S1 = 0x20,
        Read_FAN_S2 = 0x22,
        Read_FAN_S3 = 0x24,
        Read_Chassis_FirmwareVersion = 0x26,
        Read_TargetChassisTemp = 0x30,
        Read_FAN_SpeedMode = 0x44,
        Block_Read_Chassis_Data_Part1 = 0x46,
        Block_Read_Chassis_Data_Part2 = 0x47,
        Write_TargetChassisTemp = 0xB0,
        Write_FAN_SpeedMode = 0xC4,
    }

    /// <summary>
    /// Unconfigured is an alias that shares the value 0 with NotReserved, so turning 0 back into a
    /// name may give either one.
    /// </summary>
    enum PXITrigLineState
    {
        NotReserved = 0,
        Reserved = 1,
        ReservedRouted = 2,
        Unconfigured = NotReserved,
    }

    /// <summary>
    /// Eight signed shorts followed by eleven ushorts, 19 fields in 38 bytes. The voltage order is
    /// 5V, 3V3, 5Vsb, 12V, N12V, while the threshold order is 5V, 3V3, 12V, N12V, 5Vsb.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct PXIe2315ChassisBlockInfo
    {
        public short P_5V;
        public short P_3V3;
        public short P_5Vsb;
        public short P_12V;
        public short P_N12V;
        public short T1;
        public short T2;
        public short T3;
        public ushort F1;
        public ushort F2;
        public ushort Max_Chassis_Temp;
        public ushort Threshold_5V;
        public ushort Threshold_3V3;
        public ushort Threshold_12V;
        public ushort Threshold_N12V;
        public ushort Threshold_5Vsb;
        public ushort Threshold_Fan;
        public ushort Threshold_Temp;
        public ushort ErrorCheck;
    }

    /// <summary>
    /// Same pattern as the 2315 block with T4 and T5 added: ten shorts and eleven ushorts, 42
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct PXIe2519ChassisBlockInfo
    {
        public short P_5V;
        public short P_3V3;
        public short P_5Vsb;
        public short P_12V;
        public short P_N12V;
        public short T1;
        public short T2;
        public short T3;
        public short T4;
        public short T5;
        public ushort F1;
        public ushort F2;
        public ushort Max_Chassis_Temp;
        public ushort Threshold_5V;
        public ushort Threshold_3V3;
        public ushort Threshold_12V;
        public ushort Threshold_N12V;
        public ushort Threshold_5Vsb;
        public ushort Threshold_Fan;
        public ushort Threshold_Temp;
        public ushort ErrorCheck;
    }

    /// <summary>
    /// Eight temperatures and three fans: thirteen shorts and twelve ushorts, 50 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct PXIe2722ChassisBlockInfo
    {
        public short P_5V;
        public short P_3V3;
        public short P_5Vsb;
        public short P_12V;
        public short P_N12V;
        public short T1;
        public short T2;
        public short T3;
        public short T4;
        public short T5;
        public short T6;
        public short T7;
        public short T8;
        public ushort F1;
        public ushort F2;
        public ushort F3;
        public ushort Max_Chassis_Temp;
        public ushort Threshold_5V;
        public ushort Threshold_3V3;
        public ushort Threshold_12V;
        public ushort Threshold_N12V;
        public ushort Threshold_5Vsb;
        public ushort Threshold_Fan;
        public ushort Threshold_Temp;
        public ushort ErrorCheck;
    }

    enum SMBusProtocol
    {
        SMBUS_QUICK_COMMAND = 0,
        SMBUS_SEND_BYTE = 1,
        SMBUS_RECEIVE_BYTE = 2,
        SMBUS_WRITE_BYTE = 3,
        SMBUS_READ_BYTE = 4,
        SMBUS_WRITE_WORD = 5,
        SMBUS_READ_WORD = 6,
        SMBUS_PROCESS_CALL = 7,
        SMBUS_WRITE_BLOCK = 8,
        SMBUS_READ_BLOCK = 9,
    }

    enum TriggerBusConfiguration
    {
        Dynamic = 0,
        AlwaysFromA = 1,
        AlwaysFromB = 2,
        AlwaysFromC = 3,
    }

    delegate int tPXISA_ChassisTrig_ClearRoute(IntPtr session, int destBus, int destLine);
    delegate int tPXISA_ChassisTrig_CloseChassis(IntPtr session);
    /// <summary>
    /// clientLabel is a caller-allocated StringBuilder that the native side fills, so its capacity
    /// must be large enough for the label.
    /// </summary>
    delegate int tPXISA_ChassisTrig_GetLineInformation(IntPtr session, int bus, int line, out int reserve, out int routeSrcBus, out int routeSrcLine, StringBuilder clientLabel);
    /// <summary>
    /// The session handle comes back through the out parameter and is the first argument to the
    /// other ChassisTrig calls until CloseChassis.
    /// </summary>
    delegate int tPXISA_ChassisTrig_OpenChassis(int chassisNum, string clientLabel, out IntPtr session);
    delegate int tPXISA_ChassisTrig_SetReservation(IntPtr session, int bus, int line, int reserve);
    delegate int tPXISA_ChassisTrig_SetRoute(IntPtr session, int sourceBus, int sourceLine, int destBus, int destLine);
    delegate int tPXISA_SystemModule_GetCount(string vendor, string model, ref int count);
    delegate int tPXISA_SystemModule_GetInformation(string name, string addressInfo, int field, ref int value);
    /// <summary>
    /// name and addressInfo are raw buffers that the caller allocates and the native side writes
    /// into.
    /// </summary>
    delegate int tPXISA_SystemModule_GetName(string vendor, string model, int index, IntPtr name, IntPtr addressInfo);
    /// <summary>
    /// readBufCount is passed by ref so the native side can update it, and both buffers are
    /// unmanaged pointers the caller must keep valid for the call.
    /// </summary>
    delegate int tPXISA_SystemModule_SMBusOperation(string name, string addrInfo, int protocol, int addr, int cmd, int pacErr, int bufCnt, IntPtr writeBuffer, ref int readBufCount, IntPtr readBuf);
}
