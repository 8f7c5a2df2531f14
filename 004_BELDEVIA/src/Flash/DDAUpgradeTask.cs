using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BELDEVIA.Util.Remote;
using GallaDor.Flash.Common;
using Renci.SshNet;

namespace BELDEVIA.Flash
{
    /// <summary>
    /// Firmware upgrade of a remote DDA unit: the *.fdf package is uploaded to the unit over SFTP,
    /// then the unit is asked to program its flash from it (RequestCommandExcution
    /// "UpgradeFirmware"). ProgressRate runs from 0 to 100; 100 means the unit took the firmware.
    /// The task never faults: a failure leaves ProgressRate below 100.
    /// </summary>
    class DDAUpgradeTask
    {
        /// <summary>
        /// Share of the progress given to the upload.
        /// </summary>
        private const int UploadShare = 90;

        public string FirmwareFilePath { get; set; }

        public int ProgressRate { get; private set; }

        public Task Start(string ipAddress, string user, string passwd)
        {
            ProgressRate = 0;
            return Task.Run(() =>
            {
                try
                {
                    string remotePath = "/tmp/" + Path.GetFileName(FirmwareFilePath);
                    using (SftpClient sftp = new SftpClient(ipAddress, user, passwd))
                    using (FileStream fs = File.OpenRead(FirmwareFilePath))
                    {
                        sftp.Connect();
                        long length = Math.Max(fs.Length, 1);
                        sftp.UploadFile(fs, remotePath, true, n => ProgressRate = (int)((long)n * UploadShare / length));
                    }
                    DeviceInfo unit = new DeviceInfo();
                    unit.IPAddress.Add(ipAddress);
                    string rsp = RemoteDeviceUtility.CommonRequest(unit, Guid.NewGuid(), Guid.NewGuid(), "RequestCommandExcution", "UpgradeFirmware",
                        new Dictionary<string, string> { { "path", remotePath } }, true);
                    if (rsp != null && rsp.ToUpper().Contains("SUCCESS"))
                    {
                        ProgressRate = 100;
                    }
                    else
                    {
                        JYLog.Print("DDA firmware upgrade failed: " + (rsp ?? "no response from the unit."));
                    }
                }
                catch (Exception ex)
                {
                    JYLog.Print("DDA firmware upgrade failed: " + ex.Message);
                }
            });
        }
    }
}
