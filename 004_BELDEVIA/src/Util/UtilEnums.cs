/*
 * Enums for DMA direction, Win32 file-open arguments and trigger-line selection.
 */
using System;

namespace BELDEVIA.Util
{
    public enum DMA_DIR
    {
        DMA_C2H = 0,
        DMA_H2C = 1,
    }

    /// <summary>
    /// Values 1 to 5 are meant to be used one at a time, because OR-ing them produces another
    /// member: CREATE_NEW | CREATE_ALWAYS equals OPEN_EXISTING (3).
    /// </summary>
    [Flags]
    public enum FileCreationDisposition : uint
    {
        CREATE_NEW = 1,
        CREATE_ALWAYS = 2,
        OPEN_EXISTING = 3,
        OPEN_ALWAYS = 4,
        TRUNCATE_EXISTING = 5,
    }

    /// <summary>
    /// Single high bits that can be combined, for example GENERIC_READ | GENERIC_WRITE =
    /// 0xC0000000.
    /// </summary>
    [Flags]
    public enum FileDesiredAccess : uint
    {
        GENERIC_READ = 0x80000000,
        GENERIC_WRITE = 0x40000000,
        GENERIC_EXECUTE = 0x20000000,
        GENERIC_ALL = 0x10000000,
    }

    [Flags]
    public enum FileShareMode : uint
    {
        Zero = 0x00000000,
        FILE_SHARE_DELETE = 0x00000004,
        FILE_SHARE_READ = 0x00000001,
        FILE_SHARE_WRITE = 0x00000002,
    }

    public enum SELVAFEN_Trig_LineOperatingType
    {
        Hardware = 0,
        /// <summary>
        /// The name part 006 uses for Hardware: the line is routed.
        /// </summary>
        None = Hardware,
        SoftwareIN = 1,
        SoftwareOUT = 2,
    }

    /// <summary>
    /// Bits 0 to 7 select PXI_Trig0 to PXI_Trig7 and bit 8 selects Trig_IN_Out, so All = 0x1FF sets
    /// all nine. The enum is not marked Flags, yet lines combine with OR, for example PXI_Trig0 |
    /// PXI_Trig2 = 0x005.
    /// </summary>
    public enum SELVAFEN_Trig_Lines
    {
        None = 0,
        All = 0x1FF,
        PXI_Trig0 = 0x001,
        PXI_Trig1 = 0x002,
        PXI_Trig2 = 0x004,
        PXI_Trig3 = 0x008,
        PXI_Trig4 = 0x010,
        PXI_Trig5 = 0x020,
        PXI_Trig6 = 0x040,
        PXI_Trig7 = 0x080,
        Trig_IN_Out = 0x100,
    }
}
