using System.Collections.Generic;

namespace BELDEVIA.Util.Remote
{
    /// <summary>
    /// A disk of a remote unit (fdisk) with its mounted partitions (df).
    /// </summary>
    internal class RemoteExtStorageBaseInfo
    {
        public string DiskStr { get; set; }
        public ulong TotalVol { get; set; }
        public List<StoragePartInfo> Parts { get; set; } = new List<StoragePartInfo>();
    }

    /// <summary>
    /// A mounted partition; sizes in bytes, BaseTreeInfo is the listing of its mount path.
    /// </summary>
    internal class StoragePartInfo
    {
        public string Fs { get; set; }
        public string FsType { get; set; }
        public ulong TotalVol { get; set; }
        public ulong UsedSize { get; set; }
        public string MountedPath { get; set; }
        public RemoteFileTreeInfo BaseTreeInfo { get; set; }

        /// <summary>
        /// Used space in whole percent of TotalVol.
        /// </summary>
        public int UsedRatio
        {
            get { return TotalVol == 0 ? 0 : (int)(UsedSize * 100 / TotalVol); }
        }
    }
}
