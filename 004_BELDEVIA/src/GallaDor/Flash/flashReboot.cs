using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace GallaDor.Flash
{
    /// <summary>
    /// Forces a reboot from a chosen flash image by writing an IPROG sequence through the HWICAP
    /// register window. Offsets are OR'd onto the base, not added, so the base's low bits must be
    /// clear. Example: 0x40000 | 0x110 = 0x40110.
    /// </summary>
    public class FlashReboot
    {
        #region Field
        /// <summary>
        /// Xilinx recommendation for waiting till configuration process is done.
        /// </summary>
        private static uint XHI_MAX_RETRIES = 18000;

        /// <summary>
        /// Number of words in ctrlData that are pushed into the write FIFO.
        /// </summary>
        private static uint IPROG_JUMP_BITSTREAM_LENGTH = 8;
        /// <summary>
        /// Index in ctrlData of the WBSTAR data word, which Reboot replaces with the image address.
        /// </summary>
        private static uint WBSTAR_LOC_BITSTREAM = 4;

        /// <summary>
        /// 1 The Device Global Interrupt Enable Register (GIER) provides control for device
        /// interrupt output. When this register is cleared, the master device interrupt output(IP2INTC_Irpt) is driven low, disabling an external interrupt controller
        /// from using the interrupt results in the device.
        /// </summary>
        private static uint XHI_GIER_OFFSET = 0x1C;

        /// <summary>
        /// 2 The IP Interrupt Status Register (IPISR) contains status bits corresponding to
        /// the interrupt conditions defined in XHwIcap_IpIixr.
        /// One bit is provided for each interrupt condition.。
        /// </summary>
        private static uint XHI_IPISR_OFFSET = 0x20;

        private static uint XHI_IPIER_OFFSET = 0x28;

        /// <summary>
        /// 3 该寄存器用于发送数据给配置引擎。该寄存器是待写入配置模块的数据。该寄存器可以是一个WRITE_FIFO寄存器，
        /// 它用来存储发送给配置模块的数据。
        /// </summary>
        private static uint XHI_WF_OFFSET = 0x100;

        private static uint XHI_RF_OFFSET = 0x104;
        /// <summary>
        /// 4 The Size Register (SZ) specifies the size, in words, of requested bitstream plus
        /// the command/address in the WF portion.  Reading from Size reg
        /// generates a word transfer of configuration data from the configuration module
        /// to the HWICAP READ_FIFO register.  Values written must specify the number of words in multiples of two.  
        /// Therefore writing 0xb generates the protocol error.  
        /// Reading from Size reg will also transfer the extra word padding of 0xFFFFFFFF at end of bit stream.
        /// </summary>
        private static uint XHI_SZ_OFFSET = 0x108;

        /// <summary>
        /// 5 The Control Register (CR) controls the overall HWICAP operation.
        /// All operations are controlled by this register. 
        /// This register contains the control signals used to initiate a read or write transfer and to reset the FIFOs.
        /// </summary>
        private static uint XHI_CR_OFFSET = 0x10C;

        private static uint XHI_SR_OFFSET = 0x110;
        private static uint XHI_WFV_OFFSET = 0x114;
        private static uint XHI_RFO_OFFSET = 0x118;
        #endregion
        #region Field access mask
        static uint XHI_GIER_GIE_MASK = 0x80000000;

        static uint XHI_IPIXR_RFULL_MASK = 0x00000008;
        static uint XHI_IPIXR_WEMPTY_MASK = 0x00000004;
        static uint XHI_IPIXR_RDP_MASK = 0x00000002;
        static uint XHI_IPIXR_WRP_MASK = 0x00000001;
        static uint XHI_IPIXR_ALL_MASK = 0x0000000F;
        /// <summary>
        /// XHI_CR_SW_ABORT_MASK specifies to abort an active read or
        /// write transfer
        /// </summary>
        static uint XHI_CR_SW_ABORT_MASK = 0x00000010;
        static uint XHI_CR_SW_RESET_MASK = 0x00000008;
        static uint XHI_CR_FIFO_CLR_MASK = 0x00000004;
        static uint XHI_CR_READ_MASK = 0x00000002;
        /// <summary>
        /// XHI_CR_WRITE_MASK specifies to write to the selected device.
        /// </summary>
        static uint XHI_CR_WRITE_MASK = 0x00000001;
        /// <summary>
        ///  XHI_SR_CFGERR_N_MASK is the status bit mask which indicates whether a
        /// configuration error has occurred
        /// XHI_SR_CFGERR_N_MASK indicates if a configuration error
        ///has occurred               - 0b0 - Configuration Error indic
        ///                        - 0b1 - No Configuration Error
        /// </summary>
        static uint XHI_SR_CFGERR_N_MASK = 0x00000100;
        /// <summary>
        /// XHI_SR_DALIGN_MASK is the status bit mask which indicates whether the
        /// configuration module is ready for data
        /// XHI_SR_DALIGN_MASK indicates if the configuration module is ready
        /// to accept data from the HWICAP              - 0b0 - Data align
        ///             - 0b1 - Not data align
        /// </summary>
        static uint XHI_SR_DALIGN_MASK = 0x00000080;
        static uint XHI_SR_RIP_MASK = 0x00000040;
        /// <summary>
        /// XHI_SR_IN_ABORT_N_MASK is the status bit mask which indicates if
        /// the current bitstream being configured was aborted
        /// XHI_SR_IN_ABORT_N_MASK indicates if the current bitstream
        ///being configured was aborted
        ///            - 0b0 - Configuration aborte
        ///            - 0b1 - No configuration aborte
        /// </summary>
        static uint XHI_SR_IN_ABORT_N_MASK = 0x00000020;

        /// <summary>
        /// XHI_SR_DONE_MASK is the status bit mask which indicates if the
        /// configuration done
        /// XHI_SR_DONE_MASK indicates if the configuration is done
        ///          - 0b0 - Not Done
        ///          - 0b1 - Done
        /// </summary>
        static uint XHI_SR_DONE_MASK = 0x00000001;
        /// <summary>
        ///  XHI_SR_EOS_MASK indicates if the end of startup sequence has started.
        ///           - 0b0 - Not started.
        ///           - 0b1 - Started.
        /// </summary>
        static uint XHI_SR_EOS_MASK = 0x00000004;

        static uint HWICAP_IDCODE_SIZE = 1;
        #endregion
        #region Method
        /// <summary>
        /// Polls the status register every 10 ms until DONE is set. A driver error is returned at
        /// once. After 18001 reads, about 180 s plus read time, it returns -1. At least one read
        /// always happens because regVal starts at 0.
        /// </summary>
        private static int WaitUntillDone(IntPtr hdev, uint XILINX_ICAP_BASE_ADDR)
        {
            int nRet = 0;
            int wait_cnt = 0;
            int regVal = 0;

            while ((regVal & XHI_SR_DONE_MASK) != XHI_SR_DONE_MASK)
            {
                nRet = FrimDriveCoreImport.GallaDor_ReadReg(hdev, XILINX_ICAP_BASE_ADDR | XHI_SR_OFFSET, ref regVal);
                if (nRet != 0)
                    return nRet;
                wait_cnt++;
                if (wait_cnt > XHI_MAX_RETRIES)
                    return -1;

                Thread.Sleep(10);
            }
            
            return nRet;
        }
        /// <summary>
        ///  检查设备是否能重启
        /// </summary>
        /// <param name="hdev"> [In] : Device Handle.</param>
        /// <param name="XILINX_ICAP_BASE_ADDR">Device base address for configuration port（如0x40000）.</param>
        /// <returns>
        /// >=0：成功, (-1)：不能
        ///</returns>
        public static int CheckRebootStatus(IntPtr hdev, uint XILINX_ICAP_BASE_ADDR)
        {
            int nRet = 0;
            int regVal = 0;

            // Reads the write FIFO vacancy. The value is a signed int, so a register with the top
            // bit set also yields -1.
            nRet = FrimDriveCoreImport.GallaDor_ReadReg(hdev, XILINX_ICAP_BASE_ADDR | XHI_WFV_OFFSET, ref regVal);
            if (nRet != 0)
                return nRet;

            if (regVal <= 0)
                return -1;

            return nRet;
        }

        /// <summary>
        /// 工程师专用接口。已知固件内容正确的情况下，强制设备从指定Flash地区重启，以避免Flash因断电等原因损坏后不能重启自修复。
        /// </summary>
        /// <param name="hdev"> [In] : Device Handle.</param>
        /// <param name="XILINX_ICAP_BASE_ADDR">Device base address for configuration port（如0x40000）.</param>
        /// <param name="ImageBaseAddress"> 要设置的启动映像在Flash上的起始地址.</param>
        /// <returns>>=0：成功</returns>
        public static int Reboot(IntPtr hdev, uint XILINX_ICAP_BASE_ADDR, uint ImageBaseAddress)
        {
            int nRet = 0;
            uint[] ctrlData = new uint[IPROG_JUMP_BITSTREAM_LENGTH];

            ctrlData[0] = 0xFFFFFFFF;   /* Dummy word */ 
            ctrlData[1] = 0xAA995566;   /* Sync word */  
            ctrlData[2] = 0x20000000;   /* Type 1 no-op */
            ctrlData[3] = 0x30020001;	/* Type 1 write 1 word to WBSTAR */
            ctrlData[4] = 0x00000000;	/* WBSTAR start address of 0x00000000 */
            ctrlData[5] = 0x30008001;	/* Type 1 write 1 word to CMD */
            ctrlData[6] = 0x0000000F;	/* IPROG cmd to trigger reboot */
            ctrlData[7] = 0x20000000;	/* Type 1 no-op */
            // Replaces the zero placeholder at index 4 with the caller's image address.
            ctrlData[WBSTAR_LOC_BITSTREAM] = ImageBaseAddress; /* Set WBSTAR address */

            /* reset the HWICAP core before scanning the board */
            nRet = FrimDriveCoreImport.GallaDor_WriteReg(hdev, XILINX_ICAP_BASE_ADDR | XHI_CR_OFFSET, XHI_CR_SW_RESET_MASK);
            if (nRet != 0)
                return nRet;
            // Clears the reset bit again before the FIFO is checked and filled.
            nRet = FrimDriveCoreImport.GallaDor_WriteReg(hdev, XILINX_ICAP_BASE_ADDR | XHI_CR_OFFSET, 0x0000000);
            if (nRet != 0)
                return nRet;

            /* make sure the fifo is cleared before we clear it */
            int regVal = 0;
            nRet = FrimDriveCoreImport.GallaDor_ReadReg(hdev, XILINX_ICAP_BASE_ADDR | XHI_WFV_OFFSET, ref regVal);
            if (nRet != 0)
                return nRet;
                
            // A vacancy of 0 leaves no room for the sequence. -1 is an all-ones read.
            if (regVal == 0 || regVal == -1) /* serious error occurred */
                return -1;

            // Words must go in array order: the dummy and sync words come before the WBSTAR and
            // IPROG commands.
            for (int i = 0; i < IPROG_JUMP_BITSTREAM_LENGTH; i++)
            {
                nRet = FrimDriveCoreImport.GallaDor_WriteReg(hdev, XILINX_ICAP_BASE_ADDR | XHI_WF_OFFSET, ctrlData[i]);
                if (nRet != 0)
                    return nRet;
            }

            // Setting the write bit only after the FIFO is full makes the whole sequence go to the
            // configuration engine in one transfer.
            nRet = FrimDriveCoreImport.GallaDor_WriteReg(hdev, XILINX_ICAP_BASE_ADDR | XHI_CR_OFFSET, XHI_CR_WRITE_MASK);
            if (nRet != 0)
                return nRet;

            nRet = WaitUntillDone(hdev, XILINX_ICAP_BASE_ADDR);

          return nRet;
        }
        #endregion
    }
}
