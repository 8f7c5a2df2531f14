/*
 * Keeps a mapping between chassis numbers and chassis serial numbers. GetAllChassisNumber reads
 * saved pairs from ChassisNumberManager.cfg under the Config folder beside the executable, and
 * UpdateChassisNumber writes them there. GetCurrentAllChassisNumber does not use that file: it
 * builds its list from the pxiesys and pxisys INI files. Every list is returned as number/serial
 * pairs in the order found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BELDEVIA.Util
{
    static class ChassisNumberManager
    {
        /// <summary>
        /// Resolves to StartupPath\Config\ChassisNumberManager.cfg, using the platform separator;
        /// UpdateChassisNumber creates the Config folder when the file is missing.
        /// </summary>
        private readonly static string ChassisNumberIniFile = String.Format("{0}{1}{2}{3}ChassisNumberManager.cfg", Application.StartupPath, Path.DirectorySeparatorChar, "Config", Path.DirectorySeparatorChar);

        /// <summary>
        /// A missing or empty file yields an empty list, and duplicate numbers are all kept.
        /// </summary>
        public static List<KeyValuePair<int, string>> GetAllChassisNumber()
        {
            var chassisNumberList = new List<KeyValuePair<int, string>>();
            if (File.Exists(ChassisNumberIniFile))
            {
                string[] allLines = File.ReadAllLines(ChassisNumberIniFile);
                if (allLines != null && allLines.Length > 0)
                {
                    foreach(string line in allLines)
                    {
                        int index = line.IndexOf("=");
                        // Lines with no '=' or with '=' as the first character are skipped; a
                        // non-numeric key makes Convert.ToInt32 throw, which ends the whole read.
                        if(index > 0)
                        {
                            int chassisNumber = Convert.ToInt32(line.Substring(0, index).Replace(" ", ""));
                            // Spaces are removed from both sides, so "1 = A B" gives the pair (1,
                            // "AB").
                            string chassisSN = line.Substring(index + 1).Replace(" ", "");
                            chassisNumberList.Add(new KeyValuePair<int, string>(chassisNumber, chassisSN));
                        }
                    }
                }
            }         
            return chassisNumberList;
        }

        /// <summary>
        /// Reads pxiesys first, then fills gaps from pxisys, so pxiesys wins on any shared number.
        /// Example: pxiesys lists "1" with serial "A", and pxisys lists "1,2" with no serial for 2;
        /// the result is (1,"A"), (2,"PXIChassis_2").
        /// </summary>
        public static List<KeyValuePair<int, string>> GetCurrentAllChassisNumber()
        {
            var chassisNumberList = new List<KeyValuePair<int, string>>();
            //优先从pxiesys.ini中加载机箱编号
            string[] chassisList = IniReader.ReadString(BELDEVIAConstants.pxiesys_ini_path, "System", "ChassisList", String.Empty).Split(',');
            foreach(string chassisNumber in chassisList)
            {
                string chassisSN = IniReader.ReadString(BELDEVIAConstants.pxiesys_ini_path, "Chassis" + chassisNumber, "SerialNumber", String.Empty);
                // A pxiesys chassis without a serial is not added here, so pxisys may still supply
                // it.
                if (!String.IsNullOrWhiteSpace(chassisSN))
                {
                    chassisNumberList.Add(new KeyValuePair<int, string>(Convert.ToInt32(chassisNumber), chassisSN));
                }
            }

            //从pxisys.ini中加载没加载到的机箱编号
            chassisList = IniReader.ReadString(BELDEVIAConstants.pxisys_ini_path, "System", "ChassisList", String.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach(string chassisNumber in chassisList)
            {
                string chassisSN = IniReader.ReadString(BELDEVIAConstants.pxisys_ini_path, "Chassis" + chassisNumber, "SerialNumber", String.Empty);
                if (String.IsNullOrWhiteSpace(chassisSN))
                {
                    // pxisys entries without a serial still get a generated name, so they always
                    // appear.
                    chassisSN = "PXIChassis_" + chassisNumber;
                }
                if (!chassisNumberList.Any(x => x.Key == Convert.ToInt32(chassisNumber)))
                {
                    chassisNumberList.Add(new KeyValuePair<int, string>(Convert.ToInt32(chassisNumber), chassisSN));
                }
            }
            return chassisNumberList;
        }

        /// <summary>
        /// Upserts the line "number=serial", then drops any other line holding the same serial, so
        /// each serial ends up on one chassis. Example: lines "1=A" and "2=B" with update("B","1")
        /// become "1=B" and "2=B", and the filter then leaves only "1=B".
        /// </summary>
        public static void UpdateChassisNumber(string chassisSN, string chassisNumber)
        {
            if (File.Exists(ChassisNumberIniFile))
            {
                string[] chassisNumberLines = File.ReadAllLines(ChassisNumberIniFile);
                if (chassisNumberLines == null || chassisNumberLines.Length == 0)
                {
                    chassisNumberLines = new string[] { };
                }
                else
                {
                    chassisNumberLines = chassisNumberLines.Where(x => !String.IsNullOrWhiteSpace(x) && x.Contains("=")).ToArray();   //去掉可能会导致问题的空行
                }
                chassisNumberLines = chassisNumberLines.Select(x => x.Trim()).ToArray();    //去掉可能会导致问题的空格
                // Matching on number plus '=' keeps "1" from matching the line "10=...".
                string line = chassisNumberLines.FirstOrDefault(x => x.StartsWith(chassisNumber + "="));
                if (line != null)
                {
                    int index = chassisNumberLines.ToList().IndexOf(line);
                    chassisNumberLines[index] = chassisNumber + "=" + chassisSN;
                }
                else
                {
                    chassisNumberLines = chassisNumberLines.Concat(new string[] { chassisNumber + "=" + chassisSN }).ToArray();
                }

                #region 修改号箱后需删除其他的号箱记录
                // Keeps a line unless it holds "=serial" and lacks "number=", which removes older
                // assignments of this serial to other numbers.
                chassisNumberLines = chassisNumberLines.Where(x => x.Contains("=" + chassisSN) == false || x.Contains(chassisNumber + "=") == true).ToArray();
                #endregion

                File.WriteAllLines(ChassisNumberIniFile, chassisNumberLines);
            }
            else
            {
                // First write creates the folder and a file holding a single pair with no line
                // break.
                Directory.CreateDirectory(Path.GetDirectoryName(ChassisNumberIniFile));
                File.WriteAllText(ChassisNumberIniFile, chassisNumber + "=" + chassisSN);
            }
        }
    }
}
