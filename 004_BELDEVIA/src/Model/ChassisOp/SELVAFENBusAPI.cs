using System;

namespace BELDEVIA.Model.ChassisOp
{
    /// <summary>
    /// Direct SMBus access for chassis without a system module driver (the "PXI-2..." names).
    /// This version has no such bus transport: every call reports that.
    /// </summary>
    static class SELVAFENBusAPI
    {
        const string NoTransport = "No SMBus transport without a system module driver.";

        public static short MCU_Send1B_Recv2B(MCUCommands cmd, string name, string addrInfo, int mcuSlaveAddr)
        {
            throw new NotSupportedException(NoTransport);
        }

        public static void SMBus_WriteWORD(int slaveAddr, int cmd, ushort data)
        {
            throw new NotSupportedException(NoTransport);
        }

        public static ushort SMBus_ReadWORD(int slaveAddr, int cmd)
        {
            throw new NotSupportedException(NoTransport);
        }

        public static void SMBus_ReadBlock(int slaveAddr, int cmd, int len, IntPtr pBuf)
        {
            throw new NotSupportedException(NoTransport);
        }
    }
}
