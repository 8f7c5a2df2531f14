/*
 * Keeps the XVC remote-debug state of connected devices in a JSON file shared between processes,
 * and mirrors it as blinking icons in a TreeListView. Access to the file is serialized by a global
 * named mutex. GetXvcDebugConfigFromFile reads the file, while ReqXvc and
 * SyncXvcDebugConfigFileAndIcon read it, change it and rewrite it whole. GetXvcReservedPorts and
 * GetValidPortList work out free ports from the file and from live TCP listeners. Devices are
 * found by walking the tree under the "My System" root and keying connected devices by alias name.
 * Icon animations live in a static dictionary keyed by device name, so each device has at most
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Renci.SshNet;
using System.Net;
using System.Net.NetworkInformation;
using System.Diagnostics;
using Microsoft.Win32;

using BrightIdeasSoftware;

using System.Threading;
using System.Drawing;
using System.IO;
using Microsoft.VisualBasic;

namespace BELDEVIA.Model.XvcUtil
{
    internal class XvcUtil
    {
        /// <summary>
        /// Xvc调试配置文件锁名称
        /// </summary>
        private const string XvcDebugConfigFileLockName = "Global\\GallaDor-BELDEVIA-Xvc-Debug-Lock";

        /// <summary>
        /// 默认等待超时（毫秒）
        /// </summary>
        private const int DefaultTimeout = 5000;

        /// <summary>
        /// xcv远程调试端口范围
        /// </summary>
        public const int StartPort = 2542;
        /// <summary>
        /// The range is inclusive on both ends, so there are 21 candidate ports.
        /// </summary>
        public const int EndPort = 2562;

        /// <summary>
        /// 获取可用端口
        /// </summary>
        public static List<int> GetValidPortList()
        {
            // A port is refused if an enabled device in the config file holds it, even if nothing
            // listens on it yet. Otherwise it is refused if a TCP listener is active on it. For
            // example, if the file reserves 2542 and a process listens on 2543, the list starts at
            // 2544.
            List<int> usedPorts = GetXvcReservedPorts();
            List<int> res = new List<int>();
            for (int i = StartPort; i <= EndPort; i++)
            {
                if (usedPorts.Contains(i))
                {
                    continue;
                }

                if (IsPortInUse(i))
                {
                    continue;
                }

                res.Add(i);
            }

            return res;
        }

        /// <summary>
        /// 获取所有GallaDor设备节点
        /// </summary>
        public static Dictionary<string, DeviceNode> GetAllGallaDorNodes()
        {
            // First throws InvalidOperationException when no root node has the display name "My
            // System".
            DeviceNode root = DeviceNode.GetRootNodes().First(t => t.DisplayName == "My System");
            Dictionary<string, DeviceNode> nodes = new Dictionary<string, DeviceNode>();
            _GetAllGallaDorNodes(root, nodes);
            return nodes;
        }


        /// <summary>
        /// 判断XVC服务是否启动
        /// </summary>
        /// <returns>
        /// true：启动
        /// false：未启动
        /// </returns>
        public static bool GetXvcEnabled()
        {
            // 获取GallaDor Daemon的XvcServerEnabled注册表信息
            RegistryKey key = Registry.LocalMachine.OpenSubKey($@"SYSTEM\CurrentControlSet\Services\GallaDor Daemon");
            // A missing service key means the daemon is not registered, which is reported as not
            // started.
            if (key == null)
                return false;
            // The value must exist and be nonzero; Convert.ToInt32 accepts both a DWORD and a
            // numeric string.
            return key.GetValueNames().Contains("XvcServerEnabled") && Convert.ToInt32(key.GetValue("XvcServerEnabled")) != 0;
        }


        /// <summary>
        /// 打开XVC调试
        /// </summary>
        public static bool ReqXvc(TreeListView tlv, string devName, bool reqOpen, int port, int timeout = DefaultTimeout)
        {
            // Takes the named mutex that every config-file access here uses. On timeout the method
            // returns false before reading anything.
            Mutex mu = new Mutex(false, XvcDebugConfigFileLockName);
            if (!mu.WaitOne(timeout))
            {
                return false;
            }

            // GetXvcDebugConfigFromFile waits on the same named mutex. Windows mutex ownership is
            // per thread, so this nested wait succeeds at once, and its release leaves this
            // method's own hold in place.
            BELDEVIA.Config.XvcDebugConfig debugCfg = GetXvcDebugConfigFromFile();
            BELDEVIA.Config.DeviceConfigInfo deviceIno = null;
            if (debugCfg != null)
            {
                if (debugCfg.XvcEnabledDevices.Contains(devName) && debugCfg.DeviceList.ContainsKey(devName))
                {
                    deviceIno = debugCfg.DeviceList[devName];
                    if (deviceIno.XvcEnabled &&  deviceIno.XvcRunning)
                    {
                        // Opening a device that is already enabled and running returns true. It
                        // does not rewrite the file or call the service.
                        if (reqOpen)
                        {
                            mu.ReleaseMutex();
                            return true;
                        }
                    }
                    // Otherwise the requested state is recorded. The port changes only when
                    // opening, so closing keeps the old one. The running flag is reset to false in
                    // both cases.
                    deviceIno.XvcEnabled = reqOpen;
                    if (reqOpen)
                    {
                        deviceIno.XvcPort = port;
                    }
                    deviceIno.XvcRunning = false;
                }
            }
            else
            {
                // A missing or unparsable file starts an empty config, which is then written back
                // below.
                debugCfg = new BELDEVIA.Config.XvcDebugConfig();
            }
            // The name is added to XvcEnabledDevices and AllOnlineDevices whether opening or
            // closing. The per-device XvcEnabled flag holds the requested state.
            if (!debugCfg.XvcEnabledDevices.Contains(devName))
            {
                debugCfg.XvcEnabledDevices.Add(devName);
            }
            if (!debugCfg.AllOnlineDevices.Contains(devName))
            {
                debugCfg.AllOnlineDevices.Add(devName);
            }
            if (deviceIno == null)
            {
                // A device with no existing entry gets one created as enabled with the given port,
                // whatever reqOpen is.
                deviceIno = new BELDEVIA.Config.DeviceConfigInfo() { XvcEnabled = true, XvcPort = port, XvcRunning = false, DeviceName = devName, LastErrorMsg = string.Empty, UpdateTime = DateTime.Now };
            }
            debugCfg.DeviceList[devName] = deviceIno;
            // 反写配置文件
            try
            {
                string debugCfgStr = BELDEVIA.Config.Serialize.ToJson(debugCfg);
                // FileMode.Create truncates the file, so the whole config is replaced, not merged.
                using (FileStream fs = File.Open(XcvConfigFilePath, FileMode.Create, FileAccess.Write))
                {
                    // The file is written as UTF-8, the same encoding it is read back with.
                    Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(debugCfgStr);
                    fs.Write(bytes, 0, bytes.Length);
                }
            }
            catch
            {
                // If the write fails, false is returned without asking the service; the finally
                // block still releases the mutex.
                return false;
            }
            finally
            {
                mu.ReleaseMutex();
            }

            // The service call happens after the mutex is released. The method succeeds only if
            // XvcOp returns 0.
            return BELDEVIA.Util.GallaDorFunctionServiceInterface.XvcOp(devName, reqOpen) == 0;
        }

        /// <summary>
        /// 获取已经占用的Xvc端口号
        /// </summary>
        /// <returns>已经占用端口号列表，若为空返回空列表</returns>
        public static List<int> GetXvcReservedPorts()
        {
            BELDEVIA.Config.XvcDebugConfig debugCfg = GetXvcDebugConfigFromFile();
            List<int> ports = new List<int>();
            // Ports are gathered only when XvcEnabledDevices is non-empty. They come from
            // DeviceList entries with XvcEnabled set, so two entries sharing a port give
            // duplicates.
            if (debugCfg != null && debugCfg.XvcEnabledDevices != null && debugCfg.XvcEnabledDevices.Count > 0)
            {
                debugCfg.DeviceList.ToList().ForEach(t =>
                {
                    if (t.Value.XvcEnabled)
                    {
                        ports.Add(t.Value.XvcPort);
                    }
                });
            }

            return ports;
        }

        /// <summary>
        /// 从本地读取配置文件中的配置信息。
        /// </summary>
        public static BELDEVIA.Config.XvcDebugConfig GetXvcDebugConfigFromFile()
        {
            // This builds the same path as XcvConfigFilePath.
            string localCfgPath = string.Format(@"{0}{1}XvcDebugConfig.json", BELDEVIA.VersionManage.Constants.LocalConfigPath, Path.DirectorySeparatorChar);
            BELDEVIA.Config.XvcDebugConfig debugCfg = null;
            if (File.Exists(localCfgPath))
            {
                Mutex mu = new Mutex(false, XvcDebugConfigFileLockName);
                // A timeout, a missing file, or a read or parse failure all leave debugCfg null.
                // Callers treat null as "no config yet".
                if (mu.WaitOne(DefaultTimeout))
                {
                    try
                    {
                        using (StreamReader sr = new StreamReader(localCfgPath, Encoding.UTF8))
                        {
                            try
                            {
                                debugCfg = BELDEVIA.Config.XvcDebugConfig.FromJson(sr.ReadToEnd());
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        mu.ReleaseMutex();
                    }
                }
            }

            return debugCfg;
        }

        /// <summary>
        /// 同步XcvDebugConfig.json文件配置和TreeView中图标
        /// </summary>
        /// <param name="tlv">树形节点控件</param>
        public static void SyncXvcDebugConfigFileAndIcon(TreeListView tlv)
        {
            // The mutex is held across read, reconcile and write, so other processes see either
            // the old file or the fully reconciled one.
            Mutex mu = new Mutex(false, XvcDebugConfigFileLockName);
            if (!mu.WaitOne(DefaultTimeout))
            {
                return;
            }

            try
            {
                // 获取配置文件配置信息
                BELDEVIA.Config.XvcDebugConfig debugCfg = GetXvcDebugConfigFromFile();
                // These are the live connected devices keyed by alias name; the config is
                // reconciled against them.
                Dictionary<string, DeviceNode> fdns = GetAllGallaDorNodes();
                if (debugCfg != null)
                {
                    // 更新AllOnlineDevices
                    List<string> deviceToRemove = new List<string>();
                    // Stale names are collected first and removed afterwards, because removing
                    // from a List during its own ForEach throws. A device that went offline is
                    // dropped from every list and from DeviceList.
                    debugCfg.AllOnlineDevices.ForEach(t =>
                    {
                        if (!fdns.ContainsKey(t))
                        {
                            deviceToRemove.Add(t);
                        }
                    });
                    deviceToRemove.ForEach(t =>
                    {
                        debugCfg.AllOnlineDevices.Remove(t);
                        debugCfg.XvcEnabledDevices.Remove(t);
                        debugCfg.XvcRunningDevices.Remove(t);
                        debugCfg.DeviceList.Remove(t);
                    });
                }
                else
                {
                    debugCfg = new BELDEVIA.Config.XvcDebugConfig();
                }

                foreach (var fdn in fdns)
                {
                    // A device that was already online keeps its icon only if it is enabled and
                    // running. Otherwise its icon is removed and its entry reset to disabled and
                    // not running. If the name has no DeviceList entry, the indexer throws and the
                    // outer catch skips the write.
                    if (debugCfg.AllOnlineDevices.Contains(fdn.Key))
                    {
                        // 之前在线，继续在线
                        if (debugCfg.XvcEnabledDevices.Contains(fdn.Key) && debugCfg.DeviceList[fdn.Key].XvcRunning)
                        {
                            // 设置图标
                            UpdateDeviceListDebugIcon(tlv, fdn.Key, true);
                        }
                        else
                        {
                            // 去除图标
                            UpdateDeviceListDebugIcon(tlv, fdn.Key, false);

                            // 更新设备配置
                            debugCfg.DeviceList[fdn.Key].XvcEnabled = false;
                            debugCfg.DeviceList[fdn.Key].UpdateTime = DateTime.Now;
                            debugCfg.DeviceList[fdn.Key].XvcRunning = false;
                            debugCfg.XvcEnabledDevices.Remove(fdn.Key);
                            debugCfg.XvcRunningDevices.Remove(fdn.Key);
                        }
                    }
                    else
                    {
                        // 新上线设备
                        debugCfg.AllOnlineDevices.Add(fdn.Key);
                        // 新上线，设置配置项默认值
                        BELDEVIA.Config.DeviceConfigInfo devCfg = new BELDEVIA.Config.DeviceConfigInfo() { XvcEnabled = false, XvcPort = 0, XvcRunning = false, DeviceName = fdn.Key, LastErrorMsg = string.Empty, UpdateTime = DateTime.Now };
                        debugCfg.DeviceList.Add(fdn.Key, devCfg);
                    }
                }

                // 更新配置时间
                debugCfg.UpdateTime = DateTime.Now;

                // 将配置信息保存到文件中
                try
                {
                    // A failed write is ignored here, so the icons may already reflect state that
                    // never reached the file.
                    string debugCfgStr = BELDEVIA.Config.Serialize.ToJson(debugCfg);
                    using (FileStream fs = File.Open(XcvConfigFilePath, FileMode.Create, FileAccess.Write))
                    {
                        Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(debugCfgStr);
                        fs.Write(bytes, 0, bytes.Length);
                    }
                }
                catch
                {
                }
            }
            catch
            {
                // Any earlier exception, for example a missing "My System" root, ends the method
                // without writing; the mutex is still released in finally.
                return;
            }
            finally
            {
                mu.ReleaseMutex();
            }
        }

        // 存储TreeView中图标是否显示
        private static Dictionary<string, Animation> _currentAnimation = new Dictionary<string, Animation>();
        /// <summary>
        /// This is the same file GetXvcDebugConfigFromFile reads; the directory comes from
        /// LocalConfigPath.
        /// </summary>
        private static string XcvConfigFilePath = string.Format(@"{0}{1}XvcDebugConfig.json", BELDEVIA.VersionManage.Constants.LocalConfigPath, Path.DirectorySeparatorChar);

        /// <summary>
        /// 设置调试图标
        /// </summary>
        /// <param name="deviceName">设备名称</param>
        /// <param name="setIcon">是否设置</param>
        /// <returns>成功</returns>
        public static bool UpdateDeviceListDebugIcon(TreeListView tlv, string devName, bool setIcon)
        {
            // The lock guards the animation dictionary only within this process. The file mutex is
            // separate.
            lock (_currentAnimation)
            {
                if (setIcon)
                {
                    // 如果之前已经设置
                    if (_currentAnimation.ContainsKey(devName))
                    {
                        // Setting an icon that is already shown returns true without adding a
                        // second animation.
                        return true;
                    }

                    Dictionary<string, DeviceNode> nodes = GetAllGallaDorNodes();
                    if (nodes != null && nodes.ContainsKey(devName))
                    {
                        int layer = 0;
                        // GetLevel stores the node depth in layer. The sprite is shifted 20 px
                        // left per level, so layer 2 gives an x offset of -40, and a y offset of
                        // -3.
                        DeviceNode.GetLevel(nodes[devName], ref layer);
                        AnimatedDecoration decoration = new AnimatedDecoration(tlv, nodes[devName], tlv.GetColumn(0));
                        Animation animation = decoration.Animation;
                        Sprite sprite = new ImageSprite(BELDEVIA.Properties.Resources.debug);
                        sprite.Opacity = 0;
                        sprite.Size = new Size(32, 32);
                        sprite.FixedBounds = Locators.AnimationBounds(-20 * (layer), -3);
                        sprite.Add(0L, 5000000000000L, Effects.Blink(1000000000, 80, 20));
                        // The sprite starts hidden (opacity 0) and is made visible by the blink
                        // effect. The animation is stored by device name so a later clear can stop
                        // it.
                        animation.Add(0L, sprite);
                        animation.Interval = 300;
                        animation.Start();
                        _currentAnimation.Add(devName, animation);
                        return true;
                    }
                    else
                    {
                        // The device is not among the connected nodes, so no icon is set.
                        return false;
                    }

                }
                else
                {
                    if (!_currentAnimation.ContainsKey(devName))
                    {
                        // Clearing a device with no icon counts as success.
                        return true;
                    }
                    _currentAnimation[devName].Stop();
                    _currentAnimation.Remove(devName);
                    return true;
                }
            }
        }

        /// <summary>
        /// Stops every stored animation and empties the dictionary, so a later set call creates a
        /// new animation.
        /// </summary>
        public static void ClearAllDebugIcon()
        {
            foreach (var anim in _currentAnimation)
            {
                anim.Value.Stop();
            }
            _currentAnimation.Clear();
        }

        #region 私有方法
        /// <summary>
        /// 递归创建GallaDor设备节点信息，包含机箱
        /// </summary>
        private static void _GetAllGallaDorNodes(DeviceNode startNode, Dictionary<string, DeviceNode> nodes)
        {
            // Only leaf nodes are examined. A leaf counts if its tag is a PeripheralInfo whose own
            // tag is a connected GallaDorDeviceModel. Two connected devices with the same alias
            // make Add throw.
            if (startNode.Child.Count == 0)
            {
                if (startNode.Tag is PeripheralInfo pi)
                {
                    if (pi.Tag is GallaDorDeviceModel fd)
                    {
                        if (fd.Connected)
                        {
                            nodes.Add(fd.AliasName, startNode);
                        }
                    }
                }
            }
            else
            {
                foreach (var n in startNode.Child)
                {
                    _GetAllGallaDorNodes(n, nodes);
                }
            }
        }
        /// <summary>
        /// 获取指定端口是否被占用
        /// </summary>
        private static bool IsPortInUse(int port)
        {
            bool inUse = false;

            // Only active TCP listeners are checked; connected sockets and UDP endpoints on the
            // port are not considered.
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipEndPoints = ipGlobalProperties.GetActiveTcpListeners();

            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }

            return inUse;
        }

        #endregion
    }
}
