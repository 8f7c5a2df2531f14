/*
 * Declares the contracts that controllers use to drive views. Each contract derives from IView,
 * which ties a view to its Form, its title and its owning controller. Device views add busy
 * marking, tree refresh and catalogues of local drivers and firmware. The main view adds docking,
 * dialogs and the two software-status setters that MainController calls. The upgrade view carries
 * the target device, remote login and local driver path, with UpgradeType choosing the operation.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BELDEVIA.Model;
using BELDEVIA.VersionManage.Data;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.Controller
{
    /// <summary>
    /// Controller is settable so a view can be linked back to whichever BaseController owns it.
    /// </summary>
    interface IView
    {
        string Title { get; set; }
        Form Form { get; }
        void Close();
        BaseController Controller { get; set; }
    }

    interface IChassisInfoView : IView
    {
        ChassisInfo Info { get; set; }
    }

    interface IDeviceView : IView
    {
        void ShowDockViewForm(DeviceNode node);
        void SetBusy(DeviceNode busyNode, bool isBusy);
        void ResumeTreeDisplay(bool reset);
        void SetDeviceTreeObject(object[] obj);
        /// <summary>
        /// Reports two selection states through ref flags instead of a return value, so the caller
        /// must pass initialized variables.
        /// </summary>
        void GetDevieTreeSelectedStatus(ref bool isLocalSelected, ref bool isRemoteSelected);
        void RefreshDeviceTree();
        void DeselectAllNode();
        void RefreshObject(object obj);
        void ShowMessageBox(string displayInfo);
        List<DriverVersionsData> LocalDriverVersions { get; set; }
        Dictionary<string, LocalDriverInfo> LocalDriverInfoEx { get; set; }
        List<FirmwareFileInfo> LocalFirmwareInfos { get; set; }
        List<LowcostUSBFirmwareFileInfo> LocalLowcostUSBFirmwareInfos { get; set; }
        string GallaDorVersion { get; set; }
    }

    interface IInfoView : IView
    {
        InfoType ViewType { get; set; }
    }

    interface IMainView : IView
    {
        Form DockViewForm { get; set; }
        void ShowDockViewForm(DockContent content);
        DialogResult ShowDialogForm(Form f);
        void SetRefreshStatus(bool isBusy);
        /// <summary>
        /// MainController passes the release's download URL, text built by GetTipsMsg, and 2000 for
        /// delayms.
        /// </summary>
        void ShowSoftwareUpdateTips(string downloadUrl, string msg, int delayms);
        void SetGallaDorRuntimeStatus(string msg, bool isCritical);
        void SetBELDEVIAStatus(string msg, bool isCritical);
    }

    interface ISystemConfigView : IView
    {
        void SetBusy(bool busy);
    }

    interface IPeripheralGeneralInfoView : IView
    {
        void UpdateInfo(DeviceNode node);
    }

    interface IPeripheralGallaDorInfoView : IView
    {
        InfoType ViewType { get; set; }
        void UpdateInfo(DeviceNode node);
    }

    interface IPeripheralSeeSharpView : IView
    {
        InfoType ViewType { get; set; }
        void UpdateInfo(DeviceNode node);
    }

    interface IPeripheralRemoteDeviceView : IView
    {
        InfoType ViewType { get; set; }
        void UpdateInfo(DeviceNode node);
    }

    interface IEBDSystemModuleInfoView : IView
    {
        void UpdateInfo(DeviceNode node);
    }

    interface IDDAInfoView : IView
    {
        void UpdateInfo(DeviceNode node);
    }

    interface IRemoteSytemInfoView : IView
    {
    }

    interface IUpgradeView : IView
    {
        object PeripheralInfo { get; set; }
        UpgradeType UpgradeType { get; set; }
        string RemoteIpAddress { get; set; }
        string RemoteUser { get; set; }
        string RemotePasswd { get; set; }
        string LocalDriverPath { get; set; }
    }

    /// <summary>
    /// Chooses which kind of item an info view shows through its ViewType property.
    /// </summary>
    enum InfoType
    {
        Chassis = 0,
        SystemModule = 1,
        Peripheral = 2,
    }

    /// <summary>
    /// NotSet is 0, the enum's default, so an UpgradeType that was never assigned reads as NotSet.
    /// </summary>
    enum UpgradeType
    {
        NotSet = 0,
        UpgradeDriver = 1,
        UpgradeLocalDriver = 2,
        UpgradeRemoteDriver = 3,
        UpgradeFirmware = 4,
        InstallDriver = 5,
        InstallGallaDorRuntime = 6,
        UpgradeGallaDorRuntime = 7,
        ManualUpgradeFirmware = 8,
    }
}
