/*
 * Reads an FPGA's device IDCODE through the Xilinx HWICAP core mapped at a fixed register base,
 * using the GallaDor register read and write calls on a device handle. ICAP_ReadIDCODE pushes a
 * short configuration packet sequence into the write FIFO and starts a write. It then requests a
 * one-word readback and pulls the result from the read FIFO. Between steps it polls status and
 * control registers with a busy-wait microsecond delay built on the performance counter, and it
 * gives up with -1 when a poll runs out of retries.
 */
using GallaDor.Flash;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BELDEVIA.Util
{
    static class FpgaUtil
    {
        /// <summary>
        /// The performance counter pair is used only by delay_us for sub-millisecond busy waits.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern Int16 QueryPerformanceCounter(ref Int64 x);
        [DllImport("kernel32.dll")]
        private static extern Int16 QueryPerformanceFrequency(ref Int64 x);

        #region defines
        //Xilinx_ICAP core namespace 
        private const UInt32 XILINX_ICAP_BASE_ADDR = 0x000EF000;
        /// <summary>
        /// With a 5 µs delay per poll, a wait lasts at least about 18000 × 5 µs = 90 ms, plus
        /// register access time, before it fails.
        /// </summary>
        private const UInt32 XHI_MAX_RETRIES = 18000;

        // Register address offsets
        private const UInt32 WBSTAR_LOC_BITSTREAM = 4; // internal flash -bitstream location
        private const UInt32 XHI_GIER_OFFSET = 0x1C; // Global Interrupt Enable Register
        private const UInt32 XHI_IPISR_OFFSET = 0x20; // Interrupt Status Register
        private const UInt32 XHI_IPIER_OFFSET = 0x28; // Interrupt Enable Register
        private const UInt32 XHI_WF_OFFSET = 0x100; // Write FIFO
        private const UInt32 XHI_RF_OFFSET = 0x104; // Read FIFO
        private const UInt32 XHI_SZ_OFFSET = 0x108; // Size Register
        private const UInt32 XHI_CR_OFFSET = 0x10C; // Control Register
        private const UInt32 XHI_SR_OFFSET = 0x110; // Status Register
        private const UInt32 XHI_WFV_OFFSET = 0x114; // Write Fifo Vacancy Register
        private const UInt32 XHI_RFO_OFFSET = 0x118; // Read Fifo Occupancy Register

        private const UInt32 XHI_GIER_GIE_MASK = 0x80000000; // Global Enable Mask

        // HWICAP interrupts
        // Read FIFO full
        private const UInt32 XHI_IPIXR_RFULL_MASK = 0x00000008;
        // Write FIFO empty
        private const UInt32 XHI_IPIXR_WEMPTY_MASK = 0x00000004;
        // Read FIFO has data
        private const UInt32 XHI_IPIXR_RDP_MASK = 0x00000002;
        // Write FIFO less than half full
        private const UInt32 XHI_IPIXR_WRP_MASK = 0x00000001;
        // All interrupts
        private const UInt32 XHI_IPIXR_ALL_MASK = (XHI_IPIXR_RFULL_MASK | XHI_IPIXR_WEMPTY_MASK | XHI_IPIXR_WRP_MASK | XHI_IPIXR_RDP_MASK);

        // HWICAP ControlRegister bits masks
        // SW_Abort
        private const UInt32 XHI_CR_SW_ABORT_MASK = 0x00000010;
        // SW_Reset
        private const UInt32 XHI_CR_SW_RESET_MASK = 0x00000008;
        // FIFO clear
        private const UInt32 XHI_CR_FIFO_CLR_MASK = 0x00000004;
        // Read Configuration
        private const UInt32 XHI_CR_READ_MASK = 0x00000002;
        // Write Configuration
        private const UInt32 XHI_CR_WRITE_MASK = 0x00000001;

        // HWICAP StatusRegister bits masks
        // Configuration Error
        private const UInt32 XHI_SR_CFGERR_N_MASK = 0x00000100;
        // Synch Data Alignment
        private const UInt32 XHI_SR_DALIGN_MASK = 0x00000080;
        // Read In Progress
        private const UInt32 XHI_SR_RIP_MASK = 0x00000040;
        // Write In Abort
        private const UInt32 XHI_SR_IN_ABORT_N_MASK = 0x00000020;
        // Done Status
        private const UInt32 XHI_SR_DONE_MASK = 0x00000001;
        // End of Startup
        private const UInt32 XHI_SR_EOS_MASK = 0x00000004;

        // readback bitstream length
        private const UInt32 HWICAP_IDCODE_BITSTREAM_LENGTH = 6;
        // readback data size
        private const UInt32 HWICAP_IDCODE_SIZE = 1;

        // Sync word
        private const UInt32 XHI_SYNC_PACKET = 0xAA995566;
        // Type 1 NO OP
        private const UInt32 XHI_DUMMY_PACKET = 0xFFFFFFFF;
        // Bus Width Sync Word
        private const UInt32 XHI_BUS_WTH_PACKET = 0x000000BB;
        // Bus Width Detect Word
        private const UInt32 XHI_BUS_DET_PACKET = 0x11220044;
        // SHUTDOWN command
        private const UInt32 XHI_SHUTDOWN_PACKET = 0x0000000B;
        // Type 1 Packet R/W 1 words
        private const UInt32 XHI_DEVICE_ID_READ = 0x28018001;
        // Type 1 No Op
        private const UInt32 XHI_NOOP_PACKET = 0x20000000;

        /// <summary>
        /// Written word by word to the write FIFO; HWICAP_IDCODE_BITSTREAM_LENGTH must stay equal
        /// to this array's length, because the write loop indexes it by that constant.
        /// </summary>
        private static UInt32[] ReadId = new UInt32[] {
            XHI_DUMMY_PACKET,
            XHI_SYNC_PACKET,
            XHI_NOOP_PACKET,
            XHI_NOOP_PACKET,
            XHI_DEVICE_ID_READ,
            XHI_NOOP_PACKET
        };
        #endregion

        /// <summary>
        /// Every entry fits in 28 bits, the same width that ICAP_ReadIDCODE masks its result to, so
        /// the values compare directly with its output.
        /// </summary>
        public static List<uint> OldFpgaIdCodeList = new List<uint>
        {
            0x3647093, 0x364C093, 0x3651093, 0x3747093, 0x3656093, 0x3752093, 0x3751093
        };

        /// <summary>
        /// Returns -1 on any poll timeout, and otherwise the value returned by the final read-FIFO
        /// register call. The IDCODE comes back through idCode. The handle must address a device
        /// that exposes the ICAP core at XILINX_ICAP_BASE_ADDR.
        /// </summary>
        public static int ICAP_ReadIDCODE(IntPtr hdev, ref int idCode)
        {
            #region
            int rStatus = 0;
            UInt32 icap = XILINX_ICAP_BASE_ADDR; 
            int i;
            int timeover = 0;
            for (i = 0; i < HWICAP_IDCODE_BITSTREAM_LENGTH; i++)
            {
                FrimDriveCoreImport.GallaDor_WriteReg(hdev, icap + XHI_WF_OFFSET, ReadId[i]);
            }

            // The packet words sit in the FIFO until this control write starts pushing them into
            // the configuration port.
            FrimDriveCoreImport.GallaDor_WriteReg(hdev, icap + XHI_CR_OFFSET, XHI_CR_WRITE_MASK);

            // Zeroing rStatus makes the loop read the status register at least once, instead of
            // using the value left from an earlier step.
            rStatus = 0;
            timeover = 0;
            while ((rStatus & XHI_SR_DONE_MASK) != XHI_SR_DONE_MASK)
            {
                FrimDriveCoreImport.GallaDor_ReadReg(hdev, icap + XHI_SR_OFFSET, ref rStatus);
                timeover = timeover + 1;
                // The failure comes on the 18001st read that still lacks the bit, after 18000
                // delays.
                if (timeover > XHI_MAX_RETRIES)
                {
                    return -1;
                }
                else
                    delay_us(5);
            }

            timeover = 0;
            // The write bit in the control register stays set while the transfer runs; the size
            // register must not be set and a read must not start until it clears.
            do
            {
                rStatus = 0;
                FrimDriveCoreImport.GallaDor_ReadReg(hdev, icap + XHI_CR_OFFSET, ref rStatus);
                timeover = timeover + 1;
                if (timeover > XHI_MAX_RETRIES)
                {
                    return -1;
                }
                else
                    delay_us(5);
            } while ((rStatus & XHI_CR_WRITE_MASK) != 0);

            // Asks for one readback word, the IDCODE requested by the device-ID read packet.
            FrimDriveCoreImport.GallaDor_WriteReg(hdev, icap + XHI_SZ_OFFSET, HWICAP_IDCODE_SIZE);

            FrimDriveCoreImport.GallaDor_WriteReg(hdev, icap + XHI_CR_OFFSET, XHI_CR_READ_MASK);
            rStatus = 0;
            timeover = 0;
            while ((rStatus & XHI_SR_DONE_MASK) != XHI_SR_DONE_MASK)
            {
                FrimDriveCoreImport.GallaDor_ReadReg(hdev, icap + XHI_SR_OFFSET, ref rStatus);
                timeover = timeover + 1;
                if (timeover > XHI_MAX_RETRIES)
                {
                    return -1;
                }
                else
                    delay_us(5);
            }

            // Same pattern as the write phase: wait for the read bit to clear so the read FIFO
            // holds the word before it is fetched.
            timeover = 0;
            do
            {
                rStatus = 0;
                FrimDriveCoreImport.GallaDor_ReadReg(hdev, icap + XHI_CR_OFFSET, ref rStatus);
                timeover = timeover + 1;
                if (timeover > XHI_MAX_RETRIES)
                {
                    return -1;
                }
                else
                    delay_us(5);
            } while ((rStatus & XHI_CR_READ_MASK) != 0);

            rStatus = FrimDriveCoreImport.GallaDor_ReadReg(hdev, icap + XHI_RF_OFFSET, ref idCode);
            // Keeps the low 28 bits and drops the top four, so a raw value of 0x13651093 becomes
            // 0x3651093.
            idCode = idCode & 0xFFFFFFF;
            return rStatus;
            #endregion
        }

        /// <summary>
        /// Spins without sleeping, so the thread holds the CPU for the whole wait. Example: at
        /// 10,000,000 counts per second, 5 µs needs (5 × 10,000,000) / 1,000,000 = 50 counts. When
        /// the product is 0, the loop does not run.
        /// </summary>
        private static void delay_us(long delay_Time)
        {
            long Stop = 0, Current = 0, Frequency = 0;
            long Tick_Num = 0;

            //获取计数频率
            QueryPerformanceFrequency(ref Frequency);

            //计算程序实际需要的计数次数
            Tick_Num = (delay_Time * Frequency) / 1000000;

            //开始计数
            QueryPerformanceCounter(ref Current);

            //等待相应的时间
            while (Stop < Tick_Num)
            {
                // Stop is turned into elapsed counts since the start, so the loop ends once
                // elapsed counts reach Tick_Num.
                QueryPerformanceCounter(ref Stop);
                Stop = Stop - Current;
            }
        }
    }
}
