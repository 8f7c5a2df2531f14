/*
 * Keeps a shared map from driver name to the VID/PID pairs that identify its devices, and
 * separately manages software version information. ReLoadDriverMappingInfo clears the map. Then,
 * on a background task, it loads the local mapping file from the Config folder and overlays it key
 * by key with the server copy. FindDriverMappingInfoByVidPid waits for that reload when the map is
 * empty, then returns the first driver listing a matching VID and PID. SoftwareManager loads a
 * software info file first from the local Config folder, then from the server's software URL. It
 * keeps each product's versions sorted oldest first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BELDEVIA.Util;
using Newtonsoft.Json;

namespace BELDEVIA.VersionManage
{
    /// <summary>
    /// 负责驱动与VID/PID映射信息的管理
    /// </summary>
    static class DriverMappingUtility
    {
        /// <summary>
        /// Resolves to "&lt;startup&gt;\Config\DriverMappingInfo.json".
        /// </summary>
        private static string DriverMappingInfoConfigJsonLocalPath = $"{Application.StartupPath}{Path.DirectorySeparatorChar}Config{Path.DirectorySeparatorChar}{Constants.DriverMappingInfoFileName}";

        /// <summary>
        /// Evaluated once, when the class is first used, so the base URL from configuration at that
        /// moment is fixed for the rest of the process.
        /// </summary>
        private static string DriverMappingInfoConfigJsonRemoteUrl = Constants.DriverInfoRequestUrl + Constants.DriverMappingInfoFileName;

        private const int MaxTryTime = 3;

        /// <summary>
        /// 驱动映射信息，Key为驱动名称
        /// </summary>
        public static Dictionary<string, DriverMappingInfo> DriverMappingInfo { get; internal set; }

        /// <summary>
        /// 获取服务器端驱动映射信息
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, DriverMappingInfo> GetRemoteDriverMappingInfos()
        {
            // Unlike the driver download, a failure here leaves ServerReachable unchanged; only a
            // successful read sets it.
            for (int iIter = 0; iIter < MaxTryTime; ++iIter)
            {
                Stream remoteStream = null;
                WebResponse remoteResponse = null;

                try
                {
                    var webRequest = WebRequest.Create(DriverMappingInfoConfigJsonRemoteUrl);
                    webRequest.Method = "GET";
                    webRequest.Timeout = 3000;
                    remoteResponse = webRequest.GetResponse();

                    remoteStream = remoteResponse.GetResponseStream();
                    if (remoteStream == null)
                    {
                        throw new ApplicationException("Read remote driver mapping information failed.");
                    }

                    remoteStream.ReadTimeout = 3000;
                    using (StreamReader reader = new StreamReader(remoteStream, Encoding.UTF8))
                    {
                        string jsonData = reader.ReadToEnd();

                        VersionUtility.ServerReachable = true;

                        var settings = new JsonSerializerSettings
                        {
                            Culture = System.Threading.Thread.CurrentThread.CurrentCulture,
                            NullValueHandling = NullValueHandling.Ignore,
                            DateFormatString = "yyyy-MM-dd",
                            FloatFormatHandling = FloatFormatHandling.DefaultValue,
                        };
                        // Not cached. The result may be null if the body holds JSON null, and the
                        // caller must cope with that.
                        return JsonConvert.DeserializeObject<Dictionary<string, DriverMappingInfo>>(jsonData, settings);
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                finally
                {
                    remoteStream?.Dispose();
                    remoteResponse?.Dispose();
                }
            }

            // Returned after three failed attempts.
            return null;
        }

        /// <summary>
        /// 重新加载驱动映射信息，先读取本地信息，再用服务器端信息覆盖
        /// </summary>
        /// <returns></returns>
        public static Task<Dictionary<string, DriverMappingInfo>> ReLoadDriverMappingInfo()
        {
            // Clearing happens on the caller's thread before the task starts, so code reading
            // DriverMappingInfo sees an empty map until the task has finished.
            if (DriverMappingInfo == null)
            {
                DriverMappingInfo = new Dictionary<string, DriverMappingInfo>();
            }
            DriverMappingInfo.Clear();

            return Task.Run(() =>
            {
                try
                {
                    if (File.Exists(DriverMappingInfoConfigJsonLocalPath))
                    {
                        // Replaces the dictionary object rather than filling the cleared one, so a
                        // reference obtained before the reload does not see the file's entries.
                        DriverMappingInfo = JsonConvert.DeserializeObject<Dictionary<string, DriverMappingInfo>>(File.ReadAllText(DriverMappingInfoConfigJsonLocalPath, Encoding.UTF8));
                    }

                    // Server entries overwrite local entries with the same driver name, and
                    // entries found only in the local file remain. If every download fails, the
                    // null result makes this loop throw; the catch then keeps whatever the local
                    // file supplied.
                    foreach (var item in GetRemoteDriverMappingInfos())
                    {
                        if (DriverMappingInfo.ContainsKey(item.Key))
                        {
                            DriverMappingInfo[item.Key] = item.Value;
                        }
                        else
                        {
                            DriverMappingInfo.Add(item.Key, item.Value);
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Returns the shared map as it stands when the task ends, whether fully loaded,
                // only locally loaded or empty.
                return DriverMappingInfo;
            });
        }

        /// <summary>
        /// 根据VID与PID查找对应的驱动名称
        /// </summary>
        /// <param name="vid"></param>
        /// <param name="pid"></param>
        /// <returns>驱动名称，未找到时为空字符串</returns>
        public static string FindDriverMappingInfoByVidPid(string vid, string pid)
        {
            // On first use the reload is waited for, so the search runs over the loaded map.
            if (DriverMappingInfo == null || DriverMappingInfo.Count == 0)
            {
                // Blocks the caller through every download attempt. If neither the file nor the
                // server supplies entries, the map stays empty and each later call reloads again.
                ReLoadDriverMappingInfo().Wait();
            }

            // When several drivers list the same pair, the first one met in enumeration order is
            // returned.
            foreach (var item in DriverMappingInfo)
            {
                // Compares each entry of the comma-separated VID and PID lists described below,
                // ignoring case. Both fields must be non-null.
                if (item.Value.DeviceInfo.Exists(t => ContainsId(t.VID, vid) && ContainsId(t.PID, pid)))
                {
                    return item.Key;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Splits on ASCII and full-width commas, drops empty entries, trims each part and compares
        /// it case-insensitively with id, which is itself not trimmed. For example, ids "0x1234,
        /// 0X5678" with id "0x5678" returns true.
        /// </summary>
        internal static bool ContainsId(string ids, string id)
        {
            foreach (var part in ids.Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part.Trim().Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// DeviceInfo is get-only and created in the constructor, so Json.NET adds entries to this list
    /// and it is never null.
    /// </summary>
    class DriverMappingInfo
    {
        public DriverMappingInfo()
        {
            DeviceInfo = new List<MappingDeviceInfo>();
        }

        public string Name { get; set; }

        public List<MappingDeviceInfo> DeviceInfo { get; }
    }

    class MappingDeviceInfo
    {
        /// <summary>
        /// VID信息，支持多个VID信息：用“，”分割组合到一起
        /// </summary>
        public string VID { get; set; }
        /// <summary>
        /// PID信息，支持多个PID信息：用“，”进行分割
        /// </summary>
        public string PID { get; set; }
        /// <summary>
        /// 厂商信息
        /// </summary>
        public string Vendor { get; set; }
        /// <summary>
        /// 型号信息
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// 驱动描述
        /// </summary>
        public string Desc { get; set; }
    }

    /// <summary>
    /// 用于实现SoftwareVersion的比较
    /// </summary>
    class SoftwareVersionComparer : Comparer<SoftwareVersion>
    {
        /// <summary>
        /// Null items or null versions compare as empty strings, matching the rule in
        /// DriverVersionComparer.
        /// </summary>
        public override int Compare(SoftwareVersion x, SoftwareVersion y)
        {
            return VersionUtility.CompareVersion(x?.Version ?? string.Empty, y?.Version ?? string.Empty);
        }
    }

    /// <summary>
    /// 负责所有软件信息的管理
    /// </summary>
    class SoftwareManager
    {
        /// <summary>
        /// 软件版本信息，默认为空对象
        /// </summary>
        public static Dictionary<string, SoftwareInfo> SoftwareInfos { get; private set; }

        /// <summary>
        /// Used as both the local file name in the Config folder and the remote file name.
        /// </summary>
        const string LocalInfoFileName = "JYSoftwareInfo.json";

        const int MaxTryTime = 3;

        /// <summary>
        /// Recomputed on each access from DefaultSoftwareBaseUrl, e.g. with the default base it
        /// becomes ".../upgrade/software/" plus this file name.
        /// </summary>
        private static string RemoteInfoFileUrl => Constants.DefaultSoftwareBaseUrl + LocalInfoFileName;

        /// <summary>
        /// 用于更新软件版本信息，区分本地与服务器端对比
        /// </summary>
        public static void UpdateVersion()
        {
            // Local data is loaded first as a baseline, and server data replaces it only when the
            // download yields entries. Both return values are ignored, and the call blocks on the
            // network.
            GetLocalVersion();
            GetRemoteVersion();
        }

        /// <summary>
        /// 获取服务器端版本信息
        /// </summary>
        /// <returns></returns>
        private static bool GetRemoteVersion()
        {
            for (int iIter = 0; iIter < MaxTryTime; ++iIter)
            {
                Stream remoteStream = null;
                WebResponse remoteResponse = null;

                try
                {
                    var webRequest = WebRequest.Create(RemoteInfoFileUrl);
                    webRequest.Method = "GET";
                    webRequest.Timeout = 3000;
                    remoteResponse = webRequest.GetResponse();

                    remoteStream = remoteResponse.GetResponseStream();
                    if (remoteStream == null)
                    {
                        throw new ApplicationException("Read remote driver information failed.");
                    }

                    remoteStream.ReadTimeout = 3000;
                    using (StreamReader reader = new StreamReader(remoteStream, Encoding.UTF8))
                    {
                        string jsonData = reader.ReadToEnd();

                        var settings = new JsonSerializerSettings
                        {
                            Culture = System.Threading.Thread.CurrentThread.CurrentCulture,
                            NullValueHandling = NullValueHandling.Ignore,
                            DateFormatString = "yyyy-MM-dd",
                            FloatFormatHandling = FloatFormatHandling.DefaultValue,
                        };
                        var infos = JsonConvert.DeserializeObject<Dictionary<string, SoftwareInfo>>(jsonData, settings);

                        // A null body skips this block, so the loop retries it as a new attempt
                        // instead of returning.
                        if (infos != null)
                        {
                            foreach (var item in infos)
                            {
                                // Sorted ascending with SoftwareVersionComparer, so each product's
                                // newest version is last.
                                item.Value.Versions.Sort(new SoftwareVersionComparer());
                            }

                            // An empty server dictionary does not replace data already loaded from
                            // the local file.
                            if (infos.Count > 0)
                            {
                                SoftwareInfos = infos;
                            }

                            // True whenever some data is held, including data kept from the local
                            // file.
                            return SoftwareInfos?.Count > 0;
                        }
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                finally
                {
                    remoteStream?.Dispose();
                    remoteResponse?.Dispose();
                }
            }

            return SoftwareInfos?.Count > 0;
        }

        /// <summary>
        /// 获取本地版本信息
        /// </summary>
        /// <returns></returns>
        private static bool GetLocalVersion()
        {
            // LocalConfigPath already ends with a backslash, and a separator is added after it
            // before the file name.
            string localInfoFile =  $"{Constants.LocalConfigPath}{Path.DirectorySeparatorChar}{LocalInfoFileName}";
            if (!File.Exists(localInfoFile))
            {
                return false;
            }

            using (StreamReader reader = new StreamReader(localInfoFile, Encoding.UTF8))
            {
                try
                {
                    // A parse error returns false and leaves any earlier SoftwareInfos in place; a
                    // null or empty result also leaves it unchanged.
                    var infos = JsonConvert.DeserializeObject<Dictionary<string, SoftwareInfo>>(reader.ReadToEnd());

                    if (infos?.Count > 0)
                    {
                        foreach (var item in infos)
                        {
                            item.Value.Versions.Sort(new SoftwareVersionComparer());
                        }

                        SoftwareInfos = infos;
                    }
                }
                catch
                {
                    return false;
                }
            }
            // True if data is held, whether it was loaded just now or earlier.
            return SoftwareInfos?.Count > 0;
        }
    }

    [Serializable]
    class SoftwareInfo
    {
        /// <summary>
        /// Versions is get-only and created here, so deserialization fills it and sorting it never
        /// meets null.
        /// </summary>
        public SoftwareInfo()
        {
            Versions = new List<SoftwareVersion>();
        }

        public string Name { get; set; }

        public List<SoftwareVersion> Versions { get; }
    }

    [Serializable]
    class SoftwareVersion
    {
        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 当前版本有问题
        /// </summary>
        public bool IsFaultiness { get; set; }

        /// <summary>
        /// 当前版本为重要版本（有BUG修复）
        /// </summary>
        public bool IsImportant { get; set; }

        /// <summary>
        /// 软件更新下载链接
        /// </summary>
        public string DownloadUrl { get; set; }

        /// <summary>
        /// 软件更新日志
        /// </summary>
        public string ReleaseNotes { get; set; }
    }
}
