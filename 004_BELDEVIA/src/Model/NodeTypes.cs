using GallaDor.Flash.FirmwareConverter;
using System;

namespace BELDEVIA.Model
{
    /// <summary>
    /// Bit flags that can combine. For example, a remote standard device is Remote | Standard =
    /// 0x09.
    /// </summary>
    [Flags]
    public enum PeripheralType
    {
        Standard = 0x01,                 // 标准引擎外设（USB2.0， PCIe， PXIe）
        GallaDor = 0x02,                // 固件引擎外设（USBAHB）
        SeeSharp =  0x04,                // 虚拟设备（See# 驱动器）
        Remote = 0x08,                   // 远端计算机的设备
        LowcostUSB = 0x10,               // 低成本USB接口设备
        NoDriver = 0x20,                 // 没有安装驱动的设备
    }

    /// <summary>
    /// Values are explicit and fixed. None (0) is the default for an unset node.
    /// </summary>
    public enum NodeType
    {
        None = 0,                                  // 未设置
        SystemRoot = 1,                            // 本地系统树根节点
        DeviceRoot = 2,                            // 本地设备树根节点
        Chassis = 3,                               // 机箱节点
        SystemModule = 4,                          // 系统模块节点
        Peripheral = 5,                            // 外设（标准/固件/无驱动）节点
        RemoteRoot = 6,                            // 远程设备树根节点
        RemoteSystem = 7,                          // 远程系统模块树根节点
        RemoteDevice = 8,                          // 远程设备
        JYDDADevice = 9,                           // 轮廓测量仪，高速采集卡
        JYRestDevice = 10,                         // Remote system without a GallaDor model
    }
}
