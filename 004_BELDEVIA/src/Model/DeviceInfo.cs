/*
 * Defines the info records that device tree nodes carry in their Tag: a shared base with vendor,
 * model and names, then chassis, system module and peripheral variants. ChassisInfo keeps slot and
 * trigger-bus lists and derives a merged, sorted slot list from them. PeripheralInfo parses PCI
 * bus, device and function numbers out of its address string and can copy identifying fields from
 * another instance. The chassis lists are created in the constructor and have no setters, so
 * callers fill them rather than replace them.
 */
using System;
using System.Collections.Generic;

namespace BELDEVIA.Model
{
    internal class DeviceInfoBase : BaseModel
    {
        public string Vendor { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        public string InstanceName { get; set; }
    }

    internal class ChassisInfo : DeviceInfoBase
    {

        public string SN { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// A chassis counts as PXI exactly when no PXIe slots have been recorded, so the answer
        /// depends on PXIeSlotList being filled first.
        /// </summary>
        public bool IsPXIChassis
        {
            get
            {
                return this.PXIeSlotList.Count == 0;
            }
        }
        public List<int> PXIeSlotList { get; }
        public List<int> PXISlotList { get; }
        public List<int> TriggerBusList { get; }
        public Dictionary<int, List<int>> TrigerBusSlots { get; }
        public string TriggerManager { get; set; }

        /// <summary>
        /// Cache for AllSlot; it stays empty until a read finds at least one slot.
        /// </summary>
        private List<int> _allSlot;
        public List<int> AllSlot
        {
            get
            {
                //这里无需加线程锁，即使出现问题，也无所谓，PXIeSlotList和PXISlotList只是数量+1，不会出现其他问题
                if (_allSlot == null)
                {
                    _allSlot = new List<int>();
                }
                // Once the cache holds anything it is returned unchanged, so slots added to either
                // list after that read are not reflected; while both lists are empty the merge is
                // retried on every read.
                if (_allSlot.Count > 0)
                {
                    return _allSlot;
                }
                _allSlot.AddRange(this.PXIeSlotList);
                // PXI slots are added only if not already present, so a slot listed as both PXIe
                // and PXI appears once; e.g. PXIe {3,2} and PXI {1,2} give {1,2,3} after the sort.
                foreach (var item in this.PXISlotList)
                {
                    if (!_allSlot.Exists(t => { return t == item; }))
                    {
                        _allSlot.Add(item);
                    }
                }
                _allSlot.Sort();
                return _allSlot;
            }
        }
        public ChassisInfo()
        {
            PXIeSlotList = new List<int>();
            PXISlotList = new List<int>();
            TriggerBusList = new List<int>();
            TrigerBusSlots = new Dictionary<int, List<int>>();
        }
    }

    internal class SystemModuelInfo : DeviceInfoBase
    {
        public int SlotNumber { get; set; }
        public int PCIBus { get; set; }
        public int PCIDevice { get; set; }
        public int PCIFunc { get; set; }
        public string AddressInfo { get; set; }
        //SRIO设备，返回型号的方法为空
        public string _RawVendor { get; set; }
        public string _RawModel { get; set; }
    }

    internal class PeripheralInfo : DeviceInfoBase
    {
        public int SlotNumber { get; set; }
        public PeripheralType Type { get; set; }
        public object Tag { get; set; }
        //两部分，驱动文件的版本信息；gUSB-4432驱动，从安装信息文件中获取，版本为0.5.0
        //Kintex7产品，为安装包的版本信息
        public object LocalDriverInfo { get; set; }
        public object LocalLatestDriverVersion { get; set; }
        public string DriverImportanceLevel { get; set; }
        public object LocalDriverInfoEx { get; set; }
        //从服务器上获取当前设备对应的驱动程序最新的可用版本，用来判断驱动版本是否需要更新
        public object RemoteDriverInfo { get; set; }
        public object RemoteLatestDriverVersion { get; set; }
        //从服务器上获取当前设备对应的最新固件，要求这个固件的大版本，必须同设备驱动大版本一致，用来判断固件版本是否需要更新
        //PCIe/PXIe平台使用LabPSXpress
        //C#使用OSDevFile*
        public object LatestAvailableFirmware { get; set; }
        public object TestPanel { get; set; }
        /// <summary>
        /// CPN
        /// </summary>
        public string SN { get; set; }
        /// <summary>
        /// The PCI numbers are set only by the AddressInfo setter; the -1 from the constructor
        /// means no address has been parsed yet.
        /// </summary>
        public int PCIBus { get; private set; }
        public int PCIDevice { get; private set; }
        public int PCIFunc { get; private set; }
        private string _addressInfo;
        public string AddressInfo
        {
            get { return _addressInfo; }
            set
            {
                try
                {
                    // The text after PXI0:: is split on dashes, dots and colons and the first
                    // three pieces are used; e.g. PXI0::3-0.1::INSTR gives bus 3, device 0,
                    // function 1. Any parse failure, including a null value, is swallowed, and the
                    // numbers not yet assigned keep their previous values.
                    string[] addrItemz = value.Substring(value.IndexOf("PXI0::") + "PXI0::".Length).Split(new char[] { '-', '.', ':' });
                    this.PCIBus = Convert.ToInt32(addrItemz[0]);
                    this.PCIDevice = Convert.ToInt32(addrItemz[1]);
                    this.PCIFunc = Convert.ToInt32(addrItemz[2]);
                }
                catch (Exception)
                {

                }
                // The string is stored even when parsing failed, so AddressInfo and the PCI
                // numbers can disagree.
                _addressInfo = value;
            }
        }

        /// <summary>
        /// This property hides DeviceInfoBase.InstanceName, so code holding the object as a
        /// DeviceInfoBase reads and writes a different value.
        /// </summary>
        public string InstanceName { get; set; }
        //Linux下指向设备文件路径，如/dev/ljguard12，用于判断驱动加载正确
        public string DeviceBasePath { get; set; }

        public PeripheralInfo()
        {
            this.PCIBus = -1;
            this.PCIDevice = -1;
            this.PCIFunc = -1;
        }

        /// <summary>
        /// Copies only slot, type, tag, serial number, address and instance name. The address goes
        /// through its setter, so the PCI numbers are re-parsed. Driver, firmware, vendor and model
        /// fields keep their current values.
        /// </summary>
        public void CopyFrom(PeripheralInfo src)
        {
            this.SlotNumber = src.SlotNumber;
            this.Type = src.Type;
            this.Tag = src.Tag;
            this.SN = src.SN;
            this.AddressInfo = src.AddressInfo;
            this.InstanceName = src.InstanceName;
        }
    }
}
