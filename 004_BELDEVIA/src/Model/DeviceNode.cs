/*
 * Builds a device tree in which each node has a type, display names, a parent link, a child list
 * and a Tag holding its info record. A shared pair of root nodes is created once on demand, and
 * callers hang chassis, system modules and peripherals under them. Searches and deletion walk the
 * tree recursively. They descend only through nodes typed Chassis, SystemRoot or DeviceRoot and
 * test the remaining children as leaves. InternalUID gives each node a key built from its info
 * record, falling back to the display name.
 */
using System;
using System.Collections.Generic;

namespace BELDEVIA.Model
{
    internal class DeviceNode : BaseModel
    {
        /// <summary>
        /// Created once by GetRootNodes and shared by every caller; _rootNodeLock guards that
        /// creation.
        /// </summary>
        private static DeviceNode[] _rootNodes;
        private static object _rootNodeLock = new object();

        public string DisplayName { get; set; }
        public string AliasName { get; set; }
        public NodeType Type { get; set; }
        public object Tag { get; set; }
        public DeviceNode ParentNode { get; set; }
        public List<DeviceNode> Child { get; set; }

        /// <summary>
        /// 机箱号：SN，SN为空时，采用名称替代
        /// 系统模块：地址信息，地址信息为空时，采用名称替代
        /// 外设：外设SN，SN为空时，采用名称替代
        /// </summary>
        public string InternalUID
        {
            get
            {
                // Each kind gets its own prefix (Chassis-, SystemModule-, Peripheral-), so equal
                // serials or addresses from different kinds give different keys; e.g. a peripheral
                // with SN A1 gives Peripheral-A1. The Tag must hold the info class that matches
                // Type.
                switch(Type)
                {
                    case NodeType.Chassis:
                        if (Tag != null)
                        {
                            ChassisInfo chaInfo = Tag as ChassisInfo;
                            if (string.IsNullOrWhiteSpace(chaInfo.SN))
                            {
                                return this.DisplayName;
                            }
                            else
                            {
                                return "Chassis-" + chaInfo.SN;
                            }
                        }
                        else
                        {
                            return this.DisplayName;
                        }
                    case NodeType.SystemModule:
                        if (Tag != null)
                        {
                            SystemModuelInfo sysModInfo = Tag as SystemModuelInfo;
                            if (string.IsNullOrWhiteSpace(sysModInfo.AddressInfo))
                            {
                                return this.DisplayName;
                            }
                            else
                            {
                                return "SystemModule-" + sysModInfo.AddressInfo;
                            }
                        }
                        else
                        {
                            return this.DisplayName;
                        }
                    case NodeType.Peripheral:
                        if (Tag != null)
                        {
                            PeripheralInfo peripheralInfo = Tag as PeripheralInfo;
                            //USBDAQ-4432C扩展板，扩展到PCI系统中，是没有SN号的，此时使用显示名称进行区分。
                            if (string.IsNullOrWhiteSpace(peripheralInfo.SN))
                            {
                                return this.DisplayName;
                            }
                            else
                            {
                                return "Peripheral-" + peripheralInfo.SN;
                            }
                        }
                        else
                        {
                            return this.DisplayName;
                        }
                    case NodeType.SystemRoot:
                    case NodeType.JYDDADevice:
                    default:
                        return DisplayName;
                }
            }
        }

        /// <summary>
        /// A new node has no tag, no parent and an empty child list; DisplayName stays null until
        /// set.
        /// </summary>
        public DeviceNode()
        {
            this.Type = NodeType.None;
            this.Tag = null;
            this.ParentNode = null;
            Child = new List<DeviceNode>();
        }

        public DeviceNode(string dispName, NodeType tp, object tag, DeviceNode parent)
        {
            DisplayName = dispName;
            Type = tp;
            Tag = tag;
            ParentNode = parent;
            Child = new List<DeviceNode>();
        }

        /// <summary>
        /// The first call creates two roots under the lock: index 0 is My System with one All
        /// Devices child, and index 1 is Remote System with no children. Later calls return the
        /// same array, so changes made through it are seen by every caller.
        /// </summary>
        public static DeviceNode[] GetRootNodes()
        {
            lock(_rootNodeLock)
            {
                if(_rootNodes == null)
                {
                    _rootNodes = new DeviceNode[2];
                    _rootNodes[0] = new DeviceNode();
                    _rootNodes[0].Type = NodeType.SystemRoot;
                    _rootNodes[0].DisplayName = "My System";
                    _rootNodes[0].ParentNode = null;

                    DeviceNode devRootNode = new DeviceNode();
                    devRootNode.Type = NodeType.DeviceRoot;
                    devRootNode.DisplayName = "All Devices";
                    devRootNode.ParentNode = _rootNodes[0];
                    _rootNodes[0].Child.Add(devRootNode);

                    _rootNodes[1] = new DeviceNode();
                    _rootNodes[1].Type = NodeType.RemoteRoot;
                    _rootNodes[1].DisplayName = "Remote System";
                    _rootNodes[1].ParentNode = null;
                }
                return _rootNodes;
            }
        }

