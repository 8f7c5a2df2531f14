/*
 * Drives the main window and checks whether newer releases of GallaDorRuntime and BELDEVIA exist.
 * UpdateSoftwareInfo first refreshes the release catalogue held by SoftwareManager on a background
 * task. After the await it reads the installed runtime version and this assembly's version, finds
 * each one in its catalogue entry, and asks GetUpdateVersion which release to recommend. A
 * recommended release updates the main view's status line, and a critical one also shows a
 * download tip whose text GetTipsMsg builds. The two IsCritical flags are public and are reset
 * just before each product's check.
 */
using BELDEVIA.Model;
using BELDEVIA.Util;
using BELDEVIA.VersionManage;
using BELDEVIA.View;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace BELDEVIA.Controller
{
    class MainController : BaseController
    {
        /// <summary>
        /// Written through a ref argument by GetUpdateVersion during UpdateSoftwareInfo. The value
        /// from an earlier run is kept when the product is missing from the catalogue or its
        /// installed version is not listed.
        /// </summary>
        public bool GallaDorRuntimeIsCritical = false;
        public bool BELDEVIAIsCritical = false;


        public MainController()
        {
            // Uses the shared Mainview instance rather than building a new view, so every
            // MainController drives the same window.
            View = BELDEVIA.View.Mainview.Instance;
        }


        #region Properties
        public override IView View { get; set; }
        public override BaseModel Model { get; set; }
        #endregion

        public void ShowInfo(TreeNode tn)
        {
        }

        #region Software Update
        private string GallaDorRuntimeVersion { get; set; }
        private string BELDEVIAVersion { get; set; }
        public SoftwareVersion GallaDorRuntimeCurrentVersion { get; set; }
        public SoftwareVersion GallaDorRuntimeUpdateVersion { get; set; }
        public SoftwareVersion BELDEVIACurrentVersion { get; set; }
        public SoftwareVersion BELDEVIAUpdateVersion { get; set; }
        /// <summary>
        /// Typed access to View that the status and tip calls below go through. It returns null if
        /// View is not a Mainview.
        /// </summary>
        private Mainview MainViewInstance { get => View as Mainview; }

        /// <summary>
        /// Because the method is async void, exceptions thrown after the await cannot be caught by
        /// the caller and surface on the synchronization context instead. The catalogue refresh
        /// must finish before SoftwareInfos is read, which is why the lookups come after the await.
        /// </summary>
        public async void UpdateSoftwareInfo()
        {
            await System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                SoftwareManager.UpdateVersion();
            });
            
            // update driver version infos
            GallaDorRuntimeVersion = DriverManager.GetGallaDorRuntimeVersion();
            var BELDEVIAVersionTemp = Assembly.GetExecutingAssembly().GetName().Version;
            BELDEVIAVersion = string.Format("{0}.{1}.{2}", BELDEVIAVersionTemp.Major, BELDEVIAVersionTemp.Minor, BELDEVIAVersionTemp.Build);

            // Check GallaDorRuntime upgrade status
            if(UpgradeConfig.GallaDorUpgradeEnabled && SoftwareManager.SoftwareInfos != null 
                && SoftwareManager.SoftwareInfos.ContainsKey("GallaDorRuntime"))
            {
                // Find returns the first catalogue entry whose version compares equal to the
                // installed one. If the installed version is not listed, the result is null and no
                // update is offered for this product.
                GallaDorRuntimeCurrentVersion = SoftwareManager.SoftwareInfos["GallaDorRuntime"].Versions.Find(
                   s => VersionUtility.CompareVersion(s.Version, GallaDorRuntimeVersion) == 0
                   );
                if (GallaDorRuntimeCurrentVersion != null)
                {
                    GallaDorRuntimeIsCritical = false;
                    GallaDorRuntimeUpdateVersion = GetUpdateVersion(SoftwareManager.SoftwareInfos["GallaDorRuntime"].Versions, GallaDorRuntimeCurrentVersion, ref GallaDorRuntimeIsCritical);
                    if (GallaDorRuntimeUpdateVersion != null)
                    {
                        // Only a critical result opens the download tip, with 2000 passed as its
                        // delay. A non-critical update only changes the status text.
                        if(GallaDorRuntimeIsCritical)
                        {
                            MainViewInstance.ShowSoftwareUpdateTips(
                                GallaDorRuntimeUpdateVersion.DownloadUrl,
                                GetTipsMsg("GallaDorRuntime", GallaDorRuntimeCurrentVersion, GallaDorRuntimeUpdateVersion), 2000);
                        }
                        MainViewInstance.SetGallaDorRuntimeStatus("GallaDorRuntime " + GallaDorRuntimeUpdateVersion.Version + " is available", GallaDorRuntimeIsCritical);
                    }
                }
            }
            
            // Check BELDEVIA upgrade status
            if (UpgradeConfig.BELDEVIAUpgradeEnabled && SoftwareManager.SoftwareInfos != null
                && SoftwareManager.SoftwareInfos.ContainsKey("BELDEVIA"))
            {
                // Same lookup as for the runtime, keyed by "BELDEVIA" and matched against the
                // three-part assembly version built above.
                BELDEVIACurrentVersion = SoftwareManager.SoftwareInfos["BELDEVIA"].Versions.Find(
                   s => VersionUtility.CompareVersion(s.Version, BELDEVIAVersion) == 0
                   );
                if (BELDEVIACurrentVersion != null)
                {
                    BELDEVIAIsCritical = false;
                    BELDEVIAUpdateVersion = GetUpdateVersion(SoftwareManager.SoftwareInfos["BELDEVIA"].Versions, BELDEVIACurrentVersion, ref BELDEVIAIsCritical);
                    if (BELDEVIAUpdateVersion != null)
                    {
                        if (BELDEVIAIsCritical)
                        {
                            MainViewInstance.ShowSoftwareUpdateTips(
                                BELDEVIAUpdateVersion.DownloadUrl,
                                GetTipsMsg("BELDEVIA", BELDEVIACurrentVersion, BELDEVIAUpdateVersion), 2000);
                        }
                        MainViewInstance.SetBELDEVIAStatus("BELDEVIA " + BELDEVIAUpdateVersion.Version + " is available", BELDEVIAIsCritical);
                    }
                }
            }
        }
    
        /// <summary>
        /// The opening sentence depends first on whether the current release is marked faulty, and
        /// only then on whether the update is important. For example, a faulty 1.2.0 with update
        /// 1.3.0 yields "The current version of X is faultness. We strongly suggest upgrading to
        /// 1.3.0", followed by the release notes and the prompt to click Yes.
        /// </summary>
        public string GetTipsMsg(string softwareName, SoftwareVersion currentVersion, SoftwareVersion updateVersion)
        {
            // Get different messgaes by different Critical levels.
            string msg = "";
            if (currentVersion.IsFaultiness)
                msg = msg + "The current version of " + softwareName + " is faultness. " +
                "We strongly suggest upgrading to " + updateVersion.Version + "\r\n";
            else if (updateVersion.IsImportant)
                msg = msg + updateVersion.Version + " of " + softwareName +" is available for upgradation. " +
                "The new version is an important version, we strongly suggest upgrading.\r\n";
            else
                msg = msg + "The new version " + updateVersion.Version + " of "+ softwareName +" is available for upgradation.\r\n";

            // Add releasenotes messages
            msg = msg + "Release notes for " + updateVersion.Version + ":\r\n" +
                updateVersion.ReleaseNotes + "\r\n";

            msg = msg + "Please click \"Yes\" button to download installer of new version.";
            return msg;
        }


        /// <summary>
        /// Picks the last match in list order, so the result is the highest version only if
        /// allVersions is sorted ascending. Example: the current version is 1.2.0 and not faulty,
        /// and the list is [1.2.0, 1.3.0 important, 1.4.0]. Only 1.3.0 is both higher and
        /// important, so it is returned with isCritical true even though 1.4.0 exists.
        /// </summary>
        private SoftwareVersion GetUpdateVersion(List<SoftwareVersion> allVersions, SoftwareVersion currentVersion, ref bool isCritical)
        {
            // The flag is cleared first so every path that returns null or a plain higher version
            // reports non-critical.
            isCritical = false;
            if (!currentVersion.IsFaultiness)
            {
                // If current version not a faultiness version, Find a higher important version.
                // if not found, Find a higher version.
                var criticalVersions = allVersions.FindAll(s => VersionUtility.CompareVersion(s.Version, currentVersion.Version) > 0 && s.IsImportant);
                if (criticalVersions == null || criticalVersions.Count == 0) // Not found critical version, find the highest versions
                {
                    var allHigherVersions = allVersions.FindAll(s => VersionUtility.CompareVersion(s.Version, currentVersion.Version) > 0);
                    if (allHigherVersions == null || allHigherVersions.Count == 0)  // Current version is the highest version.
                    {
                        return null;
                    }
                    return allHigherVersions[allHigherVersions.Count - 1];  // Return the highest version.
                }
                else // Found a high critical version, return the highest one version.
                {
                    isCritical = true;
                    return criticalVersions[criticalVersions.Count - 1];
                }
            }
            else
            {
                // If current version is a faultiness version, Find a higher not faultiness version.
                // if not found, Find a higher version.
                var nonfaultynessCritialVersions = allVersions.FindAll(s => VersionUtility.CompareVersion(s.Version, currentVersion.Version) > 0 && s.IsFaultiness == false);
                if (nonfaultynessCritialVersions == null || nonfaultynessCritialVersions.Count == 0) // Not found nonfaultyness version, find the highest versions
                {
                    var allHigherVersions = allVersions.FindAll(s => VersionUtility.CompareVersion(s.Version, currentVersion.Version) > 0);
                    if (allHigherVersions == null || allHigherVersions.Count == 0)  // Current version is the highest version.
                    {
                        return null;
                    }
                    return allHigherVersions[allHigherVersions.Count - 1];  // Return the highest version.
                }
                else // Found a high non-faultiness version, return the highest one version.
                {
                    isCritical = true;
                    return nonfaultynessCritialVersions[nonfaultynessCritialVersions.Count - 1];
                }
            }
        }
        #endregion
    }
}
