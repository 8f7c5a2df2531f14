namespace BELDEVIA.Util
{
    public static class LocalConstants
    {
        /// <summary>
        /// Win32 handle sentinel, compared against the value returned when a device or pipe open
        /// fails.
        /// </summary>
        public const int INVALID_HANDLE_VALUE = -1;
        public const int AXI_IIC_RX_TX_FIFO_DEPTH = 16;
        public const int AXI_IIC_START_TIMEOUT = 1;
        public const int AXI_IIC_READ_TIMEOUT = 2;
        public const int AXI_IIC_BUS_BUSY = 3;
        /// <summary>
        /// Poll budget while waiting for a start condition; 0x1F4 is 500 iterations, after which
        /// AXI_IIC_START_TIMEOUT applies.
        /// </summary>
        public const int Start_OverTimes = 0x1F4;
        /// <summary>
        /// Poll budget while waiting for receive data; 0x3E8 is 1000 iterations, after which
        /// AXI_IIC_READ_TIMEOUT applies.
        /// </summary>
        public const int Read_OverTimes = 0x3E8;
        /// <summary>
        /// Register offsets below are added to this base, so the control register sits at 0x1000 +
        /// 0x100 = 0x1100.
        /// </summary>
        public const int IIC_AXI_Base_Address = 0x00001000;            
        /// <summary>
        /// Same offset as XIIC_RFD_REG_OFFSET: the receive FIFO depth register, used as the
        /// programmable interrupt level.
        /// </summary>
        public const int IIC_Reg_RxFIFO_Pirq = 0x120;
        public const int IIC_Reg_CR = 0x100;
        public const int IIC_Reg_SOFTR = 0x040;
        public const int IIC_Reg_SR = 0x104;
        public const int IIC_Reg_TxFIFO = 0x108;
        public const int IIC_Reg_RxFIFO = 0x10C;

        /// <summary>
        /// Dynamic-controller words written to the Tx FIFO: a start or stop flag is ORed with the
        /// data byte kept under IIC_DCode_DataMask.
        /// </summary>
        public const uint IIC_DCode_StartCDT = 0x00000100;
        public const uint IIC_DCode_StopCDT = 0x00000200;
        public const uint IIC_DCode_DataMask = 0x000000ff;

        /// <summary>
        /// Direction flags for a transfer; read and write use separate bits so they never collide
        /// with the low data byte.
        /// </summary>
        public const uint IIC_RD = 0x00000100;
        public const uint IIC_WR = 0x00000200;
    
        public const int XIIC_DGIER_OFFSET = 0x1C; /* Global Interrupt Enable Register */
        public const int XIIC_IISR_OFFSET = 0x20;  /* Interrupt Status Register */
        public const int XIIC_IIER_OFFSET = 0x28;  /* Interrupt Enable Register */
        public const int XIIC_RESETR_OFFSET = 0x40; /* Reset Register */
        public const int XIIC_CR_REG_OFFSET = 0x100; /* Control Register */
        public const int XIIC_SR_REG_OFFSET = 0x104; /* Status Register */
        public const int XIIC_DTR_REG_OFFSET = 0x108; /* Data Tx Register WO */
        public const int XIIC_DRR_REG_OFFSET = 0x10C; /* Data Rx Reg RO */
        public const int XIIC_ADR_REG_OFFSET = 0x110; /* Address Register RW */
        public const int XIIC_TFO_REG_OFFSET = 0x114; /* Tx FIFO Occupancy RO */
        public const int XIIC_RFO_REG_OFFSET = 0x118; /* Rx FIFO Occupancy RO */
        public const int XIIC_TBA_REG_OFFSET = 0x11C; /* 10 Bit Address reg RO */
        public const int XIIC_RFD_REG_OFFSET = 0x120; /* Rx FIFO Depth reg RO */
        public const int XIIC_GPO_REG_OFFSET = 0x124; /* Output Register RW */

        public const uint XIIC_INTR_ARB_LOST_MASK = 0x00000001;   /* Arbitration lost */
        public const uint XIIC_INTR_TX_ERROR_MASK = 0x00000002;   /* Tx error/msg complete */
        public const uint XIIC_INTR_TX_EMPTY_MASK = 0x00000004;   /* Tx FIFO/reg empty */
        public const uint XIIC_INTR_RX_FULL_MASK = 0x00000008;   /* Rx FIFO/reg full */
        public const uint XIIC_INTR_BNB_MASK = 0x00000010;   /* Bus not busy */
        public const uint XIIC_INTR_AAS_MASK = 0x00000020;   /* Addr as slave */
        public const uint XIIC_INTR_NAAS_MASK = 0x00000040;   /* Not addr as slave */
        public const uint XIIC_INTR_TX_HALF_MASK = 0x00000080;   /* TX FIFO half empty */

        /*
        * The following bits are defined in the Control Register (CR).
        */
        public const uint XIIC_CR_ENABLE_DEVICE_MASK = 0x00000001;   /* Device enable = 1 */
        /// <summary>
        /// Setting this bit holds the Tx FIFO in reset until it is cleared again.
        /// </summary>
        public const uint XIIC_CR_TX_FIFO_RESET_MASK = 0x00000002;   /* Transmit FIFO reset=1 */
        public const uint XIIC_CR_MSMS_MASK = 0x00000004;   /* Master starts Txing=1 */
        public const uint XIIC_CR_DIR_IS_TX_MASK = 0x00000008;   /* Dir of tx. Txing=1 */
        public const uint XIIC_CR_NO_ACK_MASK = 0x00000010;   /* Tx Ack. NO ack = 1 */
        public const uint XIIC_CR_REPEATED_START_MASK = 0x00000020;   /* Repeated start = 1 */
        public const uint XIIC_CR_GENERAL_CALL_MASK = 0x00000040;   /* General Call */

        /// <summary>
        /// Device setup class GUID used when enumerating the SMBus controller.
        /// </summary>
        public const string SMBUS_GUID_STR = "{4D36E97D-E325-11CE-BFC1-08002BE10318}";
    }

    /// <summary>
    /// Values are ORed together, and several are zero, so the byte, blocking and read-mode-byte
    /// defaults cannot be tested with a bit test.
    /// </summary>
    public enum PipeMode : uint
    {
        PIPE_TYPE_BYTE = 0x00000000,
        PIPE_TYPE_MESSAGE = 0x00000004,
        PIPE_READMODE_BYTE = 0x00000000,
        PIPE_READMODE_MESSAGE = 0x00000002,
        PIPE_WAIT = 0x00000000,
        PIPE_NOWAIT = 0x00000001
    }

    [System.Flags]
    public enum PipeOpenMode : uint
    {
        /// <summary>
        /// DUPLEX equals INBOUND | OUTBOUND.
        /// </summary>
        PIPE_ACCESS_INBOUND = 0x00000001,
        PIPE_ACCESS_OUTBOUND = 0x00000002,
        PIPE_ACCESS_DUPLEX = 0x00000003
    }

    /// <summary>
    /// The order fixes each member's numeric value, so entries must not be reordered.
    /// </summary>
    public enum SMBusProtocol
    {
        SMBUS_QUICK_COMMAND,
        SMBUS_SEND_BYTE,
        SMBUS_RECEIVE_BYTE,
        SMBUS_WRITE_BYTE,
        SMBUS_READ_BYTE,
        SMBUS_WRITE_WORD,
        SMBUS_READ_WORD,
        SMBUS_PROCESS_CALL,
        SMBUS_WRITE_BLOCK,
        SMBUS_READ_BLOCK
    };
}
