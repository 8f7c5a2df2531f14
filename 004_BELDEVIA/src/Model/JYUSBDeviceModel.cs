using SQLite;
using System;

namespace BELDEVIA.Model
{
    /// <summary>
    /// Maps to the same DeviceInfo table as GallaDorDeviceModel. Column names must stay in step
    /// between the two models.
    /// </summary>
    [Table("DeviceInfo")]
    internal class JYUSBDeviceModel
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
        /// 在动态链接库和驱动程序中，相同型号的设备，可以打开的总个数；
        /// 该字段，在gUSB-4432H和Windows系统会出现，因为server程序和LabVIEW/.NET程序不同进程。而ATC.NET可以直接使用。
        /// </summary>
        [Column("CARDNUMBER")]
        public int CardNumber { get; set; }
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
        /// 设备制造商
        /// </summary>
        [Column("VENDOR")]
        public string Vendor { get; set; }
        /// <summary>
        /// 型号，DAQmx返回的型号，可能没有USB-前缀，而NI MAX中显示的USB-前缀，在获取时需要注意
        /// </summary>
        [Column("MODEL")]
        public string _model { get; set; }

        /// <summary>
        /// Normalises the stored model to carry a "USB-" prefix. For example, "USB4432" becomes
        /// "USB-4432". Null or whitespace returns an empty string.
        /// </summary>
        public string Model
        {
            get
            {
                if(!string.IsNullOrWhiteSpace(_model))
                {
                    if(_model.StartsWith("USB-"))
                    {
                        return _model;
                    }
                    else
                    {
                        // This assumes the raw value starts with "USB". A value without that
                        // prefix, such as "4432", loses its first three characters and becomes
                        // "USB-2". A value shorter than three characters throws.
                        return "USB-" + _model.Substring("USB".Length);
                    }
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
    }
}
