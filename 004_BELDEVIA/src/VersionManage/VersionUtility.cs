/*
 * Compares version strings and selects driver releases for a model and hardware revision.
 * CompareVersion is the ordering behind every comparer in the version code.
 * GetLatestDriverVersionData, IsDriverVersionDataContainsModel and GetModel share one matching
 * rule: the model name must be listed and the hardware value must be in the revision list. A
 * hardware value whose upper 16 bits equal 3 also matches on its lower 16 bits alone.
 * GetDriverImportanceLevel reports the highest importance among releases newer than the installed
 * one. ServerReachable is written by the download code in DriverManager and DriverMappingUtility.
 */
using BELDEVIA.VersionManage.Data;
using System;
using System.Linq;
using BELDEVIA.Util;

namespace BELDEVIA.VersionManage
{
    internal static class VersionUtility
    {
        //用于连不上服务器时显示什么东西
        public static bool ServerReachable = false;

        /// <summary>
        /// 比较两个版本号的新旧程度
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>a等于b返回0，a大于b返回1，a小于b返回-1</returns>
        public static int CompareVersion(string a, string b)
        {
            //完全相同
            if (b.Equals(a, StringComparison.OrdinalIgnoreCase))
            {
                // The check ignores case, so "v1.2" equals "V1.2". A null argument throws here or
                // below, which is why the comparers pass "" for null.
                return 0;
            }

            // One leading V or v is removed from each side before splitting.
            if (b.StartsWith("V", StringComparison.InvariantCultureIgnoreCase))
            {
                b = b.Substring(1, b.Length - 1);
            }

            if (a.StartsWith("V", StringComparison.InvariantCultureIgnoreCase))
            {
                a = a.Substring(1, a.Length - 1);
            }

            // Parts are compared left to right, and the first pair that differs decides the
            // result.
            var bParts = b.Split('.');
            var aParts = a.Split('.');

            //版本最低比较
            int minVerCompare = Math.Min(bParts.Length, aParts.Length);

            for (int iIter = 0; iIter < minVerCompare; ++iIter)
            {
                if (!bParts[iIter].Equals(aParts[iIter]))
                {
                    bool bIs1 = int.TryParse(bParts[iIter], out var single1);
                    bool bIs2 = int.TryParse(aParts[iIter], out var single2);
                    // A non-numeric part outranks a numeric one, e.g. a "1.rc" against b "1.2"
                    // returns 1. When both parts are non-numeric the result is -1.
                    if (!bIs1 || !bIs2)
                    {
                        if (bIs1)
                        {
                            return 1;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    // Numeric parts compare by value: a "1.10" against b "1.9" compares 10 with 9
                    // and returns 1.
                    return single1 <= single2 ? 1 : -1;
                }
            }

            // When the shared parts match, the version with more parts ranks higher: "1.2.1"
            // against "1.2" returns 1, and "V1.2" against "1.2" returns 0.
            if (bParts.Length == aParts.Length)
            {
                return 0;
            }
            else
            {
                return bParts.Length <= aParts.Length ? 1 : -1;
            }
        }

        /// <summary>
        /// 根据当前硬件获取驱动最新数据
        /// </summary>
        /// <param name="d"></param>
        /// <param name="model"></param>
        /// <param name="hwVer"></param>
        /// <returns></returns>
        public static SingleDriverVersion GetLatestDriverVersionData(DriverVersionsData d, string model = null, int hwVer = 0)
        {
            // A null container returns null; the Versions list itself is expected to be non-null.
            if (d == null)
            {
                return null;
            }

            SingleDriverVersion firstMatch = null;
            DriverVersionComparer comparer = new DriverVersionComparer();
            foreach (var item in d.Versions)
            {
                // Without a model, every release is a candidate, so the overall newest is
                // returned.
                if (model != null && model != string.Empty)
                {
                    if (!item.CompatibleModels.Exists(t =>
                    {
                        // Only here does hwVer -1 act as a wildcard. ModelName.Contains is an
                        // exact, case-sensitive list match. For example, hwVer 0x0003_0002 matches
                        // a revision list holding either 196610 or 2, while the default hwVer 0
                        // matches only when 0 is listed.
                        return t.ModelName.Contains(model) &&
                        (hwVer == -1 || Utility.ObjectListToIntList(t.HWRevisions).Contains(hwVer)
                            || ((hwVer & 0xFFFF_0000) == 0x0003_0000 && Utility.ObjectListToIntList(t.HWRevisions).Contains((hwVer & 0xffff)))
                        );
                    }))
                    {
                        continue;
                    }
                }

                // Keeps the newer of the current best and each candidate using the comparer, so
                // the result does not depend on the list being sorted. When two releases compare
                // equal, the earlier one is kept.
                if (firstMatch == null)
                {
                    firstMatch = item;
                }
                else
                {
                    //如果当前版本小于匹配到的版本，则更新
                    if (comparer.Compare(firstMatch, item) < 0)
                    {
                        firstMatch = item;
                    }
                }
            }

            // Null when no release matches.
            return firstMatch;
        }

        /// <summary>
        /// 确认对应的驱动版本信息是否适配了这个型号+硬件计数
        /// </summary>
        /// <param name="d"></param>
        /// <param name="model"></param>
        /// <param name="hwVer"></param>
        /// <returns></returns>
        public static bool IsDriverVersionDataContainsModel(DriverVersionsData d, string model, int hwVer)
        {
            // An empty model returns false here, whereas in GetLatestDriverVersionData it means
            // any model.
            if (model == null || model == string.Empty)
            {
                return false;
            }

            DriverVersionComparer comparer = new DriverVersionComparer();
            // Returns true for the first release with a matching model entry. hwVer -1 is not a
            // wildcard here.
            foreach (var item in d.Versions)
            {
                if (item.CompatibleModels.Exists(t =>
                {
                    return t.ModelName.Contains(model) &&
                        (Utility.ObjectListToIntList(t.HWRevisions).Contains(hwVer)
                            || ((hwVer & 0xFFFF_0000) == 0x0003_0000 && Utility.ObjectListToIntList(t.HWRevisions).Contains((hwVer & 0xffff)))
                        );
                }))
                {
                    return true;
                }
            }

            return false;
        }

        public static ModelData GetModel(SingleDriverVersion d, string model, int hwVer)
        {
            if (model == null || model == string.Empty)
            {
                return null;
            }

            DriverVersionComparer comparer = new DriverVersionComparer();

            // Returns the first matching entry in CompatibleModels order. For remote data,
            // DriverManager has sorted that list so the lowest FirmwareIncluded comes first. Null
            // when nothing matches.
            return d.CompatibleModels.Find(t =>
            {
                return t.ModelName.Contains(model) &&
                    (Utility.ObjectListToIntList(t.HWRevisions).Contains(hwVer)
                        || ((hwVer & 0xFFFF_0000) == 0x0003_0000 && Utility.ObjectListToIntList(t.HWRevisions).Contains((hwVer & 0xffff)))
                    );
            });
        }

        /// <summary>
        /// 根据所有版本和当前安装的版本确定重要性等级
        /// </summary>
        /// <param name="allVersion">所有的版本信息</param>
        /// <param name="currentVersion">当前安装的版本</param>
        /// <returns></returns>
        public static string GetDriverImportanceLevel(DriverVersionsData allVersion, SingleDriverVersion currentVersion)
        {
            // 描述等级，Critical为高，Recommended为中，Minor为低
            string res = "Minor";

            try
            {
                if (allVersion == null || currentVersion == null
                        || allVersion.Versions == null || currentVersion.Version == null)
                {
                    return res;
                }

                // Scans every release newer than the installed one. A Critical release ends the
                // scan at once, a Recommended one raises the result, and anything else leaves it
                // as it is. Level names are compared case-sensitively. For example, installed
                // "V1.0" with newer "V1.1" Recommended and "V1.2" Minor returns "Recommended".
                foreach (var item in allVersion.Versions)
                {
                    if (CompareVersion(item.Version, currentVersion.Version) > 0)
                    {
                        if (item.ImportanceLevel == "Critical")
                        {
                            res = item.ImportanceLevel;
                            break;
                        }
                        else if (item.ImportanceLevel == "Recommended")
                        {
                            res = item.ImportanceLevel;
                        }
                    }
                }
            }
            catch
            {
            }
            // An exception during the scan, such as a release with a null version, is swallowed,
            // and the level found up to that point is returned.
            return res;
        }
    }
}