        public void DeleteNode(DeviceNode node)
        {
            // Matches are gathered first and removed after the loop, because removing from Child
            // while a foreach enumerates it throws InvalidOperationException.
            List<DeviceNode> removes = new List<DeviceNode>();
            foreach (DeviceNode item in Child)
            {
                // Container nodes are searched but never compared, so this method removes only
                // leaf nodes. The match is by reference, and every matching occurrence among the
                // children is removed.
                if (item.Type == NodeType.Chassis || item.Type == NodeType.SystemRoot || item.Type == NodeType.DeviceRoot)
                {
                    item.DeleteNode(node);
                }
                else
                {
                    if (item == node)
                    {
                        removes.Add(item);
                    }
                }
            }
            foreach (DeviceNode item in removes)
            {
                Child.Remove(item);
            }
        }

        /// <summary>
        /// Only bus and device are compared, so every function of a multi-function card matches. A
        /// peripheral whose address never parsed has -1 in both and is found by searching (-1, -1).
        /// </summary>
        public List<DeviceNode> FindPeripheralNode(int busNum, int devNum)
        {
            List<DeviceNode> res = new List<DeviceNode>();
            foreach (DeviceNode item in Child)
            {
                if (item.Type == NodeType.Chassis || item.Type == NodeType.SystemRoot || item.Type == NodeType.DeviceRoot)
                {
                    res.AddRange(item.FindPeripheralNode(busNum, devNum));
                }
                else
                {
                    if (item.Type == NodeType.Peripheral)
                    {
                        PeripheralInfo peripheralInfo = item.Tag as PeripheralInfo;
                        if (peripheralInfo.PCIBus == busNum && peripheralInfo.PCIDevice == devNum)
                        {
                            res.Add(item);
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Matches peripherals by exact, case-sensitive DeviceBasePath equality; a null argument
        /// matches peripherals whose path was never set.
        /// </summary>
        public List<DeviceNode> FindPeripheralNode(string devBasePath)
        {
            List<DeviceNode> res = new List<DeviceNode>();
            foreach (DeviceNode item in Child)
            {
                if (item.Type == NodeType.Chassis || item.Type == NodeType.SystemRoot || item.Type == NodeType.DeviceRoot)
                {
                    res.AddRange(item.FindPeripheralNode(devBasePath));
                }
                else
                {
                    if (item.Type == NodeType.Peripheral)
                    {
                        PeripheralInfo peripheralInfo = item.Tag as PeripheralInfo;
                        if (peripheralInfo.DeviceBasePath == devBasePath)
                        {
                            res.Add(item);
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// The parent-must-be-chassis test applies only to this node's direct children; for
        /// container children the search delegates to FindPeripheralNode, which has no such test.
        /// </summary>
        public List<DeviceNode> FindPeripheralNodeInChassis(int busNum, int devNum)//插件可能在机箱从机箱中
        {
            List<DeviceNode> res = new List<DeviceNode>();
            foreach (DeviceNode item in Child)
            {
                if (item.Type == NodeType.Chassis || item.Type == NodeType.SystemRoot || item.Type == NodeType.DeviceRoot)
                {
                    res.AddRange(item.FindPeripheralNode(busNum, devNum));
                }
                else
                {
                    if (item.Type == NodeType.Peripheral && item.ParentNode.Type == NodeType.Chassis)
                    {
                        PeripheralInfo peripheralInfo = item.Tag as PeripheralInfo;
                        if (peripheralInfo.PCIBus == busNum && peripheralInfo.PCIDevice == devNum)
                        {
                            res.Add(item);
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Peripheral nodes whose Tag is not a PeripheralInfo are skipped. SN is compared with
        /// ordinal string equality, so a null sn matches peripherals without a serial number.
        /// </summary>
        public List<DeviceNode> FindGallaDorNodeBySN(string sn)
        {
            List<DeviceNode> res = new List<DeviceNode>();
            foreach (DeviceNode item in Child)
            {
                if (item.Type == NodeType.Chassis || item.Type == NodeType.SystemRoot || item.Type == NodeType.DeviceRoot)
                {
                    res.AddRange(item.FindGallaDorNodeBySN(sn));
                }
                else
                {
                    if (item.Type == NodeType.Peripheral)
                    {
                        PeripheralInfo peripheralInfo = item.Tag as PeripheralInfo;
                        if (peripheralInfo != null)
                        {
                            if (peripheralInfo.SN == sn)
                            {
                                res.Add(item);
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Adds one to level for each ancestor, and the caller sets the starting value; e.g.
        /// starting from 0, a node under All Devices under My System ends at 2.
        /// </summary>
        public static void GetLevel(DeviceNode node, ref int level)
        {
            if(node.ParentNode != null)
            {
                level = level + 1;
                GetLevel(node.ParentNode,ref level);
            }
            else
            {
                return;
            }
        }
    }
}
