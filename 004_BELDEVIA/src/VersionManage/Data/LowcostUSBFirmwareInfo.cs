/*
 * Pairs a firmware file path with its parsed header. The header gives the revision, date, target
 * VID and PID, the target hardware model and revisions, and a 20-byte SHA1 value.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BELDEVIA.VersionManage.Data
{
    class LowcostUSBFirmwareFileInfo
    {
        public string Path { get; set; }

        public LowcostUSBFirmwareInfo Info { get; set; }
    }

    class LowcostUSBFirmwareInfo
    {
        public int Rev { get; set; }

        public DateTime Date { get; set; }

        public int TargetVID { get; set; }

        public int TargetPID { get; set; }

        public string TargerHWModel { get; set; }

        public List<int> TargetHWRev { get; set; }

        /// <summary>
        /// 20 Bytes SHA1
        /// </summary>
        public byte[] VerifyInfo { get; set; }
    }
}
