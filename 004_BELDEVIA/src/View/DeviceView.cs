/*
 * Shows local and remote devices as a tree and docks a detail view for the selected node beside
 * it. Load installs the tree's child, expand and image delegates and asks DeviceController for a
 * first device list; the IDeviceView members then take roots, busy states and refreshes, each
 * moved onto the UI thread. A busy node gets a background task that refreshes it every 300 ms
 * while the image delegate cycles eight refresh frames, and a saved selection UID lets
 * ResumeTreeDisplay reselect the device after a rebuild. Right-click menus chosen by node type act
 * on single devices, and icon keys weigh driver and firmware versions against the UpgradeConfig
 * switches.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using BELDEVIA.Model;
using BELDEVIA.Util;
using WeifenLuo.WinFormsUI.Docking;
using BELDEVIA.Controller;
using System.Threading;
using BELDEVIA.Util.Remote;
using BELDEVIA.VersionManage.Data;
using System.Threading.Tasks;
using BELDEVIA.VersionManage;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BELDEVIA.View
{
    internal partial class DeviceView : DockContent, IDeviceView, IView
    {
        /// <summary>
        /// 暂时采用单例模式，防止一个界面Dock多个窗口中。
        /// </summary>
        static DeviceView instance = null;
        /// <summary>
        /// Guards the lazy creation in Instance so that two threads reading it at once still get
        /// one shared window.
        /// </summary>
        private static readonly object _singletonLock = new object();
        /// <summary>
        /// Returns the single DeviceView, creating it on first access. The private constructor
        /// builds every control, so the first caller decides which thread creates them.
        /// </summary>
        public static DeviceView Instance
        {
            get
            {
                lock (_singletonLock)
                {
                    // The null test sits inside the lock, so the constructor runs at most once
                    // even when callers race.
                    if (instance == null)
                    {
                        instance = new DeviceView();
                    }
                    return instance;
                }
            }
        }

        #region Private member varibales.
        /// <summary>
        /// Assigned through the Controller setter, where the `as` cast turns any other controller
        /// type into null, and overwritten with DeviceController.Instance in the Load handler.
        /// </summary>
        private DeviceController _controller;
        /// <summary>
        /// 后台任务的索引，用于更新后台忙时的图标。
        /// </summary>
        private int _iconIndex1 = 0;
        /// <summary>
        /// Frame counter for the remote root's busy animation, the twin of _iconIndex1 for the
        /// device root. Each ImageGetter call while busy adds one, and the key is index % 8 + 1, so
        /// index 9 gives "refresh_2" and the frames run 1 to 8 in a loop.
        /// </summary>
        private int _iconIndex2 = 0;
        /// <summary>
        /// 保存当前的后台更新任务。
        /// </summary>
        private Dictionary<int, Task> _updateBusyIconTask = new Dictionary<int, Task>();
        /// <summary>
        /// 用于结束后台任务的信号量。
        /// </summary>
        private Dictionary<int, Semaphore> _busyTaskExitSems = new Dictionary<int, Semaphore>();

        /// <summary>
        /// 在重新刷新树后，用于显示的UI对象（节点或设备）。
        /// </summary>
        private string _lastSelectedNodeUID = string.Empty;

        private Semaphore _semDelayShowDock;

        /// <summary>
        /// The node whose detail view was last shown. SelectedIndexChanged compares the new
        /// selection against it to avoid rebuilding the same view, and ResumeTreeDisplay resets it
        /// to null when nothing ends up selected.
        /// </summary>
        private object _lastShowObject = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Private so that Instance is the only way to get the window.
        /// </summary>
        private DeviceView()
        {
            InitializeComponent();
        }
        #endregion

        #region IDeviceView members
        /// <summary>
        /// Maps the IView title straight onto the window caption.
        /// </summary>
        public string Title { get { return this.Text; } set { this.Text = value; } }

        public Form DockViewForm { get; set; }

        public Form Form
        {
            get { return this; }
        }

        /// <summary>
        /// The getter returns the stored DeviceController; the setter keeps the value only when it
        /// is a DeviceController.
        /// </summary>
        public BaseController Controller
        {
            get { return _controller; }
            set { _controller = value as DeviceController; }
        }

        /// <summary>
        /// Explicit IView.Close forwards to Form.Close. HideOnClose is set to true in the designer,
        /// so with the docking library this hides the content instead of disposing the singleton.
        /// </summary>
        void IView.Close()
        {
            this.Close();
        }

        public List<DriverVersionsData> LocalDriverVersions { get; set; }

        /// <summary>
        /// Read back by the icon methods through DeviceController.Instance.View when they compare
        /// firmware revisions; a null list skips those comparisons.
        /// </summary>
        public List<FirmwareFileInfo> LocalFirmwareInfos { get; set; }

        public string GallaDorVersion { get; set; }

        public Dictionary<string, LocalDriverInfo> LocalDriverInfoEx { get; set; }

        public List<LowcostUSBFirmwareFileInfo> LocalLowcostUSBFirmwareInfos { get; set; }

        /// <summary>
        /// Turns the busy animation for one node on or off, always on the UI thread. Nodes are
        /// keyed by GetHashCode, and ImageGetter and tvDevices_Expanding look up the same keys for
        /// the device root's first child and for root 1, so the animation and the expand lock only
        /// show when SetBusy is called with those exact node objects.
        /// </summary>
        public async void SetBusy(DeviceNode busyNode, bool isBusy)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the nested call finishes on the UI thread, so the await
                // further down always resumes there too.
                this.Invoke(new Action(() => { SetBusy(busyNode, isBusy); }));
                return;
            }

            int nodeID = busyNode.GetHashCode();
            if (isBusy)
            {
                // A second busy call for a node whose task is still running does nothing, so one
                // node never gets two refresh loops.
                if (_updateBusyIconTask.ContainsKey(nodeID) && _updateBusyIconTask[nodeID] != null && _updateBusyIconTask[nodeID].Status == TaskStatus.Running)
                {
                    return;
                }
                if (tvDevices.SelectedObject != null)
                {
                    // Remembers the selected node's UID so that ResumeTreeDisplay can select the
                    // matching node again after the tree is rebuilt.
                    _lastSelectedNodeUID = (tvDevices.SelectedObject as DeviceNode).InternalUID;
                }
                // Collapsing the busy node pairs with tvDevices_Expanding, which refuses to expand
                // it again while its task runs.
                tvDevices.Collapse(busyNode);
                if (tvDevices.SelectedObject != DeviceNode.GetRootNodes()) 
                {
                    tvDevices.SelectedObject = null;
                }
                // The semaphore starts at 0 with a maximum of 1, so the loop below only stops
                // after one Release from the not-busy branch.
                _busyTaskExitSems[nodeID] = new Semaphore(0, 1);
                _updateBusyIconTask[nodeID] = Task.Factory.StartNew(() =>
                {
                    // WaitOne times out every 300 ms and returns false, so each pass refreshes the
                    // node; ImageGetter then advances a frame. Once Release is called, WaitOne
                    // returns true and the loop ends.
                    while (!_busyTaskExitSems[nodeID].WaitOne(300))
                    {
                        try
                        {
                            // Invoke throws once the window handle is gone; the outer catch then
                            // breaks out so the task ends instead of spinning.
                            this.Invoke(new Action(() =>
                            {
                                try
                                {
                                    tvDevices.RefreshObject(busyNode);
                                }
                                catch { }
                            }));
                        } 
                        catch
                        {
                            break;
                        }
                    }
                });
            }
            else
            {
                // Stopping only acts on a running task; a not-busy call for a node that was never
                // busy, or whose task already ended, changes nothing and triggers no refresh.
                if (_updateBusyIconTask.ContainsKey(nodeID) && _updateBusyIconTask[nodeID] != null && _updateBusyIconTask[nodeID].Status == TaskStatus.Running)
                {
                    try
                    {
                        // Release wakes the loop, and the await lets the UI thread keep pumping so
                        // any Invoke still queued by the loop can finish before the task
                        // completes.
                        _busyTaskExitSems[nodeID].Release();
                        await _updateBusyIconTask[nodeID];
                        // Clearing the entry makes the Status checks in ImageGetter fail, so the
                        // refresh that follows draws the static icon rather than another animation
                        // frame.
                        _updateBusyIconTask[nodeID] = null;
                        this.Invoke(new Action(() =>
                        {
                            tvDevices.RefreshObject(busyNode);
                        }));
                        // Only the node whose display name contains "All Devices" also brings the
                        // debug configuration file and icons in line with the tree once its busy
                        // state ends.
                        if (busyNode.DisplayName.Contains("All Devices"))
                        {
                            if (tvDevices.InvokeRequired)
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    BELDEVIA.Model.XvcUtil.XvcUtil.SyncXvcDebugConfigFileAndIcon(tvDevices);
                                }));
                            }
                            else
                            {
                                BELDEVIA.Model.XvcUtil.XvcUtil.SyncXvcDebugConfigFileAndIcon(tvDevices);
                            }
                        }
                    }
                    catch 
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Re-selects the node saved by SetBusy, searching root 0 and then root 1. With reset true
        /// the saved UID is cleared, so a later call will not select it again. If nothing ends up
        /// selected, the detail pane is emptied.
        /// </summary>
        public void ResumeTreeDisplay(bool reset)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => { ResumeTreeDisplay(reset); }));
                return;
            }

            if (!string.IsNullOrWhiteSpace(_lastSelectedNodeUID))
            {
                // FindAndSelectNode returns true on the first match, so root 1 is searched only
                // when root 0 has no node with that UID.
                if (!FindAndSelectNode(DeviceNode.GetRootNodes()[0], _lastSelectedNodeUID))
                {
                    FindAndSelectNode(DeviceNode.GetRootNodes()[1], _lastSelectedNodeUID);
                }
                if (reset)
                    _lastSelectedNodeUID = string.Empty;
            }

            if (tvDevices.SelectedObject == null)
            {
                try
                {
                    // With a null node, ShowDockViewForm docks no form and sets the main window
                    // title to empty.
                    ShowDockViewForm(null);
                    _lastShowObject = null;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Sets the tree roots from the given array. Null entries are dropped, so {A, null, B}
        /// becomes {A, B}. Roots are reassigned only when that sequence differs element by element
        /// from the current ArrayList, which keeps the tree as it is when the same objects arrive
        /// again.
        /// </summary>
        public void SetDeviceTreeObject(object[] obj)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => { SetDeviceTreeObject(obj); }));
                return;
            }

            ArrayList arr = new ArrayList();
            foreach (var o in obj)
            {
                if (o != null)
                {
                    arr.Add(o);
                }
            }
            if (!Enumerable.SequenceEqual(((tvDevices.Roots as ArrayList)).Cast<object>(), arr.Cast<object>()))
            {
                tvDevices.Roots = arr;
            }
            // A full rebuild happens only when nothing is selected, so an existing selection and
            // its detail view survive. ExpandAll then runs every time.
            if (tvDevices.SelectedObject == null)
            {
                tvDevices.RebuildAll(true);
            }
            tvDevices.ExpandAll();
        }

        /// <summary>
        /// Reports whether the single selected node belongs to the local system tree or the remote
        /// one. It walks up to the topmost ancestor: for a peripheral under a chassis under the
        /// device root under the system root, isLocalSelected becomes true. With zero or several
        /// selected nodes the ref flags keep the values the caller passed in.
        /// </summary>
        public void GetDevieTreeSelectedStatus(ref bool isLocalSelected, ref bool isRemoteSelected)
        {
            if (tvDevices.SelectedObjects != null && tvDevices.SelectedObjects.Count == 1)
            {
                DeviceNode selectedNode = tvDevices.SelectedObjects[0] as DeviceNode;
                while (selectedNode.ParentNode != null)
                    selectedNode = selectedNode.ParentNode;
                isLocalSelected = selectedNode.Type == NodeType.SystemRoot;
                isRemoteSelected = selectedNode.Type == NodeType.RemoteRoot;
            }
        }

        /// <summary>
        /// Builds the detail view for a node and docks it. Most node types get a new controller
        /// with Model set to the node and use its View; SystemRoot reuses the shared
        /// SystemConfigController view. Node types without a case, such as DeviceRoot and
        /// RemoteRoot, leave viewForm null, and the pane is emptied.
        /// </summary>
        public void ShowDockViewForm(DeviceNode node)
        {
            DockContent viewForm = null;
            if (node != null)
            {
                switch (node.Type)
                {
                    case NodeType.Chassis:
                        string chassisModel = (node.Tag as ChassisInfo).Model;
                        viewForm = new ChassisGeneralInfoController() { Model = node }.View as ChassisGeneralInfoView;
                        // Every view created for a single node is tagged "CloseWhenHide"; the
                        // shared SystemConfigView is the only one left untagged.
                        viewForm.Tag = "CloseWhenHide";
                        break;
                    case NodeType.SystemModule:
                        viewForm = new EBDSystemModuleInfoController() { Model = node }.View as EBDSystemModuleInfoView;
                        viewForm.Tag = "CloseWhenHide";
                        break;
                    case NodeType.Peripheral:
                        var perphType = (node.Tag as PeripheralInfo).Type;
                        // PeripheralType is combined as flags, so each accepted combination is
                        // listed as its own case: Standard|GallaDor opens the GallaDor view. A
                        // combination without a case leaves viewForm null and the pane empty.
                        switch (perphType)
                        {
                            case PeripheralType.Standard:
                                viewForm = new PeripheralGeneralInfoController() { Model = node }.View as PeripheralGeneralInfoView;
                                viewForm.Tag = "CloseWhenHide";
                                break;
                            case PeripheralType.GallaDor:
                            case PeripheralType.Standard | PeripheralType.GallaDor:
                                viewForm = new PeripheralGallaDorInfoController() { Model = node }.View as PeripheralGallaDorInfoView;
                                viewForm.Tag = "CloseWhenHide";
                                break;
                            case PeripheralType.SeeSharp:
                                viewForm = new PeripheralSeeSharpController() { Model = node }.View as PeripheralSeeSharpView;
                                viewForm.Tag = "CloseWhenHide";
                                break;
                            case PeripheralType.Standard | PeripheralType.SeeSharp:
                                viewForm = new PeripheralSeeSharpController() { Model = node }.View as PeripheralSeeSharpView;
                                viewForm.Tag = "CloseWhenHide";
                                break;
                            case PeripheralType.Standard | PeripheralType.LowcostUSB:
                            case PeripheralType.LowcostUSB:
                                viewForm = new PeripheralLowcostUSBInfoController() { Model = node }.View as PeripheralLowcostUSBInfoView;
                                viewForm.Tag = "CloseWhenHide"; break;
                            case PeripheralType.NoDriver:
                                viewForm = new PeripheralNoDriverInfoController() { Model = node }.View as PeripheralNoDriverInfoView;
                                viewForm.Tag = "CloseWhenHide"; break;
                        }
                        break;
                    case NodeType.SystemRoot:
                        viewForm = SystemConfigController.Instance.View as SystemConfigView;
                        break;
                    case NodeType.RemoteSystem:
                        viewForm = new RemoteSystemInfoController() { Model = node }.View as RemoteSystemInfoView;
                        viewForm.Tag = "CloseWhenHide";
                        break;
                    case NodeType.JYDDADevice:
                        viewForm = new DDAInfoController() { Model = node }.View as DDAInfoView;
                        viewForm.Tag = "CloseWhenHide";
                        break;
                    default:
                        viewForm = null;
                        break;
                }
            }
            // 界面显示DeviceView
            Utility.ShowDockForm(dockInfo, viewForm);
            // Keeps the tree selection on the node whose view is shown; when called from
            // SelectedIndexChanged this assigns the object that is already selected.
            tvDevices.SelectedObject = node;
            // The main title becomes the node's display name only when a view was found; with a
            // null node viewForm is null, so DisplayName is never read.
            Mainview.Instance.Title = viewForm == null ? string.Empty : node.DisplayName;
        }

        /// <summary>
        /// Rebuilds the tree when nothing is selected and only repaints it otherwise, so the
        /// selection and the open detail view stay. Invoke runs the work on the UI thread, and any
        /// exception is swallowed.
        /// </summary>
        public void RefreshDeviceTree()
        {
            this.Invoke(new Action(() => 
            {
                try
                {
                    if (tvDevices.SelectedObject == null)
                    {
                        tvDevices.RebuildAll(true);
                    }
                    else
                    {
                        tvDevices.Refresh();
                    }
                    tvDevices.ExpandAll();
                }
                catch { }
            }));
        }

        /// <summary>
        /// Re-reads one object on the UI thread so its row, icon included, is drawn again from the
        /// current model values.
        /// </summary>
        public void RefreshObject(object obj)
        {
            this.Invoke(new Action(() =>
            {
                try
                {
                    tvDevices.RefreshObject(obj);
                }
                catch { }
            }));
        }

        /// <summary>
        /// Shows text in an OK-only message box under the product caption, moving to the UI thread
        /// first.
        /// </summary>
        public void ShowMessageBox(string displayInfo)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => { ShowMessageBox(displayInfo); }));
                return;
            }

            MessageBox.Show(displayInfo, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Clears the selection on the UI thread. SelectedIndexChanged ignores a null selection, so
        /// the docked view stays as it was.
        /// </summary>
        public void DeselectAllNode()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => { DeselectAllNode(); }));
                return;
            }
            tvDevices.SelectedObject = null;
        }
        #endregion


        #region control handler

        /// <summary>
        /// Installs the tree delegates, styles the tree lines and starts the first device list
        /// update. The delegates must be in place before that update, because the tree calls them
        /// while it builds rows.
        /// </summary>
        private void DeviceManagerView_Load(object sender, EventArgs e)
        {
            _controller = DeviceController.Instance;

            // A node can expand only when its child list has entries; the cast assumes every row
            // object is a DeviceNode.
            tvDevices.CanExpandGetter = delegate (object x)
            {
                return (x as DeviceNode).Child.Count > 0;
            };
            // An exception while reading the children yields an empty list, so a broken node shows
            // as a leaf instead of stopping the tree.
            tvDevices.ChildrenGetter = delegate (object x)
            {
                DeviceNode dataNode = x as DeviceNode;
                try
                {
                    return dataNode.Child;
                }
                catch (Exception)
                {
                    return new ArrayList();
                }
            };

            // Every cell tooltip is empty.
            tvDevices.CellToolTipGetter = delegate (BrightIdeasSoftware.OLVColumn col, Object x)
            {
                try
                {
                    return string.Empty;
                }
                catch(Exception)
                {
                    return string.Empty;
                }
            };

            // Returns a key into imgList, which the designer sets as the tree's SmallImageList, so
            // each key returned here must match a SetKeyName entry there. Types without a case
            // return an empty key.
            tvDeviceTreeColName.ImageGetter = delegate (object x)
            {
                DeviceNode node = x as DeviceNode;
                string imgKey = string.Empty;
                var rootNodes = DeviceNode.GetRootNodes();

                switch (node.Type)
                {
                    case NodeType.SystemRoot:
                        imgKey = "System"; break;
                    case NodeType.DeviceRoot:
                        // The device root's animation follows the first child of root 0, so
                        // SetBusy has to receive that node, not the device root row itself, for
                        // the frames to show.
                        var tmpNode = rootNodes[0].Child[0];

                        if (_updateBusyIconTask.ContainsKey(tmpNode.GetHashCode()) && _updateBusyIconTask[tmpNode.GetHashCode()] != null && _updateBusyIconTask[tmpNode.GetHashCode()].Status == TaskStatus.Running)
                        {
                            // While that task runs, each redraw returns the next frame: with
                            // _iconIndex1 at 7 the key is "refresh_8", and the next call wraps to
                            // "refresh_1".
                            imgKey = string.Format("refresh_{0}", (_iconIndex1 % 8 + 1)); _iconIndex1++;
                        }
                        else
                            imgKey = "AllDevices";
                        break;
                    case NodeType.Chassis:
                        imgKey = "Chassis"; break;
                    case NodeType.SystemModule:
                        imgKey = "SystemModule"; break;
                    case NodeType.Peripheral:
                        imgKey = GetPeriperalIconString(node, node.Tag as PeripheralInfo);
                        break;
                    case NodeType.RemoteRoot:
                        // Unlike the device root, the remote root's animation is keyed on root 1
                        // itself.
                        var tmpNode1 = rootNodes[1];

                        if (_updateBusyIconTask.ContainsKey(tmpNode1.GetHashCode()) && _updateBusyIconTask[tmpNode1.GetHashCode()] != null && _updateBusyIconTask[tmpNode1.GetHashCode()].Status == TaskStatus.Running)
                        {
                            imgKey = string.Format("refresh_{0}", (_iconIndex2 % 8 + 1)); _iconIndex2++;
                        }
                        else
                            imgKey = "NetworkDevices";
                        break;
                    case NodeType.RemoteSystem:
                    case NodeType.JYDDADevice:
                        // Remote systems and DDA devices share one icon method, which reads the
                        // RemoteSystemModel held in the PeripheralInfo tag.
                        imgKey = GetDDAIconString(node, node.Tag as PeripheralInfo);
                        break;
                }
                return imgKey;
            };

            // Sets the name column editable at run time, overriding the designer's false value.
            tvDeviceTreeColName.IsEditable = true;
            var renderer = tvDevices.TreeColumnRenderer;
            // Draws the tree's connecting lines as a thin dotted red-brown pen.
            renderer.LinePen = new Pen(Color.Firebrick, 0.5f);
            renderer.LinePen.DashStyle = DashStyle.Dot;

            // Starts the first device list update with the controller's six flags; the PXI and
            // remote-device menu handlers request narrower updates with other flag patterns.
            _controller.UpdateDeviceList(true, true, true, true, true, false);
        }

        private void tvDeviceList_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        private void tvDevices_CellEditStarting(object sender, BrightIdeasSoftware.CellEditEventArgs e)
        {
        }

        /// <summary>
        /// On a right click with one node selected, the branches are tried in order, and the first
        /// that matches either shows its menu and returns or shows nothing. Any other button only
        /// clears the selection of the top device node.
        /// </summary>
        private void tvDevices_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (tvDevices.SelectedObjects != null && tvDevices.SelectedObjects.Count == 1)
                {
                    DeviceNode selectedNode = tvDevices.SelectedObjects[0] as DeviceNode;
                    if (selectedNode != null && selectedNode.Type == NodeType.DeviceRoot)
                    {
                        // Only the device root that sits directly under a top-level node offers
                        // the PXI chassis menu.
                        if (selectedNode.ParentNode != null && selectedNode.ParentNode.ParentNode == null)
                        {
                            cmsAddPXIChassis.Show(this.tvDevices, this.tvDevices.PointToClient(MousePosition));
                            return;
                        }
                    }
                    else if (selectedNode != null && selectedNode.Type == NodeType.Chassis)
                    {
                        // Offers renumbering for a chassis whose grandparent has no parent. For
                        // root R, device root D and chassis C, C's grandparent is R and R has no
                        // parent, so the menu shows. A chassis directly under a root also passes,
                        // because the null-conditional yields null.
                        if (selectedNode.ParentNode != null && selectedNode.ParentNode.ParentNode?.ParentNode == null)
                        {
                            cmsManageChassisIndex.Show(this.tvDevices, this.tvDevices.PointToClient(MousePosition));
                            return;
                        }
                    }
                    else if (selectedNode != null && selectedNode.Type == NodeType.RemoteRoot)
                    {
                        // The remote root always offers the add-remote-device menu.
                        cmsAddRemoteDevice.Show(this.tvDevices, this.tvDevices.PointToClient(MousePosition));
                        return;
                    }
                    else if(selectedNode.Type == NodeType.Peripheral &&
                            selectedNode.Tag != null &&
                            selectedNode.Tag is PeripheralInfo &&
                            (selectedNode.Tag as PeripheralInfo).Tag != null &&
                            (selectedNode.Tag as PeripheralInfo).Tag is GallaDorDeviceModel)
                    {
                        // The delete menu is offered only for GallaDor or USB device records that
                        // are not connected.
                        GallaDorDeviceModel fdi = (selectedNode.Tag as PeripheralInfo).Tag as GallaDorDeviceModel;
                        // A connected GallaDor device gets no menu at all.
                        if (!fdi.Connected)
                        {
                            cmsDeleteGallaDor.Show(this.tvDevices, this.tvDevices.PointToClient(MousePosition));
                            return;
                        }
                    }
                    else if(selectedNode.Type == NodeType.Peripheral &&
                            selectedNode.Tag != null &&
                            selectedNode.Tag is PeripheralInfo &&
                            (selectedNode.Tag as PeripheralInfo).Tag != null &&
                            (selectedNode.Tag as PeripheralInfo).Tag is JYUSBDeviceModel)
                    {
                        // A USB device record gets the same delete menu as a GallaDor record, and
                        // only while it is disconnected.
                        JYUSBDeviceModel beldevia = (selectedNode.Tag as PeripheralInfo).Tag as JYUSBDeviceModel;
                        if (!beldevia.Connected)
                        {
                            cmsDeleteGallaDor.Show(this.tvDevices, this.tvDevices.PointToClient(MousePosition));
                            return;
                        }
                    }
                    else if(selectedNode.Type == NodeType.JYDDADevice &&
                            selectedNode.Tag is PeripheralInfo &&
                            (selectedNode.Tag as PeripheralInfo).Tag != null && 
                            (selectedNode.Tag as PeripheralInfo).Tag is RemoteSystemModel &&
                            ((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo != null &&
                            (((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 != null)
                    {
                        // For a networked device, the GallaDor model held in the remote system
                        // info decides the menu: disconnected gives the plain delete menu,
                        // connected gives the enable/disable menu.
                        var fdi = (((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 as GallaDorDeviceModel;
                        var rsm = (selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel;
                        if (!fdi.Connected)
                        {
                            cmsDeleteGallaDor.Show(this.tvDevices, this.tvDevices.PointToClient(MousePosition));
                            return;
                        }
                        {
                            string jsonStr = string.Empty;
                            try
                            {
                                // A missing or unreadable configuration file leaves jsonStr empty,
                                // and the Delete item is then hidden.
                                jsonStr = File.ReadAllText(ManageRemoteDeviceView.GetDDAConfigFilePath());
                            }
                            catch { }
                            if (jsonStr.Contains("DeviceList"))
                            {
                                try
                                {
                                    var tmpDevInfo = JsonConvert.DeserializeObject<ManageRemoteDeviceView.RemoteDeviceInfo>(jsonStr);
                                    // Delete is offered only for a device whose UUID is a key in
                                    // the configuration's DeviceList; a file that fails to parse
                                    // hides it.
                                    tsmRemoteDelete.Visible = tmpDevInfo.DeviceList.ContainsKey(rsm.UUID);
                                }
                                catch
                                {
                                    tsmRemoteDelete.Visible = false;
                                }
                            }
                            else
                            {
                                tsmRemoteDelete.Visible = false;
                            }
                            // The menu text and image show the action that a click will take: an
                            // enabled device offers Disable and a disabled one offers Enable.
                            // tsmEnableDDA_Click decides again from IsEnabled, not from the label.
                            if (rsm.IsEnabled)
                            {
                                tsmEnableDDA.Image = BELDEVIA.Properties.Resources.disable;
                                tsmEnableDDA.Text = "Disable(&D)";
                                cmsEnableDisableDDA.Show(this.tvDevices, this.tvDevices.PointToClient(MousePosition));
                            }
                            else
                            {
                                tsmEnableDDA.Image = BELDEVIA.Properties.Resources.enable;
                                tsmEnableDDA.Text = "Enable(&D)";
                                cmsEnableDisableDDA.Show(this.tvDevices, this.tvDevices.PointToClient(MousePosition));
                            }
                            return;
                        }
                    }
                }
            }
            else
            {
                // A click with another button on the top device node clears the selection. Because
                // SelectedIndexChanged ignores null, the detail pane keeps whatever it showed.
                if (tvDevices.SelectedObjects != null && tvDevices.SelectedObjects.Count == 1)
                {
                    DeviceNode selectedNode = tvDevices.SelectedObjects[0] as DeviceNode;
                    if (selectedNode != null && selectedNode.Type == NodeType.DeviceRoot)
                    {
                        if (selectedNode.ParentNode != null && selectedNode.ParentNode.ParentNode == null)
                        {
                            tvDevices.SelectedObject = null;
                        }
                    }
                }
            }
        }
        private void deleteDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tvDevices.SelectedObjects != null && tvDevices.SelectedObjects.Count == 1)
            {
                DeviceNode selectedNode = tvDevices.SelectedObjects[0] as DeviceNode;
                // A disconnected GallaDor or USB device is deleted from its database table by ID
                // and then from root 0. A networked device goes through tsmRemoteDelete_Click,
                // which reads the selection again and asks for its own confirmation.
                if (selectedNode.Type == NodeType.Peripheral &&
                    selectedNode.Tag != null &&
                    selectedNode.Tag is PeripheralInfo &&
                    (selectedNode.Tag as PeripheralInfo).Tag != null &&
                    (selectedNode.Tag as PeripheralInfo).Tag is GallaDorDeviceModel)
                {
                    GallaDorDeviceModel fwd = (selectedNode.Tag as PeripheralInfo).Tag as GallaDorDeviceModel;
                    if (!fwd.Connected)
                    {
                        // Nothing is removed unless the user answers Yes.
                        if (MessageBox.Show("Are you sure to delete device \"" + selectedNode.DisplayName + "\" ?", "ZALBERIO Device Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The row is picked by the model's numeric ID: an ID of 7 gives
                            // "delete from DeviceInfo where ID=7".
                            GallaDorDBAccess.DeleteDeviceInfo(string.Format("delete from DeviceInfo where ID={0}", fwd.ID));
                            DeviceNode.GetRootNodes()[0]?.DeleteNode(selectedNode);
                            // RebuildAll with true rebuilds the rows while keeping expansion and
                            // selection state, so the removed node disappears without collapsing
                            // the tree.
                            tvDevices.RebuildAll(true);
                        }
                    }
                }
                else if (selectedNode.Type == NodeType.Peripheral &&
                    selectedNode.Tag != null &&
                    selectedNode.Tag is PeripheralInfo &&
                    (selectedNode.Tag as PeripheralInfo).Tag != null &&
                    (selectedNode.Tag as PeripheralInfo).Tag is JYUSBDeviceModel)
                {
                    JYUSBDeviceModel rsm = (selectedNode.Tag as PeripheralInfo).Tag as JYUSBDeviceModel;
                    if (!rsm.Connected)
                    {
                        if (MessageBox.Show("Are you sure to delete device \"" + selectedNode.DisplayName + "\" ?", "ZALBERIO Device Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // USB device records have their own database access class, but the
                            // same DeviceInfo table and ID rule apply.
                            JYUSBDBAccess.DeleteDeviceInfo(string.Format("delete from DeviceInfo where ID={0}", rsm.ID));
                            DeviceNode.GetRootNodes()[0]?.DeleteNode(selectedNode);
                            tvDevices.RebuildAll(true);
                        }
                    }
                }
                else if (selectedNode.Type == NodeType.JYDDADevice &&
                            selectedNode.Tag is PeripheralInfo &&
                            (selectedNode.Tag as PeripheralInfo).Tag != null &&
                            (selectedNode.Tag as PeripheralInfo).Tag is RemoteSystemModel &&
                            ((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo != null &&
                            (((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 != null)
                {
                    tsmRemoteDelete_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Cancels expansion of the "Remote System" and "All Devices" rows while their busy task
        /// runs. Rows are matched by their displayed text, so changing those display names would
        /// let busy nodes expand; the nodes checked are the same ones ImageGetter animates.
        /// </summary>
        private void tvDevices_Expanding(object sender, BrightIdeasSoftware.TreeBranchExpandingEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }
            // Index 0 holds the local tree and index 1 the remote tree, the same layout
            // ResumeTreeDisplay and the delete handlers rely on.
            DeviceNode[] rootNodes = DeviceNode.GetRootNodes();
            if (e.Item.Text.Equals("Remote System"))
            {
                var tmpNode = rootNodes[1];
                if (_updateBusyIconTask.ContainsKey(tmpNode.GetHashCode()) && _updateBusyIconTask[tmpNode.GetHashCode()] != null && _updateBusyIconTask[tmpNode.GetHashCode()].Status == TaskStatus.Running)
                {
                    e.Canceled = true;
                }
            }
            else if (e.Item.Text.Equals("All Devices"))
            {
                var tmpNode = rootNodes[0].Child[0];
                if (_updateBusyIconTask.ContainsKey(tmpNode.GetHashCode()) && _updateBusyIconTask[tmpNode.GetHashCode()] != null && _updateBusyIconTask[tmpNode.GetHashCode()].Status == TaskStatus.Running)
                {
                    e.Canceled = true;
                }
            }
        }

        /// <summary>
        /// Keeps the detail pane in step with the selection. A null selection is ignored. If the
        /// selection carries the remembered UID, usually a node selected again after a rebuild, the
        /// docked form is updated in place; a new view is built only when the pane is empty and the
        /// object is not the one last shown.
        /// </summary>
        private void tvDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            BrightIdeasSoftware.TreeListView treeListView = sender as BrightIdeasSoftware.TreeListView;
            if (treeListView.SelectedObject != null)
            {
                if (!string.IsNullOrWhiteSpace(_lastSelectedNodeUID) &&
                    _lastSelectedNodeUID == (treeListView.SelectedObject as DeviceNode).InternalUID)
                {
                    // After a rebuild the node with the same UID can be a different object, so
                    // ShowDockViewForm runs only when no document is docked and the object
                    // changed.
                    if (dockInfo.DocumentsCount == 0 &&
                        treeListView.SelectedObject != _lastShowObject)
                    {
                        ShowDockViewForm(treeListView.SelectedObject as DeviceNode);
                    }
                    else
                    {
                        // While the controller is still refreshing, the open form is not updated,
                        // so it is not filled from a half-built device list.
                        if (!DeviceController.Instance.IsRefreshing)
                        {
                            Utility.UpdateDockForm(dockInfo, treeListView.SelectedObject as DeviceNode);
                        }
                    }
                }
                else
                {
                    // For a different device a new view is built, unless the object is the very
                    // one already shown.
                    if (treeListView.SelectedObject != _lastShowObject)
                    {
                        ShowDockViewForm(treeListView.SelectedObject as DeviceNode);
                    }
                }
                // Both values are stored after every non-null selection, so the next change
                // compares against this one.
                _lastShowObject = treeListView.SelectedObject;
                _lastSelectedNodeUID = (treeListView.SelectedObject as DeviceNode)?.InternalUID;
            }
        }

        /// <summary>
        /// Opens the PXI chassis dialog only when the INI file names "ZALBERIO" as the resource
        /// manager. The comparison is exact, and a missing entry reads as empty, so both are
        /// refused. OK then requests a device list update.
        /// </summary>
        private void tsmNewPXIChassis_Click(object sender, EventArgs e)
        {
            this.tvDevices.SelectedObject = null;
            var activeRM = BELDEVIA.Util.IniReader.ReadString(BELDEVIAConstants.PXISA_configuration_ini_path, "ResourceManager", "Name", string.Empty);
            if(activeRM != "ZALBERIO")
            {
                MessageBox.Show(this, "You cannot manage PXI chassis when active Resource Manager is not ZALBERIO!", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            var result = Mainview.Instance.ShowDialogForm(ManagePXIChassisController.Instance.View as Form);
            if (result == DialogResult.OK)
            {
                _controller.UpdateDeviceList(false, true, true, true, false, false);
            }
        }

        /// <summary>
        /// Clears the selection, opens the remote device dialog modally and, on OK, requests an
        /// update whose last two flags are set.
        /// </summary>
        private void tsmAddRemoteDevice_Click(object sender, EventArgs e)
        {
            tvDevices.SelectedObject = null;
            var dr = Mainview.Instance.ShowDialogForm(ManageRemoteDeviceController.Instance.View as Form);
            if (dr == DialogResult.OK)
            {
                _controller.UpdateDeviceList(false, false, false, false, true, true);
            }
        }

        /// <summary>
        /// Deletes a networked device after confirmation. The UUID is removed from the
        /// configuration JSON, which is stamped with the local time and NeedUpdate and written back
        /// indented. A named global event is then signalled, after which the database row and tree
        /// node are removed. If the event cannot be opened the method returns after the file write,
        /// and any exception stops the remaining steps silently.
        /// </summary>
        private void tsmRemoteDelete_Click(object sender, EventArgs e)
        {
            if (tvDevices.SelectedObjects != null && tvDevices.SelectedObjects.Count == 1)
            {
                DeviceNode selectedNode = tvDevices.SelectedObjects[0] as DeviceNode;
                if (selectedNode.Type == NodeType.JYDDADevice &&
                    selectedNode.Tag is PeripheralInfo &&
                    (selectedNode.Tag as PeripheralInfo).Tag != null &&
                    (selectedNode.Tag as PeripheralInfo).Tag is RemoteSystemModel &&
                    ((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo != null &&
                    (((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 != null)
                {
                    var fdi = (((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 as GallaDorDeviceModel;
                    var rsm = (selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel;
                    {
                        if (MessageBox.Show("Are you sure to delete device \"" + selectedNode.DisplayName + "\" ?", "ZALBERIO Device Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            string jsonStr = string.Empty;
                            try
                            {
                                jsonStr = File.ReadAllText(ManageRemoteDeviceView.GetDDAConfigFilePath());
                            }
                            catch { }
                            ManageRemoteDeviceView.RemoteDeviceInfo di = null;
                            // A file without "DeviceList" or one that fails to parse starts from a
                            // new, empty RemoteDeviceInfo, which is then written over the file.
                            if (jsonStr.Contains("DeviceList"))
                            {
                                try
                                {
                                    di = JsonConvert.DeserializeObject<ManageRemoteDeviceView.RemoteDeviceInfo>(jsonStr);
                                }
                                catch
                                {
                                    di = new ManageRemoteDeviceView.RemoteDeviceInfo();
                                }
                            }
                            else
                            {
                                di = new ManageRemoteDeviceView.RemoteDeviceInfo();
                            }
                            try
                            {
                                di.DeviceList.Remove(rsm.UUID);
                                di.UpdateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                di.NeedUpdate = true;
                                File.WriteAllText(ManageRemoteDeviceView.GetDDAConfigFilePath(), JsonConvert.SerializeObject(di, Formatting.Indented));
                                // 0x00000002 is the Win32 EVENT_MODIFY_STATE access right, the
                                // right SetEvent needs. The event is global, so a process in
                                // another session can wait on it.
                                IntPtr hevent = ManageRemoteDeviceView.OpenEvent(0x00000002, false,
                                          @"Global\GallaDorDDA_RemoteUpdateEvent_F7C40281-C492-4495-AF3E-A86312B57179");

                                if (hevent == IntPtr.Zero)
                                {
                                    return;
                                }

                                // Signals whichever process waits on that event that the
                                // configuration file has changed; the handle is closed straight
                                // after.
                                ManageRemoteDeviceView.SetEvent(hevent);

                                ManageRemoteDeviceView.CloseHandle(hevent);

                                GallaDorDBAccess.DeleteDeviceInfo(string.Format("delete from DeviceInfo where ID={0}", fdi.ID));
                                // Root 1 holds the remote devices, so the node is removed from
                                // there; the null-conditional skips the removal when that root is
                                // absent.
                                DeviceNode.GetRootNodes()[1]?.DeleteNode(selectedNode);
                                tvDevices.RebuildAll(true);
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the icon for a networked device. The checks run in order: offline, disabled, both
        /// upgrade switches off, no latest remote driver, driver comparison, the remote system's
        /// target driver version, and firmware revision. The first that decides returns its key,
        /// and anything left over shows NetworkDevice.
        /// </summary>
        private string GetDDAIconString(DeviceNode node, PeripheralInfo pi)
        {
            var isOnline = true;
            var isEnabled = true;
            // If the tag is not a RemoteSystemModel the reads throw, and both flags keep their
            // default of true.
            try
            {
                isOnline = (pi.Tag as RemoteSystemModel).IsOnline;
                isEnabled = (pi.Tag as RemoteSystemModel).IsEnabled;
            }
            catch { }
            if (!isOnline)
            {
                return "NetworkDeviceOffline";
            }
            if (!isEnabled)
            {
                return "NetworkDevicesDisabled";
            }

            if (!UpgradeConfig.DriverUpgradeEnabled && !UpgradeConfig.FirmwareUpgradeEnabled)
            {
                return "NetworkDevice";
            }

            var localDriverVersion = pi.LocalLatestDriverVersion as SingleDriverVersion;
            var localDriverInfo = pi.LocalDriverInfoEx as LocalDriverInfo;
            var latestDriverVersion = pi.RemoteLatestDriverVersion as SingleDriverVersion;
            var upgradeDriver = false;
            var selectedRemoteSys = (pi.Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo;
            if (latestDriverVersion == null)
            {
                return "NetworkDevice";
            }

            // The local version comes from LocalLatestDriverVersion through DriverVersionComparer;
            // failing that, from LocalDriverInfoEx through CompareVersion on version strings. With
            // neither, no upgrade is flagged.
            upgradeDriver = localDriverVersion != null
                ? new DriverVersionComparer().Compare(localDriverVersion, latestDriverVersion) < 0
                : localDriverInfo != null
                    ? (VersionUtility.CompareVersion(localDriverInfo.Version, latestDriverVersion.Version) < 0)
                    : false;

            if (upgradeDriver && UpgradeConfig.DriverUpgradeEnabled)
            {
                return "NetworkDeviceUpgrading";
            }

            {
                string localDriverVer = string.Empty;
                string remoteDriverVer = string.Empty;
                if (localDriverVersion != null)
                {
                    // The first character of the local version string is dropped before it is
                    // compared with the remote system's TargetDriverVersion, so a string such as
                    // "v2.1.0" is compared as "2.1.0".
                    localDriverVer = localDriverVersion?.Version.Substring(1);
                }
                else if (localDriverInfo != null)
                {
                    localDriverVer = localDriverInfo?.Version.Substring(1);
                }

                if (selectedRemoteSys != null)
                {
                    if (!string.IsNullOrWhiteSpace(selectedRemoteSys?.TargetDriverVersion?.ToString()))
                    {
                        remoteDriverVer = selectedRemoteSys.TargetDriverVersion.ToString();
                    }
                }

                if (!string.IsNullOrWhiteSpace(localDriverVer) && !string.IsNullOrWhiteSpace(remoteDriverVer) && UpgradeConfig.DriverUpgradeEnabled)
                {
                    // Reached when the version targeted on the remote system is older than the
                    // local one, for example target 2.0.0 against local 2.1.0.
                    if (VersionUtility.CompareVersion(remoteDriverVer, localDriverVer) < 0)
                    {
                        var driverName = string.Empty;
                        try
                        {
                            var localDVersion = pi.LocalDriverInfo as DriverVersionsData;
                            var localDInfo = pi.LocalDriverInfoEx as LocalDriverInfo;
                            driverName = localDVersion == null ? localDInfo == null ? string.Empty : localDInfo.LocalName : localDVersion.Name;
                        }
                        catch { }

                        if (!string.IsNullOrWhiteSpace(driverName))
                        {
                            var searchPath = string.Empty;
                            // Fixed drives are scanned in order, and the first whose hardware
                            // folder yields a match for the driver name supplies searchPath.
                            var drives = DriveInfo.GetDrives();
                            foreach (var drive in drives)
                            {
                                if (drive.DriveType != DriveType.Fixed)
                                    continue;
                                if (Directory.Exists(drive.Name + @"SeeSharp\ZALBERIO\Hardware"))
                                {
                                    searchPath = BELDEVIA.Util.Utility.FindFolderPath(drive.Name + @"SeeSharp\ZALBERIO\Hardware", driverName);
                                    if (!string.IsNullOrWhiteSpace(searchPath))
                                        break;
                                }
                            }

                            var validDriverFiles = string.IsNullOrWhiteSpace(searchPath) ? null : Directory.GetFiles(searchPath + @"\driver\DDA", "*.tar.gz", SearchOption.AllDirectories);
                            if (validDriverFiles != null && validDriverFiles.Length > 0)
                            {
                                foreach (var f in validDriverFiles)
                                {
                                    if (f.Contains(localDriverVer))
                                    {
                                        break;
                                    }
                                }
                            }
                            // This point is reached only with a non-blank driver name, and
                            // localDriverVer is already non-blank from the check above, so the
                            // icon becomes NetworkDeviceUpgrading.
                            if (!string.IsNullOrWhiteSpace(localDriverVer))
                            {
                                return "NetworkDeviceUpgrading";
                            }
                        }
                    }
                }
                else if (string.IsNullOrWhiteSpace(localDriverVer) && !string.IsNullOrWhiteSpace(remoteDriverVer) && (localDriverVersion == null && localDriverInfo == null))
                {
                    return "NetworkDeviceUpgrading";
                }


                var localFirwareInfos = (DeviceController.Instance.View as IDeviceView).LocalFirmwareInfos;
                var selectedFDModel = selectedRemoteSys?.Tag1 as GallaDorDeviceModel;
                // Firmware is compared only for a connected GallaDor model, with firmware upgrades
                // enabled and a local firmware list loaded.
                if (localFirwareInfos != null && selectedFDModel != null && selectedFDModel.Connected && UpgradeConfig.FirmwareUpgradeEnabled)
                {
                    var existFirmVersion = Utility.ToInt32(selectedFDModel.FWREV, false);
                    var hw = Utility.GetInt(selectedFDModel.HWREV);
                    // A firmware file matches on VID, PID and a hardware model containing "DDA",
                    // and its revision list must contain hw. A hw whose upper 16 bits are 0x0003
                    // also matches on its lower 16 bits: 0x00030005 matches a list holding 5.
                    var compatibleFirmInfos = localFirwareInfos.FindAll(t =>
                        {
                            return t.Info.TargetVID == selectedFDModel.VID &&
                            t.Info.TargetPID == selectedFDModel.PID &&
                            t.Info.TargerHWModel.Contains("DDA") &&
                            (t.Info.TargetHWRev.Contains(hw) || ((hw & 0xFFFF0000) == 0x00030000 && t.Info.TargetHWRev.Contains(hw & 0xFFFF)));
                        });
                    if (compatibleFirmInfos != null && compatibleFirmInfos.Count > 0)
                    {
                        // A linear scan keeps the highest Rev, and the first on ties: revisions 3,
                        // 7 and 5 give 7, so a device at revision 6 shows the upgrade icon.
                        var firmVersion = compatibleFirmInfos[0].Info.Rev;
                        var latestFirmware = compatibleFirmInfos[0];
                        for (int ii = 1; ii < compatibleFirmInfos.Count; ii++)
                        {
                            if (compatibleFirmInfos[ii].Info.Rev > latestFirmware.Info.Rev)
                            {
                                latestFirmware = compatibleFirmInfos[ii];
                            }
                        }
                        firmVersion = latestFirmware.Info.Rev;
                        if (existFirmVersion < firmVersion)
                        {
                            return "NetworkDeviceUpgrading";
                        }
                    }


                }
            }

            return "NetworkDevice";
        }

        /// <summary>
        /// Picks the icon for a LowcostUSB peripheral. A tag that is not a JYUSBDeviceModel shows
        /// the plain icon, and a disconnected device shows the disconnected one. Otherwise an older
        /// driver, then an older firmware revision, gives the upgrade icon, and everything else
        /// shows the plain icon.
        /// </summary>
        private string GetLowcostUSBIconString(DeviceNode node, PeripheralInfo pi)
        {
            var jyusbDM = pi.Tag is JYUSBDeviceModel ? pi.Tag as JYUSBDeviceModel : null;
            if (jyusbDM == null)
            {
                return "Peripheral_USB";
            }
            {
                var isConnected = true;
                // A failing read of Connected leaves the device counted as connected.
                try
                {
                    isConnected = jyusbDM.Connected;
                }
                catch { }
                if (!isConnected)
                {
                    return "Peripheral_USB_Disconnected";
                }
            }
            if (!UpgradeConfig.DriverUpgradeEnabled && !UpgradeConfig.FirmwareUpgradeEnabled)
            {
                return "Peripheral_USB";
            }
            var localDriverVersion = pi.LocalLatestDriverVersion as SingleDriverVersion;
            var localDriverInfo = pi.LocalDriverInfoEx as LocalDriverInfo;
            var latestDriverVersion = pi.RemoteLatestDriverVersion as SingleDriverVersion;
            var upgradeDriver = false;
            // The driver is compared only when driver upgrades are enabled and a latest remote
            // version exists. The local source is chosen as in GetDDAIconString.
            if (UpgradeConfig.DriverUpgradeEnabled && latestDriverVersion != null)
            {
                upgradeDriver = localDriverVersion != null
                    ? new DriverVersionComparer().Compare(localDriverVersion, latestDriverVersion) < 0
                    : localDriverInfo != null
                        ? (VersionUtility.CompareVersion(localDriverInfo.Version, latestDriverVersion.Version) < 0)
                        : false;
            }
            if (upgradeDriver)
            {
                return "Peripheral_USB_Upgrade";
            }

            if (UpgradeConfig.FirmwareUpgradeEnabled)
            {
                var localFirmwareInfos = (DeviceController.Instance.View as IDeviceView).LocalFirmwareInfos;
                // The firmware list must be loaded even though the comparison reads
                // pi.LatestAvailableFirmware. FWREV is parsed here with true as the second
                // argument, while the GallaDor paths pass false.
                if (localFirmwareInfos != null && jyusbDM != null && jyusbDM.Connected)
                {
                    int localFirmVer = Utility.ToInt32(jyusbDM.FWREV, true);
                    if (pi.LatestAvailableFirmware != null)
                    {
                        var latestFirmVer = (pi.LatestAvailableFirmware as LowcostUSBFirmwareFileInfo).Info.Rev;
                        if (localFirmVer < latestFirmVer)
                        {
                            return "Peripheral_USB_Upgrade";
                        }
                    }
                }
                return "Peripheral_USB";
            }
            else
            {
                return "Peripheral_USB";
            }
        }

        /// <summary>
        /// Chooses the icon for a local peripheral. A LowcostUSB flag overrides everything else. A
        /// GallaDor device with a blank model, or one ending in "-", gets a warning icon. NoDriver
        /// comes next. After that the model prefix decides the family: PXI, or any device under a
        /// chassis, then PCI, then any model containing "USB". Everything else shows
        /// DeviceConnected. The returned keys must match the imgList key names.
        /// </summary>
        private string GetPeriperalIconString(DeviceNode node, PeripheralInfo pi)
        {
            // A row without PeripheralInfo shows the plain PXI icon.
            if (pi == null) return "PeripheralPXI";

            // The flag test uses a mask, so Standard|LowcostUSB is routed to the USB method just
            // as LowcostUSB alone is.
            if ((pi.Type & PeripheralType.LowcostUSB) == PeripheralType.LowcostUSB)
            {
                return GetLowcostUSBIconString(node, pi);
            }


            var fdm = pi.Tag as GallaDorDeviceModel;

            if ((pi.Type & PeripheralType.GallaDor) == PeripheralType.GallaDor)
            {
                if (fdm == null) return "PeripheralPXI";
                // A GallaDor model that is null, empty or ends in "-" gets a warning icon: PXI
                // when the peripheral model contains "PXI", and PCI otherwise, which includes a
                // null model.
                if (fdm.Model == null || fdm.Model == string.Empty || fdm.Model.EndsWith("-"))
                {
                    if (pi.Model != null && pi.Model.Contains("PXI"))
                        return "Peripheral_PXI_Warning";
                    else
                        return "Peripheral_PCI_Warning";
                }
            }
            var ndm = pi.Tag as PCIDeviceInfo;
            // A NoDriver peripheral whose tag is not a PCIDeviceInfo gets the generic no-driver
            // icon; otherwise its model picks PXI or PCI.
            if ((pi.Type & PeripheralType.NoDriver) == PeripheralType.NoDriver)
            {
                if (ndm == null) return "NoDriverDeviceConnected";
                {
                    if (pi.Model.Contains("PXI"))
                        return "NoDriverPeripheralPXI";
                    else
                        return "NoDriverPeripheralPCI";
                }
            }
            // A device directly under a chassis node takes the PXI icons even when its model does
            // not start with "PXI".
            if (pi.Model.StartsWith("PXI") || node.ParentNode.Type == NodeType.Chassis)
            {
                // The driver comparison needs a local version from one of the two sources and a
                // remote latest version. It runs only for GallaDor devices and only while driver
                // upgrades are enabled.
                if ((pi.LocalLatestDriverVersion != null || pi.LocalDriverInfoEx != null) && pi.RemoteLatestDriverVersion != null)
                {
                    // Only a GallaDor device reaches the connection and driver checks; any other
                    // type goes straight on to the firmware step below.
                    if ((pi.Type & PeripheralType.GallaDor) == PeripheralType.GallaDor)
                    {
                        if (fdm == null) return "PeripheralPXI";
                        if (!fdm.Connected) return "Peripheral_PXI_Disconnected";
                        if (UpgradeConfig.DriverUpgradeEnabled)
                        {
                            var newDriverVersion = pi.RemoteLatestDriverVersion as SingleDriverVersion;
                            var isDriverUpgrade = false;
                            if (pi.LocalLatestDriverVersion != null)
                            {
                                var drvVerComparer = new DriverVersionComparer();
                                var drvInfo = pi.LocalLatestDriverVersion as SingleDriverVersion;
                                isDriverUpgrade = drvVerComparer.Compare(drvInfo, newDriverVersion) < 0;
                            }
                            else
                            {
                                // Without LocalLatestDriverVersion, the outer condition guarantees
                                // LocalDriverInfoEx is set, so its version string is compared
                                // instead.
                                isDriverUpgrade = VersionUtility.CompareVersion((pi.LocalDriverInfoEx as LocalDriverInfo).Version, newDriverVersion.Version) < 0;
                            }
                            if (isDriverUpgrade)
                                return "PeripheralPXI_Upgrade";
                        }
                    }
                }
                else
                {
                    // Without version data, only the connection state of a GallaDor device is
                    // checked before firmware.
                    if ((pi.Type & PeripheralType.GallaDor) == PeripheralType.GallaDor)
                    {
                        if (fdm == null) return "PeripheralPXI";
                        if (!fdm.Connected) return "Peripheral_PXI_Disconnected";
                    }
                }
                // Firmware is compared only when a GallaDor model is attached. An upgrade is
                // flagged when the latest available Rev is above the device's FWREV.
                if (fdm == null) return "PeripheralPXI";
                // FWREV is parsed with false as the second argument. A FWREV that parses to 4
                // against a latest Rev of 5 gives PeripheralPXI_Upgrade.
                var existFirmVersion = Utility.ToInt32(fdm.FWREV, false);

                if (UpgradeConfig.FirmwareUpgradeEnabled
                        && pi.LatestAvailableFirmware != null
                        && (pi.LatestAvailableFirmware as FirmwareFileInfo).Info.Rev > existFirmVersion)
                {
                    return "PeripheralPXI_Upgrade";
                }
                else
                {
                    return "PeripheralPXI";
                }
            }
            // PCI models follow the PXI rules step for step, returning the PCI keys.
            if (pi.Model.StartsWith("PCI"))
            {
                if ((pi.LocalLatestDriverVersion != null || pi.LocalDriverInfoEx != null) && pi.RemoteLatestDriverVersion != null)
                {
                    if ((pi.Type & PeripheralType.GallaDor) == PeripheralType.GallaDor)
                    {
                        if (fdm == null) return "PeripheralPCI";
                        if (!fdm.Connected) return "Peripheral_PCI_Disconnected";
                        if (UpgradeConfig.DriverUpgradeEnabled)
                        {
                            var newDriverVersion = pi.RemoteLatestDriverVersion as SingleDriverVersion;
                            var isDriverUpgrade = false;
                            if (pi.LocalLatestDriverVersion != null)
                            {
                                var drvVerComparer = new DriverVersionComparer();
                                var drvInfo = pi.LocalLatestDriverVersion as SingleDriverVersion;
                                isDriverUpgrade = drvVerComparer.Compare(drvInfo, newDriverVersion) < 0;
                            }
                            else
                            {
                                isDriverUpgrade = VersionUtility.CompareVersion((pi.LocalDriverInfoEx as LocalDriverInfo).Version, newDriverVersion.Version) < 0;
                            }
                            if (isDriverUpgrade)
                                return "PeripheralPCI_Upgrade";
                        }
                    }
                }
                else
                {
                    if ((pi.Type & PeripheralType.GallaDor) == PeripheralType.GallaDor)
                    {
                        if (fdm == null) return "PeripheralPCI";
                        if (!fdm.Connected) return "Peripheral_PCI_Disconnected";
                    }
                }
                if (fdm == null) return "PeripheralPCI";
                var existFirmVersion = Utility.ToInt32(fdm.FWREV, false);

                if (UpgradeConfig.FirmwareUpgradeEnabled
                    && pi.LatestAvailableFirmware != null
                    && (pi.LatestAvailableFirmware as FirmwareFileInfo).Info.Rev > existFirmVersion)
                {
                    return "PeripheralPCI_Upgrade";
                }
                else
                {
                    return "PeripheralPCI";
                }

            }
            // USB models go through the same steps with the USB keys, except that the connection
            // checks in the driver branch run without the GallaDor flag test.
            if (pi.Model.Contains("USB"))
            {
                if ((pi.LocalLatestDriverVersion != null || pi.LocalDriverInfoEx != null) && pi.RemoteLatestDriverVersion != null)
                {
                    if (fdm == null) return "Peripheral_USB";
                    if (!fdm.Connected) return "Peripheral_USB_Disconnected";
                    if (UpgradeConfig.DriverUpgradeEnabled)
                    {
                        var newDriverVersion = pi.RemoteLatestDriverVersion as SingleDriverVersion;
                        var isDriverUpgrade = false;
                        if (pi.LocalLatestDriverVersion != null)
                        {
                            var drvVerComparer = new DriverVersionComparer();
                            var drvInfo = pi.LocalLatestDriverVersion as SingleDriverVersion;
                            isDriverUpgrade = drvVerComparer.Compare(drvInfo, newDriverVersion) < 0;
                        }
                        else
                        {
                            isDriverUpgrade = VersionUtility.CompareVersion((pi.LocalDriverInfoEx as LocalDriverInfo).Version, newDriverVersion.Version) < 0;
                        }
                        if (isDriverUpgrade)
                            return "Peripheral_USB_Upgrade";
                    }
                }
                else
                {
                    if ((pi.Type & PeripheralType.GallaDor) == PeripheralType.GallaDor)
                    {
                        if (fdm == null) return "Peripheral_USB";
                        if (!fdm.Connected) return "Peripheral_USB_Disconnected";
                    }
                }
                if (fdm == null) return "Peripheral_USB";
                var existFirmVersion = Utility.ToInt32(fdm.FWREV, false);

                if (UpgradeConfig.FirmwareUpgradeEnabled
                    && pi.LatestAvailableFirmware != null
                    && (pi.LatestAvailableFirmware as FirmwareFileInfo).Info.Rev > existFirmVersion)
                {
                    return "Peripheral_USB_Upgrade";
                }
                else
                {
                    return "Peripheral_USB";
                }
            }
            // Models matching none of the prefixes above show the generic connected-device icon.
            return "DeviceConnected";
        }

        private delegate void DelegateExpandNode(DeviceNode node);
        /// <summary>
        /// Applies func to the node first and then to each descendant, depth first, in child order.
        /// </summary>
        private void DoProcessingForAllDeviceNode(DeviceNode node, DelegateExpandNode func)
        {
            func(node);
            if (node.Child != null && node.Child.Count > 0)
            {
                foreach (var n in node.Child)
                {
                    DoProcessingForAllDeviceNode(n, func);
                }
            }
        }

        /// <summary>
        /// 在设备树中选定某个节点，该节点的 InternalUID 与给定值匹配。
        /// </summary>
        /// <param name="node">父节点。</param>
        /// <param name="internalUID">要选择节点的 InternalUID</param>
        /// <returns></returns>
        private bool FindAndSelectNode(DeviceNode node, string internalUID)
        {
            // The search is depth-first, and the first match is selected and stops it.
            if (node.InternalUID == internalUID)
            {
                // Selecting the node raises SelectedIndexChanged, which then shows or updates the
                // detail view for it.
                tvDevices.SelectedObject = node;
                return true;
            }
            if (node.Child != null && node.Child.Count > 0)
            {
                foreach (var n in node.Child)
                {
                    if (FindAndSelectNode(n, internalUID))
                    {
                        return true;
                    }
                }
                // With no matching descendant the selection is left untouched.
                return false;
            }
            else
                return false;
        }

        #endregion

        private void cmsAddRemoteDevice_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Toggles whether a networked device is enabled and saves the disabled UUID list.
        /// Disabling asks for confirmation and enabling does not. Declining leaves the flag
        /// unchanged, but the list is still written back. The tree is not refreshed here, so the
        /// icon changes on the node's next refresh.
        /// </summary>
        private void tsmEnableDDA_Click(object sender, EventArgs e)
        {
            if (tvDevices.SelectedObjects != null && tvDevices.SelectedObjects.Count == 1)
            {
                DeviceNode selectedNode = tvDevices.SelectedObjects[0] as DeviceNode;
                if (selectedNode.Type == NodeType.JYDDADevice &&
                            selectedNode.Tag is PeripheralInfo &&
                            (selectedNode.Tag as PeripheralInfo).Tag != null &&
                            (selectedNode.Tag as PeripheralInfo).Tag is RemoteSystemModel &&
                            ((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo != null &&
                            (((selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 != null)
                {
                    var disabledList = Utility.GetDDADisabledDeviceList();
                    var rsm = (selectedNode.Tag as PeripheralInfo).Tag as RemoteSystemModel;
                    if (rsm.IsEnabled && (DialogResult.Yes == MessageBox.Show(this, "Sure to disable this device!", "ZALBERIO Device Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question)))
                    {
                        if (!disabledList.Contains(rsm.UUID))
                        {
                            // The contains check keeps each UUID in the disabled list once.
                            disabledList.Add(rsm.UUID);
                        }
                        rsm.IsEnabled = false;
                    }
                    else if (!rsm.IsEnabled)
                    {
                        if (disabledList.Contains(rsm.UUID))
                        {
                            // RemoveAll drops every copy of the UUID, so a list holding it twice
                            // still enables the device.
                            disabledList.RemoveAll(t => { return t == rsm.UUID; });
                        }
                        rsm.IsEnabled = true;
                    }
                    var filePath = Utility.GetDDADisabledDeviceFilePath();
                    var fileContent = JsonConvert.SerializeObject(disabledList);
                    // The whole list is written as a JSON array, replacing the file's contents.
                    File.WriteAllText(filePath, fileContent);
                }
            }
        }

        /// <summary>
        /// Asks for the chassis's new number and saves it against the chassis's serial number;
        /// the refresh then has the resource manager number the chassis again.
        /// </summary>
        private void tsmManageChassisIndex_Click(object sender, EventArgs e)
        {
            var chassis = (tvDevices.SelectedObject as DeviceNode)?.Tag as ChassisInfo;
            if (chassis == null)
            {
                return;
            }
            // InputBox returns an empty string when the user cancels, and the trimmed input is
            // treated as no change. The prompt is pre-filled with the current number.
            var input = Microsoft.VisualBasic.Interaction.InputBox("New number of chassis \"" + chassis.SN + "\":", "ZALBERIO Device Manager", chassis.Number.ToString()).Trim();
            if (input == string.Empty)
            {
                return;
            }
            int number;
            // Only whole numbers from 1 up are accepted: "3" passes, while "0", "-2" and "abc"
            // show the error and save nothing.
            if (!int.TryParse(input, out number) || number < 1)
            {
                MessageBox.Show(this, "Invalid chassis number: " + input, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            ChassisNumberManager.UpdateChassisNumber(chassis.SN, number.ToString());
            // Requests the same narrow device list update as the PXI chassis dialog, so the tree
            // shows the new number.
            _controller.UpdateDeviceList(false, true, true, true, false, false);
        }
        #region data graduate color
        private void tvDevices_FormatRow(object sender, BrightIdeasSoftware.FormatRowEventArgs e)
        {
        }
        #endregion
    }
}
