/*
 * Maps one row of the SQLite DeviceInfo table through sqlite-net attributes. Each row describes a
 * device by serial number, USB IDs, slot, connection state, paths, versions and timestamps. Model
 * exposes the stored model text in a normalized form, and isGoldImage classifies the row from its
 * IDs and firmware revision.
 */
using SQLite;
using System;

namespace BELDEVIA.Model
{
    /// <summary>
    /// Each property with a Column attribute maps to that column name; because of AutoIncrement,
    /// SQLite assigns ID on insert.
    /// </summary>
    [Table("DeviceInfo")]
    internal class GallaDorDeviceModel
    {
        /// <summary>
        /// 主键，自动增长，不允许设置
        /// </summary>
        [Column("ID"), PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        /// <summary>
        /// USB设备序列号
        /// </summary>
        [Column("SERIALNUMBER")]
        public string SerialNumber { get; set; }
        /// <summary>
        /// USB设备的PID
        /// </summary>
        [Column("PID")]
        public int PID { get; set; }
        /// <summary>
        /// USB设备的VID
        /// </summary>
        [Column("VID")]
        public int VID { get; set; }
        /// <summary>
        /// 插槽号
        /// </summary>
        [Column("SLOTNUMBER")]
        public int SlotNumber { get; set; }
        /// <summary>
        /// 设备是否处于连接状态
        /// </summary>
        [Column("CONNECTED")]
        public bool Connected { get; set; }
        /// <summary>
        /// 设备是否被重命名
        /// </summary>
        [Column("RENAMED")]
        public bool Renamed { get; set; }
        /// <summary>
        /// USB设备的配置文件路径
        /// </summary>
        [Column("DEVICEBASEPATH")]
        public string DeviceBasePath { get; set; }
        /// <summary>
        /// USB设备的注册表配置文件路径
        /// </summary>
        [Column("REGISTRYCFGPATH")]
        public string RegistryCfgPath { get; set; }
        /// <summary>
        /// 在动态链接库中，相同型号的设备，可以打开的总个数
        /// </summary>
        [Column("CARDNUMBER")]
        public int CardNumber { get; set; }
        /// <summary>
        /// 设备制造商
        /// </summary>
        [Column("VENDOR")]
        public string Vendor { get; set; }
        /// <summary>
        /// 型号，DAQmx返回的型号，可能没有PCI-和PXI-前缀，而NI MAX中显示的PCI-和PXI-前缀，在获取时需要注意
        /// </summary>
        [Column("MODEL")]
        public string _model { get; set; }

        /// <summary>
        /// Model has no setter and no Column attribute, so the stored value lives in _model. This
        /// getter returns _model with a dash forced after a known bus prefix, or an empty string
        /// when _model is null or empty.
        /// </summary>
        public string Model
        {
            get
            {
                if(_model != null && _model != string.Empty)
                {
                    // PXIe is tested before PXI, and PCIe before PCI, because the longer prefix
                    // also starts with the shorter one; in the other order PXIe5105 would become
                    // PXI-e5105 instead of PXIe-5105.
                    if (_model.StartsWith("PXIe"))
                    {
                        if (_model.StartsWith("PXIe-"))
                        {
                            return _model;
                        }
                        else
                        {
                            return "PXIe-" + _model.Substring("PXIe".Length);
                        }
                    }
                    if (_model.StartsWith("PXI"))
                    {
                        if(_model.StartsWith("PXI-"))
                        {
                            return _model;
                        }
                        else
                        {
                            return "PXI-" + _model.Substring("PXI".Length);
                        }
                    }
                    if (_model.StartsWith("PCIe"))
                    {
                        if (_model.StartsWith("PCIe-"))
                        {
                            return _model;
                        }
                        else
                        {
                            return "PCIe-" + _model.Substring("PCIe".Length);
                        }
                    }
                    if (_model.StartsWith("PCI"))
                    {
                        if (_model.StartsWith("PCI-"))
                        {
                            return _model;
                        }
                        else
                        {
                            return "PCI-" + _model.Substring("PCI".Length);
                        }
                    }
                    // Each prefix is handled the same way: text with the dash already in place is
                    // returned as is, otherwise the prefix is cut off and re-added with a dash,
                    // e.g. USB4432 becomes USB-4432. Text with no known prefix, such as X-1, falls
                    // through unchanged.
                    if (_model.StartsWith("USB"))
                    {
                        if (_model.StartsWith("USB-"))
                        {
                            return _model;
                        }
                        else
                        {
                            return "USB-" + _model.Substring("USB".Length);
                        }
                    }
                    if(_model.StartsWith("DDA"))
                    {
                        if (_model.StartsWith("DDA-"))
                        {
                            return _model;
                        }
                        else
                        {
                            return "DDA-" + _model.Substring("DDA".Length);
                        }
                    }
                    return _model;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 设备在Device Explorer中的显示名称，如果设备出现异常，名称会显示....
        /// </summary>
        [Column("ALIASNAME")]
        public string AliasName { get; set; }
        /// <summary>
        /// 平台类型,GoldModel、Srio、Usb、SystemModule等
        /// </summary>
        [Column("PLATFORMTYPE")]
        public string PlatformType { get; set; }
        /// <summary>
        /// 固件版本信息
        /// </summary>
        [Column("FWREV")]
        public string FWREV { get; set; }
        /// <summary>
        /// 硬件版本信息
        /// </summary>
        [Column("HWREV")]
        public string HWREV { get; set; }
        /// <summary>
        /// 框架版本信息
        /// </summary>
        [Column("FRAMEWORKREV")]
        public string FRAMEWORKREV { get; set; }
        /// <summary>
        /// 驱动版本，常用作驱动的唯一标识信息
        /// </summary>
        [Column("DRIVERSETVER")]
        public string DRIVERSETVER { get; set; }
        /// <summary>
        /// 生产日期
        /// </summary>
        [Column("PRODUCTIONDATE")]
        public string ProductionDate { get; set; }
        /// <summary>
        /// 创建时间，设备插入后设置【预留，目前没有使用】
        /// </summary>
        [Column("CREATETIME")]
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 更新时间，设备每次插入或拔出后更新时间【预留，目前没有使用】
        /// </summary>
        [Column("UPDATETIME")]
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// 备注信息，预留【预留，目前没有使用】
        /// </summary>
        [Column("DESCRIPTION")]
        public string Description { get; set; }

        /// <summary>
        /// True only for vendor ID 0x1E2A with PID 0x1010, or with PID 0x7811 when FWREV is exactly
        /// R1 (case-sensitive); any other VID gives false whatever the PID.
        /// </summary>
        public bool isGoldImage()
        {
            return this.VID == 0x1E2A && (this.PID == 0x00001010 || (this.PID == 0x00007811 && this.FWREV == "R1"));
        }
    }
}
