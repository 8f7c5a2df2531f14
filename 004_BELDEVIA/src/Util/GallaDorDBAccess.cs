/*
 * Reads and writes rows of the DeviceInfo table in a SQLite file through the sqlite-net
 * SQLiteConnection. Every method opens a new connection and disposes it. The static constructor
 * works out the file path once, so changing the location needs a restart of the process.
 */
using GallaDor.Flash.Common;
using BELDEVIA.Model;
using Microsoft.VisualBasic;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELDEVIA.Util
{
    class GallaDorDBAccess
    {

        static string _dbFilePath = null;
        const string _unixConfigPathPrefix = "/etc";

        internal static string DBFilePath
        {
            get
            {
                return GallaDorDBAccess._dbFilePath;
            }
        }

        static GallaDorDBAccess()
        {
            _dbFilePath = GetDBFilePath();
        }

        /// <summary>
        /// 获取DB文件存储路径。Unix/MacOSX下位于/etc，其它系统位于
        /// <see cref="Environment.SpecialFolder.CommonApplicationData"/>
        /// </summary>
        static string GetDBFilePath()
        {
            string path = String.Empty;
            path = Properties.Resources.DBConStrPostfix;

            string dbBasePath = string.Empty;
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                dbBasePath = _unixConfigPathPrefix;
                // The resource postfix is appended straight to the base folder with no separator
                // added, so it must begin with one. On Unix and MacOSX its backslashes become
                // slashes, so a postfix \a\b.db yields /etc/a/b.db there.
                path = path.Replace('\\', '/');
            }
            else
            {
                dbBasePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }

            return dbBasePath + path;
        }

        public static List<GallaDorDeviceModel> LoadDeviceInfo(string sql = "select * from DeviceInfo")
        {
            // The false argument is sqlite-net's storeDateTimeAsTicks flag, so DateTime columns
            // are stored as text rather than as ticks.
            using (SQLiteConnection conn = new SQLiteConnection(_dbFilePath, false))
            {
                return conn.Query<GallaDorDeviceModel>(sql);
            }
        }

        public static List<Object> LoadDistinctColumValues(String columName)
        {
            using (SQLiteConnection conn = new SQLiteConnection(_dbFilePath, false))
            {
                // Doubling embedded double quotes keeps the name a single quoted identifier, so
                // a"b becomes "a""b". The name is not checked against the table's columns.
                string sql = String.Format("select distinct \"{0}\" from DeviceInfo", columName.Replace("\"", "\"\""));
                return conn.Query<Object>(sql);
            }
        }

        public static void SaveDeviceInfo(GallaDorDeviceModel devInfo)
        {
            using (SQLiteConnection conn = new SQLiteConnection(_dbFilePath, false))
            {
                // This is an upsert keyed on VID, PID and SerialNumber: a match updates, otherwise
                // the row is inserted. Update finds its row by the model's primary key, so the
                // match counted here only decides which of the two calls is made.
                if (conn.Table<GallaDorDeviceModel>().Count(t => (t.VID == devInfo.VID) && (t.PID == devInfo.PID) && (t.SerialNumber.Equals(devInfo.SerialNumber)))
                    > 0)
                    conn.Update(devInfo);
                else
                    conn.Insert(devInfo);
            }
        }

        public static void DeleteDeviceInfo(string sql = "delete from DeviceInfo where 1=1")
        {
            using (SQLiteConnection conn = new SQLiteConnection(_dbFilePath, false))
            {
                // With the default statement every row is removed, since 1=1 holds for all rows.
                conn.Execute(sql);
            }
        }
    }
}
