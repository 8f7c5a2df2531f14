using BELDEVIA.Model;
using SQLite;
using System;
using System.Collections.Generic;

namespace BELDEVIA.Util
{
    /// <summary>
    /// The low-cost USB device database: the twin of GallaDorDBAccess over JYUSBDeviceModel, in
    /// its own file.
    /// </summary>
    class JYUSBDBAccess
    {
        static string _dbFilePath = null;
        const string _dbFilePostfix = "\\JYUSB\\DeviceInfo.db";
        const string _unixConfigPathPrefix = "/etc";

        internal static string DBFilePath
        {
            get
            {
                return JYUSBDBAccess._dbFilePath;
            }
        }

        static JYUSBDBAccess()
        {
            _dbFilePath = GetDBFilePath();
        }

        /// <summary>
        /// /etc/JYUSB/DeviceInfo.db on Unix and macOS, CommonApplicationData\JYUSB\DeviceInfo.db
        /// elsewhere.
        /// </summary>
        static string GetDBFilePath()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                return _unixConfigPathPrefix + _dbFilePostfix.Replace('\\', '/');
            }
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + _dbFilePostfix;
        }

        public static List<JYUSBDeviceModel> LoadDeviceInfo(string sql = "select * from DeviceInfo")
        {
            using (SQLiteConnection conn = new SQLiteConnection(_dbFilePath, false))
            {
                return conn.Query<JYUSBDeviceModel>(sql);
            }
        }

        /// <summary>
        /// Updates the row with the same VID, PID and SerialNumber, or inserts a new one.
        /// </summary>
        public static void SaveDeviceInfo(JYUSBDeviceModel devInfo)
        {
            using (SQLiteConnection conn = new SQLiteConnection(_dbFilePath, false))
            {
                if (conn.Table<JYUSBDeviceModel>().Count(t => (t.VID == devInfo.VID) && (t.PID == devInfo.PID) && (t.SerialNumber.Equals(devInfo.SerialNumber)))
                    > 0)
                    conn.Update(devInfo);
                else
                    conn.Insert(devInfo);
            }
        }

        /// <summary>
        /// The default statement removes every row in DeviceInfo.
        /// </summary>
        public static void DeleteDeviceInfo(string sql = "delete from DeviceInfo where 1=1")
        {
            using (SQLiteConnection conn = new SQLiteConnection(_dbFilePath, false))
            {
                conn.Execute(sql);
            }
        }
    }
}
