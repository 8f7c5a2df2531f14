/*
 * Builds and persists the local PXI chassis picture from INI files. RefreshChassis first rebuilds
 * a bus tree under RootBus, then lists the chassis model files that qualify, then reloads chassis
 * IDs and saved chassis entries, resolving each entry's bus in that tree. All results live in
 * shared list fields that each refresh clears and refills, and SavePXIChassisListToIniFile writes
 * PXIChassisAddedList back in the same Chassis1..ChassisN layout that the load reads. One instance
 * is shared through Instance.
 */
using BELDEVIA.Util;
using BELDEVIA.Model;
using BELDEVIA.View;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace BELDEVIA.Controller
{
    class ManagePXIChassisController : BaseController
    {
        #region 单例模式
        static ManagePXIChassisController instance;
        /// <summary>
        /// The lock is taken on every read, so two threads racing on first use still get one
        /// instance.
        /// </summary>
        public static ManagePXIChassisController Instance
        {
            get
            {
                lock (_singletonLock)
                {
                    if (instance == null)
                    {
                        instance = new ManagePXIChassisController();
                    }
                    return instance;
                }
            }
        }
        static object _singletonLock = new object();
        #endregion

        #region 内部变量定义
        /// <summary>
        /// Holds one entry per qualifying chassis model file, refilled by
        /// GetAllPXIChassisModelInfo.
        /// </summary>
        internal List<PXIChassisConfigFileInfo> PXIChassissInfoList = new List<PXIChassisConfigFileInfo>();
        /// <summary>
        /// IDs parsed from the PXI system file's ChassisList; the next field holds the same for the
        /// PXIe file.
        /// </summary>
        internal List<int> CurrentPXIChassisIdList = new List<int>();
        internal List<int> CurrentPXIeChassisIdList = new List<int>();
        /// <summary>
        /// Sentinel root of the bus tree: its SecondaryBusNum of 0 makes every bus whose
        /// PrimaryBusNum is 0 a direct child, and its PrimaryBusNum of -1 keeps it from matching
        /// any bus read from file.
        /// </summary>
        internal PXIBus RootBus = new PXIBus() { PrimaryBusNum = -1, SecondaryBusNum = 0 };
        /// <summary>
        /// Chassis entries loaded from and saved to the chassis config file; SelectedPXIBus in each
        /// points into the RootBus tree.
        /// </summary>
        internal List<PXIChassisInfo> PXIChassisAddedList = new List<PXIChassisInfo>();
        #endregion

        private ManagePXIChassisController()
        {
            View = new ManagePXIChassisView();
            View.Controller = this;
        }
        #region override
        public override IView View { get; set; }
        public override BaseModel Model { get; set; }
        #endregion
        
        /// <summary>
        /// The bus tree must be built before GetCurrentPXIChassis, because that step looks each
        /// saved PCIRootBusNumber up in RootBus.
        /// </summary>
        public void RefreshChassis()
        {
            GetPXIBusList();
            GetAllPXIChassisModelInfo();
            GetCurrentPXIChassis();
        }

        /// <summary>
        /// Takes the largest ID across the saved entries and both system ID lists, never below 0.
        /// Example: saved IDs {1, 3}, PXIe {2, 5}, PXI empty gives 5; all lists empty gives 0. The
        /// Count checks keep Max from throwing on an empty list.
        /// </summary>
        public int CurrentMaxChassisID
        {
            get
            {
                int curChassisId = 0;
                foreach (var item in PXIChassisAddedList)
                {
                    if (item.ChassisID > curChassisId)
                    {
                        curChassisId = item.ChassisID;
                    }
                }

                if (CurrentPXIeChassisIdList.Count > 0
                    && CurrentPXIeChassisIdList.Max() > curChassisId)
                {
                    curChassisId = CurrentPXIeChassisIdList.Max();
                }

                if (CurrentPXIChassisIdList.Count > 0
                    && CurrentPXIChassisIdList.Max() > curChassisId)
                {
                    curChassisId = CurrentPXIChassisIdList.Max();
                }

                return curChassisId;
            }
        }

        /// <summary>
        /// 可用机箱
        /// </summary>
        private void GetAllPXIChassisModelInfo()
        {
            DirectoryInfo chassisIniFolder = new DirectoryInfo(BELDEVIAConstants.PXISA_Chassis_ini_Folder);
            FileInfo[] chassisIniFiles = chassisIniFolder.GetFiles("*.ini");

            PXIChassissInfoList.Clear();

            foreach (FileInfo fileInfo in chassisIniFiles)
            {
                string inipath = fileInfo.FullName;
                string chassis_info = IniReader.ReadString(inipath, "Version", "Specification", string.Empty);
                string chassis_model = IniReader.ReadString(inipath, "Chassis", "Model", string.Empty);
                // Only files with no Version/Specification value and no "PXIe" in the model (a
                // case-sensitive match) are kept.
                if (chassis_info == string.Empty && !chassis_model.Contains("PXIe"))
                {
                    // Spaces are removed before splitting, so "0, 4,abc" gives ["0","4","abc"];
                    // the swallowed conversion error drops "abc", leaving [0, 4]. An empty value
                    // splits to one empty string, which also fails to convert and yields an empty
                    // list.
                    List<string> pciList = IniReader.ReadString(inipath, "Chassis", "PCIBusSegmentList", string.Empty).Replace(" ", "").Split(',').ToList();
                    List<int> listStart = new List<int>();
                    foreach (var item2 in pciList)
                    {
                        try
                        {
                            listStart.Add(Convert.ToInt32(item2));
                        }
                        catch { }
                    }

                    this.PXIChassissInfoList.Add(new PXIChassisConfigFileInfo()
                    {
                        Path = fileInfo.FullName,
                        Vendor = IniReader.ReadString(inipath, "Chassis", "Vendor", string.Empty),
                        Model = IniReader.ReadString(inipath, "Chassis", "Model", string.Empty),
                        PCIBusSegmentList = new List<int>(listStart),
                        
                    });
                }
            }
        }
        /// <summary>
        /// 查询当前箱体
        /// </summary>
        private void GetCurrentPXIChassis()
        {
            // All three lists are cleared first, so a refresh replaces rather than appends.
            CurrentPXIChassisIdList.Clear();
            CurrentPXIeChassisIdList.Clear();
            PXIChassisAddedList.Clear();

            string curpxieid = IniReader.ReadString(BELDEVIAConstants.pxiesys_ini_path, "System", "ChassisList", string.Empty);
            string curpxiid = IniReader.ReadString(BELDEVIAConstants.pxisys_ini_path, "System", "ChassisList", string.Empty);

            curpxieid = curpxieid.Replace(" ", "");
            curpxiid = curpxiid.Replace(" ", "");

            // Entries that fail TryParse are skipped, so "1, 2,,x" yields [1, 2].
            curpxieid.Split(',').ToList().ForEach(item => {
                int id = 0;
                if (int.TryParse(item, out id))
                {
                    CurrentPXIeChassisIdList.Add(id);
                }
            });
            curpxiid.Split(',').ToList().ForEach(item => {
                int id = 0;
                if (int.TryParse(item, out id))
                {
                    CurrentPXIChassisIdList.Add(id);
                }
            });

            var count = IniReader.ReadInteger(BELDEVIAConstants.PXIChassisConfigFilePath, "PXIChassisInfo", "Count", 0);
            // Sections are numbered from 1, matching what SavePXIChassisListToIniFile writes.
            for (int i = 1; i <= count; i++)
            {
                string _Vendor = IniReader.ReadString(BELDEVIAConstants.PXIChassisConfigFilePath, $"Chassis{i}", "Vendor", string.Empty);
                string _Model = IniReader.ReadString(BELDEVIAConstants.PXIChassisConfigFilePath, $"Chassis{i}", "Model", string.Empty);
                int _ChassisID = IniReader.ReadInteger(BELDEVIAConstants.PXIChassisConfigFilePath, $"Chassis{i}", "ChassisID", 0);
                // A missing key reads as 0, which matches RootBus (SecondaryBusNum 0), so such an
                // entry gets RootBus as its SelectedPXIBus; a number found nowhere in the tree
                // leaves SelectedPXIBus null.
                int _PCIRootBusNumber = IniReader.ReadInteger(BELDEVIAConstants.PXIChassisConfigFilePath, $"Chassis{i}", "PCIRootBusNumber", 0);

                PXIChassisAddedList.Add(new PXIChassisInfo()
                {
                    ChassisID = _ChassisID,
                    Vendor = _Vendor,
                    Model = _Model,
                    PCIRootBusNumber = _PCIRootBusNumber,
                    SelectedPXIBus = FindPXIBus(RootBus, _PCIRootBusNumber),
                });
            }
        }
        /// <summary>
        /// 获取本机所有PXI总线信息
        /// </summary>
        private void GetPXIBusList()
        {
            // Only RootBus's children are cleared; the tree below is rebuilt from fresh PXIBus
            // objects.
            RootBus.Sub.Clear();
            var count = IniReader.ReadInteger(BELDEVIAConstants.PXIBusListFilePath, "PXIBusInfo", "Count", 0);
            List<PXIBus> buses = new List<PXIBus>();
            // Bus sections are numbered from 0 (PXIBus0..PXIBus{Count-1}), unlike the 1-based
            // Chassis sections.
            for (int i = 0; i < count; i++)
            {
                var primaryBusNum = IniReader.ReadInteger(BELDEVIAConstants.PXIBusListFilePath, $"PXIBus{i}", "PrimaryBusNum", 0);
                var secondaryBusNum = IniReader.ReadInteger(BELDEVIAConstants.PXIBusListFilePath, $"PXIBus{i}", "SecondaryBusNum", 0);
                buses.Add(new PXIBus() { PrimaryBusNum = primaryBusNum, SecondaryBusNum = secondaryBusNum });
            }
            // Buses not reachable from bus number 0 are dropped: with (0,1), (1,2), (5,6) the tree
            // is root → 1 → 2, and (5,6) is not attached.
            FindPXISubBus(RootBus, buses);
        }

        /// <summary>
        /// Recursively attaches every bus whose PrimaryBusNum equals this bus's SecondaryBusNum,
        /// then sets each child's Parent. A bus that is its own primary (both numbers equal, as when
        /// the keys are missing) is skipped, as it would be its own child.
        /// </summary>
        private void FindPXISubBus(PXIBus bus, List<PXIBus> allBus)
        {
            var subBuses = allBus.FindAll(b => b.PrimaryBusNum == bus.SecondaryBusNum && b.PrimaryBusNum != b.SecondaryBusNum);
            if (subBuses != null || subBuses.Count > 0)
            {
                foreach (var item in subBuses)
                {
                    FindPXISubBus(item, allBus);
                    item.Parent = bus;
                }
                
                bus.Sub.AddRange(subBuses);
            }
        }

        /// <summary>
        /// Depth-first search that checks startBus itself before its children and returns the first
        /// bus whose SecondaryBusNum equals busNum, or null. Example: with root → (0,1) → (1,2),
        /// searching for 2 fails at the root and at bus 1, then matches (1,2).
        /// </summary>
        public PXIBus FindPXIBus(PXIBus startBus, int busNum)
        {
            if (startBus.SecondaryBusNum == busNum)
            {
                return startBus;
            }
            else
            {
                PXIBus findBus = null;
                foreach (var item in startBus.Sub)
                {
                    findBus = FindPXIBus(item, busNum);
                    if (findBus != null){ break; }
                }
                return findBus;
            }
        }
        /// <summary>
        /// 保存已加载机箱
        /// </summary>
        public void SavePXIChassisListToIniFile()
        {
            // Opening and closing a StreamWriter empties the file, so Chassis sections from a
            // longer earlier list do not survive past the new Count.
            using (StreamWriter sr = new StreamWriter(BELDEVIAConstants.PXIChassisConfigFilePath))
            {

            }
            IniWriter.WriteInteger(BELDEVIAConstants.PXIChassisConfigFilePath, "PXIChassisInfo", "Count", PXIChassisAddedList.Count);
            // Entry i-1 of the list is written to section Chassis{i}, the same 1-based layout
            // GetCurrentPXIChassis reads back.
            for (int i = 1; i <= PXIChassisAddedList.Count; i++)
            {
                IniWriter.WriteString(BELDEVIAConstants.PXIChassisConfigFilePath, $"Chassis{i}", "Vendor", PXIChassisAddedList[i - 1].Vendor);
                IniWriter.WriteString(BELDEVIAConstants.PXIChassisConfigFilePath, $"Chassis{i}", "Model", PXIChassisAddedList[i - 1].Model);
                IniWriter.WriteInteger(BELDEVIAConstants.PXIChassisConfigFilePath, $"Chassis{i}", "ChassisID", PXIChassisAddedList[i - 1].ChassisID);
                IniWriter.WriteInteger(BELDEVIAConstants.PXIChassisConfigFilePath, $"Chassis{i}", "PCIRootBusNumber", PXIChassisAddedList[i - 1].PCIRootBusNumber);
            }
        }
    }

    class PXIChassisConfigFileInfo
    {
        public string Path { get; set; }
        public string Vendor { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// Joins the two with one space; a null Vendor gives " Model" because string concatenation
        /// treats null as empty.
        /// </summary>
        public string VendorModel
        {
            get
            {
                return Vendor + " " + Model;
            }
        }
        /// <summary>
        /// Segment numbers parsed from the model file's PCIBusSegmentList; unparsable entries are
        /// already removed.
        /// </summary>
        public List<int> PCIBusSegmentList = new List<int>();
    }

    [DebuggerDisplay("PrimaryBusNum = {PrimaryBusNum}, SecondaryBusNum = {SecondaryBusNum}, Sub.Count={Sub.Count}")]
    class PXIBus
    {
        public string DisplayName
        {
            get
            {
                return $"PXI Bus {SecondaryBusNum}";
            }
        }
        public int PrimaryBusNum { get; set; }
        public int SecondaryBusNum { get; set; }
        /// <summary>
        /// Created empty in the constructor and filled by FindPXISubBus; RootBus's list is cleared
        /// on each rebuild.
        /// </summary>
        public List<PXIBus> Sub { get; }
        /// <summary>
        /// Set by FindPXISubBus to the bus a node was attached under; stays null on RootBus.
        /// </summary>
        public PXIBus Parent { get; set; }
        public PXIBus()
        {
            Sub = new List<PXIBus>();
        }
    }

    [DebuggerDisplay("ChassisID = {ChassisID}, PCIRootBusNumber = {PCIRootBusNumber}, Vendor={Vendor}, Model={Model}")]
    class PXIChassisInfo
    {
        public int ChassisID { get; set; }

        public int PCIRootBusNumber { get; set; }

        public string Vendor { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// The bus in the RootBus tree whose SecondaryBusNum equals PCIRootBusNumber at load time,
        /// or null if none matched.
        /// </summary>
        public PXIBus SelectedPXIBus { get; set; }
    }
}
