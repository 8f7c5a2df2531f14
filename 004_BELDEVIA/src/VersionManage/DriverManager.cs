/*
 * Fetches and reads driver version information and lists installed drivers.
 * GetRemoteDriverVersionData runs on a thread-pool task. It returns null when driver upgrades are
 * disabled or the name is blank. It serves earlier results from a lock-guarded per-name cache.
 * Otherwise it downloads "<base URL><name>.json" up to three times, sorts the data, caches it and
 * returns it. It also updates VersionUtility.ServerReachable. The local readers parse JSON files
 * from the local driver info folders. GetAllLocalDriverInfoEx maps each configured model to its
 * installed software version. The two comparers order versions and models through
 * VersionUtility.CompareVersion.
 */
using BELDEVIA.Config;
using BELDEVIA.VersionManage.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using static BELDEVIA.Util.Utility;
using static BELDEVIA.VersionManage.Constants;

namespace BELDEVIA.VersionManage
{
    static class DriverManager
    {
        /// <summary>
        /// Attempts per download. Each failure moves on to the next attempt at once, with no delay.
        /// </summary>
        private const int MaxTryTime = 3;

        /// <summary>
        /// 远程驱动信息缓存
        /// </summary>
        private static readonly Dictionary<string, DriverVersionsData> RemoteDriverInfoCache = new Dictionary<string, DriverVersionsData>(20);

        /// <summary>
        /// 清空远程驱动信息缓存
        /// </summary>
        public static void ClearRemoteDriverCache()
        {
            // Emptying the cache makes the next GetRemoteDriverVersionData call for each name
            // download again.
            lock (RemoteDriverInfoCache)
            {
                RemoteDriverInfoCache.Clear();
            }
        }

