using System;
using System.Collections.Generic;
using System.IO;
using BELDEVIA.Model;
using Newtonsoft.Json;

namespace BELDEVIA.Util.Remote
{
    /// <summary>
    /// The remote DDA units the GallaDor runtime knows: its DeviceInfo rows of a DDA platform
    /// that are not local (REGISTRYCFGPATH not under SYSTEM; DEVICEBASEPATH holds the unit's
    /// UUID), joined with the host details the runtime keeps per UUID in
    /// %ProgramData%\GallaDor\DDA\DeviceStatus.json ({"&lt;UUID&gt;": {HostName, IPAddressList,
    /// DNSName, OSVersion, Comment, TargetDriverVersion}}).
    /// </summary>
    internal static class RemoteGallaDorDevice
    {
        public static string DeviceStatusFilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GallaDor", "DDA", "DeviceStatus.json"); }
        }

        public static List<ElvoTroSystemInfo> GetDeviceList()
        {
            List<ElvoTroSystemInfo> list = new List<ElvoTroSystemInfo>();
            List<GallaDorDeviceModel> rows;
            Dictionary<string, ElvoTroSystemInfo> status = null;
            try
            {
                rows = GallaDorDBAccess.LoadDeviceInfo("select * from DeviceInfo where REGISTRYCFGPATH NOT LIKE 'SYSTEM%' and PLATFORMTYPE LIKE 'DDA%'");
            }
            catch
            {
                return list;
            }
            try
            {
                status = JsonConvert.DeserializeObject<Dictionary<string, ElvoTroSystemInfo>>(File.ReadAllText(DeviceStatusFilePath));
            }
            catch
            {
            }
            foreach (GallaDorDeviceModel row in rows)
            {
                ElvoTroSystemInfo info = null;
                if (status == null || row.DeviceBasePath == null || !status.TryGetValue(row.DeviceBasePath, out info) || info == null)
                {
                    info = new ElvoTroSystemInfo();
                }
                info.UUID = row.DeviceBasePath;
                info.Vendor = row.Vendor;
                info.Model = row.Model;
                info.Tag1 = row;
                info.Tag2 = new DeviceInfo() { UUID = info.UUID, IPAddress = info.IPAddressList };
                list.Add(info);
            }
            return list;
        }
    }
}
