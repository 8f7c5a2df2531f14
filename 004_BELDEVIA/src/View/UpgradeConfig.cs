/*
 * Dialog that turns four update checks on or off: driver, firmware, BELDEVIA and GallaDor runtime.
 * Each check is stored in the application config as "True" or "False" under a fixed key. The
 * static properties read those values, so other code can query the settings without opening the
 * dialog. On load, the checkboxes show the current values. OK writes all four back to the config.
 */
using System;
using System.Windows.Forms;
using BELDEVIA.Util;

namespace BELDEVIA.View
{
    /// <summary>
    /// Configure which upgrade checks are enabled
    /// </summary>
    public partial class UpgradeConfig : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UpgradeConfig()
        {
            InitializeComponent();
        }

        #region Handle Events
        /// <summary>
        /// Form load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemConfig_Load(object sender, EventArgs e)
        {
            // Each checkbox starts from its static property, so a key missing from the config
            // shows as checked.
            cbCheckDriverUpgrade.Checked = DriverUpgradeEnabled;
            cbCheckFwUpgrade.Checked = FirmwareUpgradeEnabled;
            cbCheckBELDEVIAUpgrade.Checked = BELDEVIAUpgradeEnabled;
            cbCheckGallaDorUpgrade.Checked = GallaDorUpgradeEnabled;
        }

        /// <summary>
        /// Handle OK button click 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btOK_Click(object sender, EventArgs e)
        {
            // A failure while saving is silently ignored. The dialog still closes with OK, and
            // keys written before the failure keep their new values.
            try
            {
                // bool.ToString gives "True" or "False". Convert.ToBoolean reads either form back,
                // ignoring case.
                Utility.SaveConfigValue(checkDriverUpgrade, cbCheckDriverUpgrade.Checked.ToString());
                Utility.SaveConfigValue(checkFwUpgrade, cbCheckFwUpgrade.Checked.ToString());
                Utility.SaveConfigValue(checkBELDEVIAUpgrade, cbCheckBELDEVIAUpgrade.Checked.ToString());
                Utility.SaveConfigValue(checkGallaDorUpgrade, cbCheckGallaDorUpgrade.Checked.ToString());
            }
            catch
            {
            }
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Config key names, shared by the saving code and the getters. Renaming one loses any
        /// value already stored under the old key.
        /// </summary>
        private const string checkDriverUpgrade = "DriverUpgradeEnabled";
        private const string checkFwUpgrade = "FirmwareUpgradeEnabled";
        private const string checkBELDEVIAUpgrade = "BELDEVIAUpgradeEnabled";
        private const string checkGallaDorUpgrade = "GallaDorUpgradeEnabled";

        //Utility
        public static bool DriverUpgradeEnabled
        {
            // A missing value, or one that cannot be read or parsed (text other than true or
            // false), counts as enabled.
            get
            {
                try
                {
                    return Convert.ToBoolean(Utility.GetConfigValue(checkDriverUpgrade) ?? bool.TrueString);
                }
                catch
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Same default-to-enabled rule as DriverUpgradeEnabled, for the firmware key.
        /// </summary>
        public static bool FirmwareUpgradeEnabled
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(Utility.GetConfigValue(checkFwUpgrade) ?? bool.TrueString);
                }
                catch
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Same default-to-enabled rule, for the BELDEVIA key.
        /// </summary>
        public static bool BELDEVIAUpgradeEnabled
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(Utility.GetConfigValue(checkBELDEVIAUpgrade) ?? bool.TrueString);
                }
                catch
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Same default-to-enabled rule, for the GallaDor runtime key.
        /// </summary>
        public static bool GallaDorUpgradeEnabled
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(Utility.GetConfigValue(checkGallaDorUpgrade) ?? bool.TrueString);
                }
                catch
                {
                    return true;
                }
            }
        }
        #endregion
    }
}