        /// <summary>
        /// 获取远程版本信息
        /// </summary>
        /// <param name="driverName"></param>
        /// <returns></returns>
        public static Task<DriverVersionsData> GetRemoteDriverVersionData(string driverName)
        {
            return Task.Run(() =>
            {
                // Checked before the cache, so a disabled upgrade setting hides even data that was
                // downloaded earlier.
                if (!BELDEVIA.View.UpgradeConfig.DriverUpgradeEnabled)
                {
                    return null;
                }

                if (string.IsNullOrWhiteSpace(driverName))
                {
                    return null;
                }

                // The cache is shared across tasks, so every access locks on it. The lock covers
                // only this lookup, not the download, so two concurrent calls for the same
                // uncached name may both download; the ContainsKey check before Add keeps the
                // first result stored.
                lock (RemoteDriverInfoCache)
                {
                    if (RemoteDriverInfoCache.TryGetValue(driverName, out var cached))
                    {
                        return cached;
                    }
                }

                for (int iIter = 0; iIter < MaxTryTime; ++iIter)
                {
                    Stream remoteStream = null;
                    WebResponse remoteResponse = null;

                    try
                    {
                        var webRequest = WebRequest.Create(GetRequestUrl(driverName));
                        webRequest.Method = "GET";
                        // Timeout limits the wait for the response, and ReadTimeout below
                        // separately limits each stream read, both at 3000 ms.
                        webRequest.Timeout = Constants.ReadTimeout;
                        remoteResponse = webRequest.GetResponse();

                        remoteStream = remoteResponse.GetResponseStream();
                        if (remoteStream == null)
                        {
                            throw new ApplicationException("Read remote driver information failed.");
                        }

                        remoteStream.ReadTimeout = Constants.ReadTimeout;
                        using (StreamReader reader = new StreamReader(remoteStream, Encoding.UTF8))
                        {
                            string jsonData = reader.ReadToEnd();

                            // Set as soon as a body has been read, before parsing, so a later
                            // parse failure still leaves the server marked reachable.
                            VersionUtility.ServerReachable = true;

                            var settings = new JsonSerializerSettings
                            {
                                Culture = System.Threading.Thread.CurrentThread.CurrentCulture,
                                NullValueHandling = NullValueHandling.Ignore,
                                DateFormatString = "yyyy-MM-dd",
                                FloatFormatHandling = FloatFormatHandling.DefaultValue,
                            };
                            // If the body deserializes to null or has no Versions list, the Sort
                            // below throws. The generic catch then counts it as a failed attempt,
                            // so such data is retried and never cached.
                            var versionsData = JsonConvert.DeserializeObject<DriverVersionsData>(jsonData, settings);

                            // Sorted ascending, because CompareVersion returns a positive value
                            // when its first argument is newer, so the newest release ends up
                            // last. Each release's models are sorted by FirmwareIncluded in the
                            // same order.
                            versionsData.Versions.Sort(new DriverVersionComparer());
                            foreach (var item in versionsData.Versions)
                            {
                                item.CompatibleModels.Sort(new ModelDataComparer());
                            }

                            lock (RemoteDriverInfoCache)
                            {
                                if (!RemoteDriverInfoCache.ContainsKey(driverName))
                                {
                                    RemoteDriverInfoCache.Add(driverName, versionsData);
                                }
                            }

                            return versionsData;
                        }
                    }
                    catch (WebException e)
                    {
                        // A timeout or a name resolution failure marks the server unreachable. Any
                        // other status, such as an HTTP error status, means something answered and
                        // marks it reachable.
                        VersionUtility.ServerReachable = e.Status != WebExceptionStatus.Timeout && e.Status != WebExceptionStatus.NameResolutionFailure;
                        continue;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    finally
                    {
                        // Runs after the return and after each continue. The stream may already
                        // have been closed by the reader's using block, and disposing it again has
                        // no effect.
                        remoteStream?.Dispose();
                        remoteResponse?.Dispose();
                    }
                }

                // Reached after three failed attempts. Nothing is cached, so the next call tries
                // the server again.
                return null;
            });
        }

        /// <summary>
        /// 创建请求RemoteStorage的Http Url，通过驱动名称请求
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        private static string GetRequestUrl(string deviceName)
        {
            // Plain concatenation, so the configured base URL must end with a separator.
            return DriverInfoRequestUrl + string.Format(DriverInfoNameFormat, deviceName);
        }

        /// <summary>
        /// 获取本地驱动数据
        /// </summary>
        /// <param name="driverName"></param>
        /// <returns></returns>
        public static DriverVersionsData GetLocalDriverVersionData(string driverName)
        {
            // Reads only the primary LocalDriverInfoPath folder, not the fallbacks. A missing file
            // returns null, but a read or parse error is thrown to the caller. Unlike remote data,
            // the versions are not sorted.
            string localVersionInfo = $@"{LocalDriverInfoPath}{Path.DirectorySeparatorChar}{driverName}.json";
            if (!File.Exists(localVersionInfo))
            {
                return null;
            }

            using (StreamReader reader = new StreamReader(localVersionInfo, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<DriverVersionsData>(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// 获取全部的驱动本地数据集合
        /// </summary>
        /// <returns></returns>
        public static List<DriverVersionsData> GetAllLocalDriverVersionData()
        {
            // Tries LocalDriverInfoPath, then LocalDriverInfoPathBak, then
            // LocalDriverInfoPathBak1, and uses the first folder that exists; if none exists, the
            // empty list is returned.
            var result = new List<DriverVersionsData>();
            DirectoryInfo di = new DirectoryInfo(LocalDriverInfoPath);
            if (!di.Exists)
            {
                di = new DirectoryInfo(LocalDriverInfoPathBak);
                if (!di.Exists)
                {
                    di = new DirectoryInfo(LocalDriverInfoPathBak1);
                    if (!di.Exists)
                    {
                        return result;
                    }
                }
            }

            // Only top-level *.json files are read. A file that cannot be read or parsed is
            // skipped by the empty catch, and a file that parses to null is left out.
            var fis = di.GetFiles("*.json");
            foreach (var fi in fis)
            {
                try
                {
                    using (StreamReader reader = new StreamReader(fi.FullName, Encoding.UTF8))
                    {
                        var data = JsonConvert.DeserializeObject<DriverVersionsData>(reader.ReadToEnd());
                        if (data != null)
                        {
                            result.Add(data);
                        }
                    }
                }
                catch { }
            }

            return result;
        }

        public static Dictionary<string, LocalDriverInfo> GetAllLocalDriverInfoEx()
        {
            // Keyed by model. When several driver entries list the same model, the first one
            // processed keeps it.
            var result = new Dictionary<string, LocalDriverInfo>();
            foreach (var item in DriverModels.DriverModelsConfig)
            {
                // item.Key is looked up as installed software by that name; a non-empty version
                // means the driver is installed under its current name.
                var localVersion = GetVersionOfInstalledSoftware(item.Key);

                if (!string.IsNullOrEmpty(localVersion))
                {
                    foreach (var model in item.Value)
                    {
                        // Empty model strings are skipped, and a model claimed by an earlier
                        // driver entry is left as it is.
                        if (!string.IsNullOrEmpty(model) && !result.ContainsKey(model))
                        {
                            LocalDriverInfo tempLocalDriverInfo = new LocalDriverInfo();
                            tempLocalDriverInfo.LocalName = item.Key;
                            tempLocalDriverInfo.RemoteName = item.Key;
                            tempLocalDriverInfo.Version = "V" + localVersion;
                            tempLocalDriverInfo.Model = model;
                            if (result.ContainsKey(model))
                            {
                                result[model] = tempLocalDriverInfo;
                            }
                            else
                            {
                                result.Add(model, tempLocalDriverInfo);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var model in item.Value)
                    {
                        // Fallback naming: the fixed prefix followed by the model with hyphens
                        // removed, e.g. model "AB-12" is looked up as that prefix plus "AB12".
                        // LocalName records that installed name, while RemoteName stays the
                        // configured driver key used for server lookups.
                        var localVersionOld = GetVersionOfInstalledSoftware("JY" + model.Replace("-", ""));
                        if (!string.IsNullOrEmpty(localVersionOld))
                        {
                            LocalDriverInfo tempLocalDriverInfo = new LocalDriverInfo();
                            tempLocalDriverInfo.LocalName = "JY" + model.Replace("-", "");
                            tempLocalDriverInfo.RemoteName = item.Key;
                            tempLocalDriverInfo.Version = "V" + localVersionOld;
                            tempLocalDriverInfo.Model = model;

                            if (!result.ContainsKey(model))
                            {
                                result.Add(model, tempLocalDriverInfo);
                            }
                        }
                    }
                }
            }
            return result;
        }

        public static string GetGallaDorRuntimeVersion()
        {
            string gallaDorrCoreFileName = string.Empty;
            string version = string.Empty;
            // On Unix the core library is read from a fixed /lib path; on every other platform it
            // is read from the Windows system directory.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                gallaDorrCoreFileName = "/lib/libGallaDorCore.so";
            }
            else
            {
                gallaDorrCoreFileName = $@"{Environment.SystemDirectory}{Path.DirectorySeparatorChar}GallaDorCore.dll";
            }
            try
            {
                var v = System.Diagnostics.FileVersionInfo.GetVersionInfo(gallaDorrCoreFileName);
                version = $"{v.FileMajorPart}.{v.FileMinorPart}.{v.FileBuildPart}";
            }
            catch (Exception)
            {
                version = "";
            }

            return version;
        }
    }

    /// <summary>
    /// 用于实现SingleDriverVersion的比较
    /// </summary>
    public class DriverVersionComparer : Comparer<SingleDriverVersion>
    {
        /// <summary>
        /// Null items or null versions compare as empty strings, and two empty strings compare
        /// equal (0), so null entries never reach CompareVersion as null.
        /// </summary>
        public override int Compare(SingleDriverVersion x, SingleDriverVersion y)
        {
            return VersionUtility.CompareVersion(x?.Version ?? string.Empty, y?.Version ?? string.Empty);
        }
    }

    /// <summary>
    /// 用于实现ModelData的比较
    /// </summary>
    public class ModelDataComparer : Comparer<ModelData>
    {
        /// <summary>
        /// Orders models by the firmware version they include, with null treated as an empty
        /// string.
        /// </summary>
        public override int Compare(ModelData x, ModelData y)
        {
            return VersionUtility.CompareVersion(x?.FirmwareIncluded ?? string.Empty, y?.FirmwareIncluded ?? string.Empty);
        }
    }
}
