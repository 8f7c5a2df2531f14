namespace BELDEVIA.View
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Data;
	using System.Linq.Expressions;
	using System.Threading;
	using System.Threading.Tasks;
	using System.ComponentModel;
	using System.Windows.Forms;

	using System.Runtime.InteropServices;
	using Newtonsoft.Json.Linq;
	using Microsoft.Win32;
	using Renci.SshNet;
	using GallaDor.Flash;
	using BELDEVIA.Model;
	using BELDEVIA.Util;
    using BELDEVIA.Controller;
    using BELDEVIA.VersionManage.Data;
    
    using BELDEVIA.Flash;
    using BELDEVIA.UserControls;
	using static BELDEVIA.Flash.CommandPacket;
	using BELDEVIA.VersionManage;

	internal partial class UpgradeView : Form, IUpgradeView, IView
	{
		/// <summary>
		/// Linux path of the per-device JSON config read by GetFlashType; the file name is the VID
		/// and PID as four-digit lower-case hex, so VID 0x1234 and PID 0x5 give "1234_0005.json".
		/// </summary>
		const string LinuxCfgPathFmt = "/etc/GallaDor/DeviceInfo/{0:x4}_{1:x4}.json";
		#region Instance members for updating driver

		#region Data for upgrade information
		/// <summary>
		/// Version data copied from PeripheralInfo in UpgradeView_Shown; the remote latest driver
		/// supplies the target version, download URL and release notes for the driver paths.
		/// </summary>
		SingleDriverVersion _localLastestDrv = null;
		SingleDriverVersion _remoteLasterDrv = null;
		DriverVersionsData _localDriverInfo = null;
		LocalDriverInfo _localDriverInfoEx = null;
		/// <summary>
		/// Typed as object because it can hold either a FirmwareFileInfo or a
		/// LowcostUSBFirmwareFileInfo; its Path, Info.Rev and Info.TargerHWModel properties are
		/// read by reflection.
		/// </summary>
		object _firmwareInfo = null;

		/// <summary>
		/// Runtime version chosen in UpgradeView_Shown; the runtime worker downloads it and the
		/// completion handler names it in failure messages.
		/// </summary>
		SoftwareVersion GallaDorRuntimeLatestVersion = null;

		DriverVersionsData _remoteDriverInfo = null;

		#endregion

		/// <summary>
		/// Set by btAbort_Click on the UI thread and read by the download code on other threads,
		/// hence volatile; it is also passed by reference into the HTTP download helper.
		/// </summary>
		volatile bool _CancelDownload = false;

		#endregion


		#region Properties

		/// <summary>
		/// Maps the view's title onto the form caption.
		/// </summary>
		public String Title
		{
			get
			{
				return Text;
			}
			set
			{
				Text = value;
			}
		}

		public Form Form
		{
			get
			{
				return this;
			}
		}

		public BaseController Controller
		{
			get;
			set;
		}

		/// <summary>
		/// Returns null when Controller is unset or is not an UpgradeController.
		/// </summary>
		private UpgradeController _controller
		{
			get {return (Controller as UpgradeController); }
		}

		/// <summary>
		/// Expected to hold a PeripheralInfo; it may be null only for the two runtime upgrade
		/// types, which UpgradeView_Shown enforces.
		/// </summary>
		public Object PeripheralInfo
		{
			get;
			set;
		}


		public UpgradeType UpgradeType
		{
			get;
			set;
		}

		/// <summary>
		/// Connection details used for the SFTP/SSH driver install, the remote firmware task and
		/// the post-upgrade remote poweroff.
		/// </summary>
		public String RemoteIpAddress
		{
			get;
			set;
		}

		public String RemoteUser
		{
			get;
			set;
		}

		public String RemotePasswd
		{
			get;
			set;
		}

		/// <summary>
		/// Path of a local .tar.gz driver archive; the remote driver path uploads it and reads the
		/// version from its name.
		/// </summary>
		public String LocalDriverPath
		{
			get;
			set;
		}

		#endregion

		public UpgradeView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Running log shown in the detail box; every progress report replaces the box text with
		/// the whole string, so steps append to it rather than send fragments.
		/// </summary>
		string _displayText = string.Empty;
		/// <summary>
		/// Flash chip series chosen by GetFlashType and possibly overridden by the firmware worker;
		/// the value "28F00AP30" selects the BPI task and any other value selects the SPI task.
		/// </summary>
		string _flashType = "";

		/// <summary>
		/// Win32 call used to hide the text caret in the read-only detail box.
		/// </summary>
		[DllImport("user32", EntryPoint = "HideCaret")]
		static extern bool HideCaret(IntPtr hWnd);

		private void DriverUpgradeView_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Entry point of every job: validates the request, asks for confirmation and starts a
		/// worker; each rejection path sets DialogResult to Cancel and closes the form before
		/// returning.
		/// </summary>
		private void UpgradeView_Shown(object sender, EventArgs e)
		{
			// Because && binds tighter than ||, this rejects either an UpgradeType outside the
			// eight handled values, or a null PeripheralInfo for any type other than the two
			// runtime types, which need no peripheral.
			if( UpgradeType != UpgradeType.UpgradeLocalDriver &&
				UpgradeType != UpgradeType.UpgradeRemoteDriver &&
				UpgradeType != UpgradeType.UpgradeDriver &&
				UpgradeType != UpgradeType.UpgradeFirmware &&
				UpgradeType != UpgradeType.InstallDriver &&
				UpgradeType != UpgradeType.UpgradeGallaDorRuntime &&
				UpgradeType != UpgradeType.InstallGallaDorRuntime &&
				UpgradeType != UpgradeType.ManualUpgradeFirmware ||

				(PeripheralInfo == null && UpgradeType != UpgradeType.UpgradeGallaDorRuntime && UpgradeType != UpgradeType.InstallGallaDorRuntime))
			{
				DialogResult = System.Windows.Forms.DialogResult.Cancel;

				Close();

				return;
			}

			// The casts yield null for fields whose source values are of another type, and later
			// code checks several of them for null.
			if (PeripheralInfo != null)
			{
				_localDriverInfo = (PeripheralInfo as PeripheralInfo).LocalDriverInfo as DriverVersionsData;
				_localDriverInfoEx = (PeripheralInfo as PeripheralInfo).LocalDriverInfoEx as LocalDriverInfo;
				_localLastestDrv = (PeripheralInfo as PeripheralInfo).LocalLatestDriverVersion as SingleDriverVersion;
				_remoteLasterDrv = (PeripheralInfo as PeripheralInfo).RemoteLatestDriverVersion as SingleDriverVersion;
				_remoteDriverInfo = (PeripheralInfo as PeripheralInfo).RemoteDriverInfo as DriverVersionsData;
                _firmwareInfo = (PeripheralInfo as PeripheralInfo).LatestAvailableFirmware;
			}

			// Driver branch: resolve a display name for the driver, confirm, then run the driver
			// worker.
			if (UpgradeType == UpgradeType.UpgradeDriver ||
				UpgradeType == UpgradeType.UpgradeRemoteDriver ||
				UpgradeType == UpgradeType.UpgradeLocalDriver ||
				UpgradeType == UpgradeType.InstallDriver)
			{

				// Name comes from the driver version data first, then from the extended local
				// info's RemoteName, else empty.
				string localDrvName = _localDriverInfo == null ? (_localDriverInfoEx == null ? string.Empty : _localDriverInfoEx.RemoteName) : _localDriverInfo.Name;
				// A remote peripheral with no local name takes the name from the remote driver
				// data; otherwise a fresh install takes the driver name matched to the PCI device,
				// which is null if the tag is not a PCIDeviceInfo.
				if (string.IsNullOrWhiteSpace(localDrvName) && (PeripheralInfo as PeripheralInfo).Type == PeripheralType.Remote)
				{
					localDrvName = _remoteDriverInfo.Name;
				}
				else if (UpgradeType == UpgradeType.InstallDriver)
				{
					localDrvName = ((PeripheralInfo as PeripheralInfo).Tag as PCIDeviceInfo)?.MatchedDriverName;
				}

				if(string.IsNullOrEmpty(localDrvName))
				{
					MessageBox.Show(this, "Acquire driver information failed!", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
					Close();
					return;
				}

				// For a remote upgrade the version comes from the archive name: splitting
				// "drv_V1.2.3.tar.gz" on "_V" and ".tar.gz" with empty entries removed gives
				// ["drv", "1.2.3"], and element 1 is "1.2.3".
				string upgradeMsg = (UpgradeType == UpgradeType.UpgradeDriver) ||
					(UpgradeType == UpgradeType.UpgradeLocalDriver)
					? "Are you ready to upgrade driver [ " + localDrvName + " ] to  " + _remoteLasterDrv.Version + " ?"  :
					(UpgradeType == UpgradeType.UpgradeRemoteDriver ?
					 "Are you ready to upgrade remote driver to " + LocalDriverPath.Split(new string[] { "_V", ".tar.gz" }, StringSplitOptions.RemoveEmptyEntries)[1] + " ?" :
					 "Are you ready to install driver [ " + localDrvName + " ]  " + _remoteLasterDrv.Version + " ?"
					);


				if (_remoteLasterDrv != null && !string.IsNullOrWhiteSpace(_remoteLasterDrv.ReleaseNote))
				{
					upgradeMsg += "\r\nRelease Notes:\r\n" + _remoteLasterDrv.ReleaseNote;
				}

				if (MessageBox.Show(this, upgradeMsg, "ZALBERIO Device Manager", MessageBoxButtons.YesNo,
									MessageBoxIcon.Question) == DialogResult.No)
				{
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
					Close();

					return;
				}

				// Work continues in bgwDoDriverUpgrade_DoWork, which branches again on
				// UpgradeType.
				bgwDoDriverUpgrade.RunWorkerAsync();
			}
			else if(UpgradeType == UpgradeType.UpgradeGallaDorRuntime ||  UpgradeType == UpgradeType.InstallGallaDorRuntime)
			{
				string softName = "GallaDorRuntime";
				string GallaDorRuntimeCurrentVersion = DriverManager.GetGallaDorRuntimeVersion();

				// First entry newer than the installed runtime and not flagged faulty; if there is
				// none the job is refused.
				GallaDorRuntimeLatestVersion = VersionManage.SoftwareManager.SoftwareInfos["GallaDorRuntime"].Versions.Find(s => { return VersionUtility.CompareVersion(s.Version, GallaDorRuntimeCurrentVersion) > 0 && (s.IsFaultiness == false); });

				if( null == GallaDorRuntimeLatestVersion) {
					MessageBox.Show(this, "Cannot find " + softName + " V" + GallaDorRuntimeCurrentVersion + " at least.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
					Close();

					return;
				}

				// Steps forward while any non-faulty version newer than the current pick exists.
				// With 1.0 installed and entries 1.1, 1.3, 1.2, the first pick is 1.1, the next
				// step picks 1.3, and the loop stops because nothing is newer than 1.3.
				while(VersionManage.SoftwareManager.SoftwareInfos["GallaDorRuntime"].Versions.Exists(s => { return VersionUtility.CompareVersion(s.Version, GallaDorRuntimeLatestVersion.Version) > 0 && (s.IsFaultiness == false); })) {
					GallaDorRuntimeLatestVersion = VersionManage.SoftwareManager.SoftwareInfos["GallaDorRuntime"].Versions.Find(s => {return VersionUtility.CompareVersion(s.Version, GallaDorRuntimeLatestVersion.Version) > 0; });
				}

				string upgradeMsg = "The BELDEVIA will exit for installing GallaDorRuntime, " + ((UpgradeType == UpgradeType.UpgradeGallaDorRuntime) ? "Are you ready to upgrade [ " + softName + " ] to  " + GallaDorRuntimeLatestVersion.Version + " ?"  : "Are you ready to install [ " + softName + " ]  " + GallaDorRuntimeLatestVersion.Version + " ?");

				if (GallaDorRuntimeLatestVersion != null && !string.IsNullOrWhiteSpace(GallaDorRuntimeLatestVersion.ReleaseNotes))
				{
					upgradeMsg += "\r\nRelease Notes:\r\n" + GallaDorRuntimeLatestVersion.ReleaseNotes;
				}

				if (MessageBox.Show(this, upgradeMsg, "ZALBERIO Device Manager", MessageBoxButtons.YesNo,
									MessageBoxIcon.Warning) == DialogResult.No)
				{
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
					Close();

					return;
				}

				bgwDoDriverUpgrade.RunWorkerAsync();
			}
			else if (UpgradeType == UpgradeType.UpgradeFirmware || UpgradeType == UpgradeType.ManualUpgradeFirmware)
            {
                // Rejected without a message when no firmware was selected or its Path property
                // does not name an existing file.
                if (_firmwareInfo == null || !File.Exists(_firmwareInfo.GetType().GetProperty("Path").GetValue(_firmwareInfo).ToString()))
                {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;

                    Close();

                    return;
                }

                // Reads Info.Rev through reflection and formats it as a firmware version string.
                string strVersion = (_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo)).GetType().GetProperty("Rev").GetValue(_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo)).ToString().ToFirmwareVersionString();
				bool islowcost = _firmwareInfo is LowcostUSBFirmwareFileInfo;
				if (islowcost)
				{
					// Low-cost USB firmware formats the revision differently: it is converted to
					// an int and written as lower-case hex before formatting, so a Rev of 258
					// becomes "102" first.
					strVersion = Convert.ToInt32(_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo).GetType().GetProperty("Rev").GetValue(_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo))).ToString("x").ToLowcostUSBFirmwareVersionString();
				}

				FlexibleMessageBox.FONT = new Font("Segoe UI", 13, FontStyle.Regular, GraphicsUnit.Point, 0);
				


				// A manual upgrade names the target hardware model from the file, since the chosen
				// file may not belong to this device.
				if (UpgradeType == UpgradeType.ManualUpgradeFirmware)
				{
					string targetModel = (_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo)).GetType().GetProperty("TargerHWModel").GetValue(_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo)).ToString();
					if (FlexibleMessageBox.Show(this, $"Critical warning: selecting the wrong firmware may result in the device becoming completely unrecognizable.\r\nPlease select the correct firmware before upgrading.\r\nIf you are unsure how to choose the firmware, please contact ZALBERIO.\r\nAre you ready to upgrade firmware to \"{targetModel}\" V{strVersion} ?", "ZALBERIO Device Manager", MessageBoxButtons.YesNo,
										MessageBoxIcon.Question) == DialogResult.No)
					{
						DialogResult = System.Windows.Forms.DialogResult.Cancel;
						Close();

						return;
					}
				}
				else
				{
					if (FlexibleMessageBox.Show(this, (islowcost ? "" : "The upgradation is not absolutely reliable, because the interface of upgradation is not fully developed by ZALBERIO. \r\nPlease do not interrupt during upgradation, otherwise may cause device failure. \r\n") + "Are you ready to upgrade firmware of \"" + (PeripheralInfo as PeripheralInfo).Model + " " + (PeripheralInfo as PeripheralInfo).Name + "\" to V" + strVersion + " ?", "ZALBERIO Device Manager", MessageBoxButtons.YesNo,
									MessageBoxIcon.Question) == DialogResult.No)
					{
						DialogResult = System.Windows.Forms.DialogResult.Cancel;
						Close();

						return;
					}
				}
				

				// Remote and low-cost USB devices each get their own task; every other peripheral
				// is treated as a flash-based device that needs both an SPI and a BPI task, one of
				// which is used.
				if((PeripheralInfo as PeripheralInfo).Type == PeripheralType.Remote)
				{
					DDATask = new DDAUpgradeTask();
				}
				else if ((PeripheralInfo as PeripheralInfo).Type == PeripheralType.LowcostUSB)
				{
					LowcostUSBTask = new LowcostUSBUpgradeTask(null);
				}
				else 
				{
					SPITask = new GallaDor.Flash.SPI.SPITask(null);
					BPITask = new GallaDor.Flash.BPI.BPITask(null);

                    // The device tag supplies VID, PID and alias name; each task opens its own
                    // handle with them.
                    BELDEVIA.Model.GallaDorDeviceModel galladorInfo = (PeripheralInfo as BELDEVIA.Model.PeripheralInfo).Tag as BELDEVIA.Model.GallaDorDeviceModel;
					// PID/VID verification is turned off for a manual upgrade, where the file may
					// target another model.
					SPITask.VerifyPIDVID = UpgradeType != UpgradeType.ManualUpgradeFirmware;
					SPITask.DeviceHandle =  BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)galladorInfo.VID, (uint)galladorInfo.PID,galladorInfo.AliasName);
					SPITask.VID = (uint)(galladorInfo.VID);
					SPITask.DeviceID = (uint)(galladorInfo.PID);
					BPITask.DeviceHandle = BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)galladorInfo.VID, (uint)galladorInfo.PID, galladorInfo.AliasName);
					BPITask.VID = (uint)(galladorInfo.VID);
					BPITask.DeviceID = (uint)(galladorInfo.PID);
					try
                        {
							BELDEVIA.Util.GallaDorNativeMethods.__test_only__(SPITask.DeviceHandle, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");
							BELDEVIA.Util.GallaDorNativeMethods.__test_only__(BPITask.DeviceHandle, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");
						}
                        catch { }


                    // Sets _flashType from the Linux JSON config or the Windows registry, which
                    // decides which task receives the registry path.
                    GetFlashType(galladorInfo);
						if (_flashType != "28F00AP30")
						{
							SPITask.RegistryPathName = galladorInfo.RegistryCfgPath;
						}
						else
						{
							BPITask.RegistryPathName = galladorInfo.RegistryCfgPath;
						}
					   
				}

				// Work continues in bgwDoFirmwareUpgrade_DoWork.
				bgwDoFirmwareUpgrade.RunWorkerAsync();
			}
			else 
			{
                DialogResult = System.Windows.Forms.DialogResult.Cancel;

                Close();
            }
		}

		/// <summary>
		/// Clicking the detail box would show a caret; hiding it keeps the box looking read-only.
		/// </summary>
		private void tbDetail_MouseDown(object sender, MouseEventArgs e)
		{
			HideCaret((sender as TextBox).Handle);
		}

		/// <summary>
		/// Held by btAbort_Click while its confirm dialog is open; the download code takes and
		/// releases it so it waits for any open abort dialog before reading the cancel flag.
		/// </summary>
		System.Threading.Mutex _upgradeLock = new System.Threading.Mutex();

		/// <summary>
		/// Shared by the driver and runtime jobs, which both report through this worker's
		/// ProgressChanged and RunWorkerCompleted handlers.
		/// </summary>
		private void bgwDoDriverUpgrade_DoWork(object sender, DoWorkEventArgs e)
		{
			if (UpgradeType == UpgradeType.InstallDriver ||
				UpgradeType == UpgradeType.UpgradeDriver ||
				UpgradeType == UpgradeType.UpgradeLocalDriver ||
				UpgradeType == UpgradeType.UpgradeRemoteDriver)
			{
				InstallOrUpgradeDriver(e);
			}
			else if (UpgradeType == UpgradeType.InstallGallaDorRuntime || UpgradeType == UpgradeType.UpgradeGallaDorRuntime)
			{
				InstallOrUpgradeGallaDorRuntime(e);
			}
		}

		/// <summary>
		/// Wraps a value for a POSIX shell: it is put in single quotes and each embedded quote
		/// becomes '\'' (close, escaped quote, reopen), so "a'b" becomes 'a'\''b' and reaches the
		/// command as one literal argument.
		/// </summary>
		private static string ShellQuote(string value)
		{
			return "'" + value.Replace("'", "'\\''") + "'";
		}

		/// <summary>
		/// Runs on the worker thread. Remote upgrades go through SSH; every other driver job
		/// downloads the package, optionally uninstalls the old version, and installs the new one,
		/// with progress bands of 0–30 for download, 30–58 for uninstall and 60–99 for install
		/// before a final 100.
		/// </summary>
		private void InstallOrUpgradeDriver(DoWorkEventArgs e)
		{
			int ratioOfDownload = 0;
			// Old version and driver name follow the same fallback order as UpgradeView_Shown,
			// except that the name here uses LocalName from the extended info.
			string oldDriveVersion = _localDriverInfo == null ? _localDriverInfoEx == null ? string.Empty : _localDriverInfoEx.Version : _localLastestDrv.Version;
			string drvName = _localDriverInfo == null ? _localDriverInfoEx == null ? string.Empty : _localDriverInfoEx.LocalName : _localDriverInfo.Name;
			if (UpgradeType == UpgradeType.InstallDriver)
			{
				drvName = (PeripheralInfo as PeripheralInfo).Type == PeripheralType.Remote ? _remoteDriverInfo.Name : ((PeripheralInfo as PeripheralInfo).Tag as PCIDeviceInfo)?.MatchedDriverName;
			}

			// Remote path: upload the archive, unpack it into /tmp/driver and run its install.sh,
			// reporting 0, 10, 35, 60 and 100 along the way.
			if ( UpgradeType == UpgradeType.UpgradeRemoteDriver )
			{
				_displayText += "Start to install " + _remoteLasterDrv.Version + "to remote device. \r\nConnecting device...\r\n";
				bgwDoDriverUpgrade.ReportProgress(0, _displayText);

				using SftpClient sftp = new SftpClient(RemoteIpAddress, RemoteUser, RemotePasswd);

				sftp.Connect();

				using SshClient client = new SshClient(sftp.ConnectionInfo);
				client.Connect();

				_displayText += "Connected OK!\r\nUploading driver...";
				bgwDoDriverUpgrade.ReportProgress(10, _displayText);

				using (FileStream fi = File.OpenRead(LocalDriverPath))
				{
					sftp.UploadFile(fi, "/tmp/" + Path.GetFileName(LocalDriverPath), true);
				}

				_displayText += "Done!\r\nUnziping...";
				bgwDoDriverUpgrade.ReportProgress(35, _displayText);

				// Creates /tmp/driver and clears it so files from an earlier archive are not
				// installed with this one.
				SshCommand cmd = client.RunCommand("/bin/mkdir -p /tmp/driver && /bin/rm -rf /tmp/driver/*");

				// Any non-zero exit status ends the job with the command's stderr in the log;
				// e.Cancel makes the completion handler treat it as failed.
				if (cmd.ExitStatus != 0)
				{
					_displayText += "Failed! " + cmd.Error;
					bgwDoDriverUpgrade.ReportProgress(100, _displayText);
					e.Cancel = true;
					return;
				}

				// The archive name is shell-quoted because it comes from the local file name.
				cmd = client.RunCommand("/bin/tar -xvf " + ShellQuote("/tmp/" + Path.GetFileName(LocalDriverPath)) + " -C /tmp/driver/");

				if (cmd.ExitStatus != 0)
				{
					_displayText += "Failed! " + cmd.Error;
					bgwDoDriverUpgrade.ReportProgress(100, _displayText);
					e.Cancel = true;
					return;
				}

				_displayText += "Done!\r\nInstalling...";
				bgwDoDriverUpgrade.ReportProgress(60, _displayText);

				cmd = client.RunCommand("cd /tmp/driver && /bin/chmod +x install.sh && /bin/bash install.sh /");

				if (cmd.ExitStatus != 0)
				{
					_displayText += "Failed! " + cmd.Error;
					bgwDoDriverUpgrade.ReportProgress(100, _displayText);
					e.Cancel = true;
					return;
				}

				_displayText += "Done!";

				bgwDoDriverUpgrade.ReportProgress(100, _displayText);

				return;
			}

			if (!Directory.Exists(BELDEVIAConstants.DownloadDriverTempPath))
			{
				Directory.CreateDirectory(BELDEVIAConstants.DownloadDriverTempPath);
			}

			// Local file name is the part of the download URL after the last '/'; with no '/'
			// LastIndexOf returns -1, so the whole URL is kept.
			string downFileName = _remoteLasterDrv.DownloadURL.Substring(_remoteLasterDrv.DownloadURL.LastIndexOf('/') + 1);
			string driverFullPath = string.Format("{0}{1}{2}", BELDEVIAConstants.DownloadDriverTempPath, Path.DirectorySeparatorChar, downFileName);
			// Adds a '/' between the base URL and the relative download path only when the base
			// does not already end with one.
			string dirSpliter = VersionManage.Constants.DriverInfoRequestUrl.EndsWith("/") ? "" : "/";

			bool downloadOK = false;

			this._CancelDownload = false;

			// Controls must be changed on the UI thread; this method runs on the worker thread, so
			// the change is marshalled with Invoke.
			if (btAbort.InvokeRequired)
			{
				Invoke(new Action(() => { btAbort.Enabled = true; }));
			}
			else
			{
				btAbort.Enabled = true;
			}

			// The download runs on its own task so this thread can keep reporting progress;
			// ratioOfDownload and the cancel flag are passed by reference to the helper.
			Task<bool> taskDown = Task.Factory.StartNew(() => { return downloadOK = Utility.HttpDownload(VersionManage.Constants.DriverInfoRequestUrl + dirSpliter + _remoteLasterDrv.DownloadURL, driverFullPath, ref ratioOfDownload, ref _CancelDownload); });

			_displayText = string.Empty;

			bgwDoDriverUpgrade.ReportProgress(0, "Downloading driver [" + drvName + "] " + _remoteLasterDrv.Version + " (0%)");
			while (!taskDown.IsCompleted)
			{
				// Maps download percent into the 0–30 band: 50% gives 50 * 30 / 100 = 15.
				bgwDoDriverUpgrade.ReportProgress((int)(((double)ratioOfDownload * 30) / 100), _displayText + string.Format("Downloading driver [{0}] {1}({2}%)", drvName, _remoteLasterDrv.Version, ratioOfDownload));
				Thread.Sleep(40);
			}

			// Wait rethrows any exception from the download task, which the BackgroundWorker then
			// reports as an error to the completion handler.
			taskDown.Wait();

			if (btAbort.InvokeRequired)
			{
				Invoke(new Action(() => { btAbort.Enabled = false; }));
			}
			else
			{
				btAbort.Enabled = false;
			}

			// Blocks while an abort confirmation is open so the cancel flag checked next reflects
			// the user's answer.
			_upgradeLock.WaitOne();
			_upgradeLock.ReleaseMutex();

			if (this._CancelDownload || !downloadOK)
			{
				_displayText = _displayText + "Download driver  [" + drvName + "] " + _remoteLasterDrv.Version + ". " + (this._CancelDownload ? "Aborted" : "Failed") + ".\r\n";
				bgwDoDriverUpgrade.ReportProgress(100, _displayText);
				e.Cancel = true;
				return;
			}

			_displayText = _displayText + "Downloading driver [" + drvName + "] " + _remoteLasterDrv.Version + "(100%)\r\nDriver has been downloaded successfully.\r\n";
			bgwDoDriverUpgrade.ReportProgress(30, _displayText);

			int perentage = 0;

			// Only UpgradeDriver removes the previous version first; the other driver types go
			// straight to installation.
			if (UpgradeType == UpgradeType.UpgradeDriver)
			{
				//Uninstall the old driver
				_displayText = _displayText + "Start to remove the old driver " + oldDriveVersion + ".";
				bgwDoDriverUpgrade.ReportProgress(0, _displayText);

				bool result = false;

				// Substring(1) drops the first character of the stored version, e.g. "V1.2"
				// becomes "1.2", before looking up the uninstall string.
				Task<bool> taskUninstall = Task.Factory.StartNew(() => { return result = Utility.UninstallSoftware(Utility.GetUnInstallStringOfInstalledSoftware(drvName, oldDriveVersion.Substring(1))); });

				// The uninstall gives no progress, so the bar creeps up one step every 500 ms and
				// stops at 30 + 28 = 58.
				while (!taskUninstall.IsCompleted)
				{
					bgwDoDriverUpgrade.ReportProgress(perentage + 30, _displayText);
					Thread.Sleep(500);

					if (perentage < 28)
					{
						++perentage;
					}
				}

				if (result == false)
				{
					_displayText += "\r\nDriver upgradation has been failed or cancelled.\r\n";
					bgwDoDriverUpgrade.ReportProgress(100, _displayText);
					e.Cancel = true;
					return;
				}

				_displayText += "Done.\r\n";

				bgwDoDriverUpgrade.ReportProgress(perentage + 30, _displayText);
			}

			//Install the new driver
			_displayText = _displayText + "Start to install [" + drvName + "] " + _remoteLasterDrv.Version + ".";
			bgwDoDriverUpgrade.ReportProgress(60, _displayText);



			Task taskInstall = Task.Factory.StartNew(() => { Utility.InstallSoftware(driverFullPath, false); });

			perentage = 0;

			// Install also gives no progress; the bar creeps from 60 up to 60 + 39 = 99 and jumps
			// to 100 when the task ends.
			while (!taskInstall.IsCompleted)
			{
				bgwDoDriverUpgrade.ReportProgress(perentage + 60, _displayText);
				Thread.Sleep(500);

				if (perentage < 39)
				{
					++perentage;
				}
			}

			_displayText += "Done";

			bgwDoDriverUpgrade.ReportProgress(100, _displayText);
		}

		/// <summary>
		/// Same download, uninstall and install sequence as the local driver path, applied to the
		/// runtime version chosen in UpgradeView_Shown.
		/// </summary>
		private void InstallOrUpgradeGallaDorRuntime(DoWorkEventArgs e)
		{
			int ratioOfDownload = 0;
			// Prefixed with "V" so the later Substring(1) yields the bare version for the
			// uninstall lookup.
			string oldDriveVersion = "V" + DriverManager.GetGallaDorRuntimeVersion();
			string softName = "GallaDorRuntime";

			if (!Directory.Exists(BELDEVIAConstants.DownloadDriverTempPath))
			{
				Directory.CreateDirectory(BELDEVIAConstants.DownloadDriverTempPath);
			}

			string downFileName = GallaDorRuntimeLatestVersion.DownloadUrl.Substring(GallaDorRuntimeLatestVersion.DownloadUrl.LastIndexOf('/') + 1);
			string sotfFullPath = string.Format("{0}{1}{2}", BELDEVIAConstants.DownloadDriverTempPath, Path.DirectorySeparatorChar, downFileName);

			bool downloadOK = false;

			// BeginInvoke posts the button change to the UI thread without waiting for it.
			this.BeginInvoke(new Action(() => { this.btAbort.Enabled = true; }));

			this._CancelDownload = false;

			Task<bool> taskDown = Task.Factory.StartNew(() => { return downloadOK = Utility.HttpDownload(GallaDorRuntimeLatestVersion.DownloadUrl ?? "", sotfFullPath, ref ratioOfDownload, ref _CancelDownload); });

			_displayText = string.Empty;

			bgwDoDriverUpgrade.ReportProgress(0, "Downloading [" + softName + "] " + GallaDorRuntimeLatestVersion.Version + " (0%)");
			while (!taskDown.IsCompleted)
			{
				bgwDoDriverUpgrade.ReportProgress((int)(((double)ratioOfDownload * 30) / 100), _displayText + string.Format("Downloading [{0}] {1}({2}%)", softName, GallaDorRuntimeLatestVersion.Version, ratioOfDownload));
				Thread.Sleep(40);
			}

			taskDown.Wait();

			this.BeginInvoke(new Action(() => { this.btAbort.Enabled = false; }));

			// Waits for any open abort dialog before the cancel flag is read.
			_upgradeLock.WaitOne();
			_upgradeLock.ReleaseMutex();

			if (this._CancelDownload || !downloadOK)
			{
				_displayText = _displayText + "Download  [" + softName + "] " + GallaDorRuntimeLatestVersion.Version + ". " + (this._CancelDownload ? "Aborted" : "Failed") + ".\r\n";
				bgwDoDriverUpgrade.ReportProgress(100, _displayText);
				e.Cancel = true;
				return;
			}

			_displayText = _displayText + "Downloading [" + softName + "] " + GallaDorRuntimeLatestVersion.Version + "(100%)\r\nDriver downloaded has been completed.\r\n";
			bgwDoDriverUpgrade.ReportProgress(30, _displayText);

			int perentage = 0;

			if (UpgradeType == UpgradeType.UpgradeGallaDorRuntime)
			{
				//Uninstall the old driver
				_displayText = _displayText + "Start to remove the old GallaDorRuntime " + oldDriveVersion + ".";
				bgwDoDriverUpgrade.ReportProgress(0, _displayText);

				bool result = false;

				Task<bool> taskUninstall = Task.Factory.StartNew(() => { return result = Utility.UninstallSoftware(Utility.GetUnInstallStringOfInstalledSoftware(softName, oldDriveVersion.Substring(1))); });

				while (!taskUninstall.IsCompleted)
				{
					bgwDoDriverUpgrade.ReportProgress(perentage + 30, _displayText);
					Thread.Sleep(500);

					if (perentage < 28)
					{
						++perentage;
					}
				}

				if (result == false)
				{
					_displayText += "\r\nGallaDorRuntime upgradation has been failed or cancelled.\r\n";
					bgwDoDriverUpgrade.ReportProgress(100, _displayText);
					e.Cancel = true;
					return;
				}

				_displayText += "Done.\r\n";

				bgwDoDriverUpgrade.ReportProgress(perentage + 30, _displayText);
			}

			//Install the new driver
			_displayText = _displayText + "Start to install [" + softName + "] " + GallaDorRuntimeLatestVersion.Version + ". BELDEVIA is exiting.";
			Thread.Sleep(1000);
			bgwDoDriverUpgrade.ReportProgress(60, _displayText);

			Task taskInstall = Task.Factory.StartNew(() => { Utility.InstallSoftware(sotfFullPath, true); });

			perentage = 0;

			while (!taskInstall.IsCompleted)
			{
				bgwDoDriverUpgrade.ReportProgress(perentage + 60, _displayText);
				Thread.Sleep(500);

				if (perentage < 39)
				{
					++perentage;
				}
			}

			_displayText += "Done";

			bgwDoDriverUpgrade.ReportProgress(100, _displayText);
		}

		/// <summary>
		/// Runs on the UI thread; the percentage must stay within the progress bar's range, which
		/// the bands used by the workers are built to do.
		/// </summary>
		private void bgwDoDriverUpgrade_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			pbTotalProgress.Value = e.ProgressPercentage;
			tbDetail.Text = e.UserState as string;
		}

		/// <summary>
		/// Shows the result of a driver or runtime job. On failure it records Cancel in
		/// _dialogResult for the closing handler and leaves the form open; on success it sets
		/// DialogResult to OK and closes.
		/// </summary>
		private void bgwDoDriverUpgrade_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Same name fallback as InstallOrUpgradeDriver, so the messages name the driver the
			// worker reported on.
			string localDrvName = _localDriverInfo == null ? (_localDriverInfoEx == null ? string.Empty : _localDriverInfoEx.LocalName) : _localDriverInfo.Name;

            if (UpgradeType == UpgradeType.InstallDriver)
            {
                localDrvName = (PeripheralInfo as PeripheralInfo).Type == PeripheralType.Remote ? _remoteDriverInfo.Name : ((PeripheralInfo as PeripheralInfo).Tag as PCIDeviceInfo)?.MatchedDriverName;
            }

            if (e.Cancelled || e.Error != null)
			{
				string msg = UpgradeType == UpgradeType.UpgradeDriver ||
				UpgradeType == UpgradeType.UpgradeLocalDriver
					? "Upgrade driver [ " + localDrvName + " ] to  " + _remoteLasterDrv.Version + " has been failed or cancelled.":
					(UpgradeType == UpgradeType.UpgradeRemoteDriver ?
					 "Upgrade remote driver to " + LocalDriverPath.Split(new string[] { "_V", ".tar.gz" }, StringSplitOptions.RemoveEmptyEntries)[1] + " has been failed or cancelled." :
					 "Install driver [ " + localDrvName + " ] " + _remoteLasterDrv?.Version + " has been failed or cancelled."
					);

				// Runtime jobs replace the driver message built above.
				if (UpgradeType == UpgradeType.UpgradeGallaDorRuntime ||  UpgradeType == UpgradeType.InstallGallaDorRuntime)
				{
					msg = (UpgradeType == UpgradeType.UpgradeGallaDorRuntime) ? "Upgrade [GallaDorRuntime] to  " + GallaDorRuntimeLatestVersion.Version + " has been failed or cancelled." : "Install driver [GallaDorRuntime] " + GallaDorRuntimeLatestVersion.Version + " has been failed or cancelled.";
				}

				MessageBox.Show(this, msg, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);

				this._dialogResult = System.Windows.Forms.DialogResult.Cancel;
			}
			else
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;

				string msg = UpgradeType == UpgradeType.UpgradeDriver ||
				UpgradeType == UpgradeType.UpgradeLocalDriver
					? "Upgrade driver [ " + localDrvName + " ] to  " + _remoteLasterDrv.Version + " has been completed.":
					(UpgradeType == UpgradeType.UpgradeRemoteDriver ?
					 "Upgrade remote driver to " + LocalDriverPath.Split(new string[] { "_V", ".tar.gz" }, StringSplitOptions.RemoveEmptyEntries)[1] + " has been completed.." :
					 "Install driver [ " + localDrvName + " ] " + _remoteLasterDrv.Version + " has been completed."
					);

				MessageBox.Show(this, msg, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);

				Close();
			}
		}

		

		#region Instance members for updating firmware

		
		/// <summary>
		/// Flash tasks created in UpgradeView_Shown for the peripheral type; the firmware worker
		/// uses whichever one matches the device.
		/// </summary>
		GallaDor.Flash.SPI.SPITask SPITask = null;
		GallaDor.Flash.BPI.BPITask BPITask = null;

		DDAUpgradeTask DDATask = null;

		LowcostUSBUpgradeTask LowcostUSBTask = null;

		#endregion

		/// <summary>
		/// Runs on the worker thread and branches on the peripheral type flags: a remote device
		/// uses the DDA task, a low-cost USB device the USB task, and a flash-based device the SPI
		/// or BPI task, each polled until done while progress is reported.
		/// </summary>
		private void bgwDoFirmwareUpgrade_DoWork(object sender, DoWorkEventArgs e)
        {
            int iFirmflag = 0;
            string strVersion = (_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo)).GetType().GetProperty("Rev").GetValue(_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo)).ToString().ToFirmwareVersionString();
			if (_firmwareInfo is LowcostUSBFirmwareFileInfo)
			{
				strVersion = Convert.ToInt32(_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo).GetType().GetProperty("Rev").GetValue(_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo))).ToString("x").ToLowcostUSBFirmwareVersionString();
			}

			if(UpgradeType == UpgradeType.ManualUpgradeFirmware)
            {
				string targetModel = (_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo)).GetType().GetProperty("TargerHWModel").GetValue(_firmwareInfo.GetType().GetProperty("Info").GetValue(_firmwareInfo)).ToString();
				_displayText = "Start to upgrade firmware to \"" + targetModel + "\" V" + strVersion + ".\r\n";
			}
            else
            {
				_displayText = "Start to upgrade firmware of \"" + (PeripheralInfo as PeripheralInfo).Model + " " + (PeripheralInfo as PeripheralInfo).Name + "\" to V" + strVersion + ".\r\n";
			}
			
			_displayText += "Start to read and check firmware.";
			bgwDoFirmwareUpgrade.ReportProgress(0, _displayText);

			// The type is tested with a bitwise AND, so a value carrying the Remote bit takes this
			// branch before the others are tried.
			if ( (((PeripheralInfo as PeripheralInfo).Type) & (PeripheralType.Remote)) == PeripheralType.Remote )
			{
                FirmwareFileInfo ffi = _firmwareInfo as FirmwareFileInfo;
				_displayText += " Done.\r\nStart to upgrade firmware. ";
				bgwDoFirmwareUpgrade.ReportProgress(1, _displayText);

				DDATask.FirmwareFilePath = ffi.Path;

				// The task runs asynchronously; its integer ProgressRate (0–100) is reported
				// directly, and ending below 100 counts as failure.
				Task t = DDATask.Start(RemoteIpAddress, RemoteUser, RemotePasswd);
				
				while (!t.IsCompleted)
				{
					bgwDoFirmwareUpgrade.ReportProgress(DDATask.ProgressRate, _displayText);
					Thread.Sleep(1);
				}
				t.Wait();

				if (DDATask.ProgressRate < 100)
                {
					_displayText += " Failed.";
					e.Cancel = true;
				}
                else
                {
					_displayText += " Done.";
				}

				bgwDoFirmwareUpgrade.ReportProgress(DDATask.ProgressRate, _displayText);
			}
			else if ((((PeripheralInfo as PeripheralInfo).Type) & (PeripheralType.LowcostUSB)) == PeripheralType.LowcostUSB)
			{
				// The device tag supplies the IDs; a zero handle means the device could not be
				// opened and the job is cancelled after a message on the UI thread.
				JYUSBDeviceModel galladorDeviceInfo = (PeripheralInfo as PeripheralInfo).Tag as JYUSBDeviceModel;
				LowcostUSBFirmwareFileInfo ffi = _firmwareInfo as LowcostUSBFirmwareFileInfo;
				_displayText += " Done.\r\nStart to upgrade firmware. ";
				bgwDoFirmwareUpgrade.ReportProgress(1, _displayText);

				uint PID = (uint)galladorDeviceInfo.PID;
				
				LowcostUSBTask.FileName = ffi.Path;
				LowcostUSBTask.DeviceHandle = GallaDorNativeMethods.GallaDor_InitEx((uint)galladorDeviceInfo.VID, PID, galladorDeviceInfo.AliasName, true);

				if (LowcostUSBTask.DeviceHandle == IntPtr.Zero)
				{
					Invoke(new Action(() => MessageBox.Show(this, "Error open device failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error)));
					e.Cancel = true;
					return;
				}

				try {
					
					LowcostUSBTask.DeviceID = (uint)galladorDeviceInfo.PID;
					LowcostUSBTask.VID = (uint)galladorDeviceInfo.VID;
					LowcostUSBTask.RegistryPathName = galladorDeviceInfo.RegistryCfgPath;
					LowcostUSBTask.VerifyPIDVID = true;
					LowcostUSBTask.AliasName = galladorDeviceInfo.AliasName;

					LowcostUSBTask.Start();

					while (!LowcostUSBTask.TaskDone)
					{
						// This task's ProgressRate is a fraction from 0 to 1, so it is scaled by
						// 100; a final value below 1 is logged as failure.
						bgwDoFirmwareUpgrade.ReportProgress((int)(LowcostUSBTask.ProgressRate * 100), _displayText);
						Thread.Sleep(1);
					}

					if (LowcostUSBTask.ProgressRate < 1d)
					{
						_displayText += " Failed.";
					}
					else
					{
						_displayText += " Done.";
					}

					bgwDoFirmwareUpgrade.ReportProgress((int)(LowcostUSBTask.ProgressRate * 100), _displayText);
				} finally {
					GallaDorNativeMethods.GallaDor_Close(LowcostUSBTask.DeviceHandle);
				}
			}
			else if((((PeripheralInfo as PeripheralInfo).Type) & (PeripheralType.GallaDor)) == PeripheralType.GallaDor)
            {
				FirmwareFileInfo ffi = _firmwareInfo as FirmwareFileInfo;
				
				GallaDor.Flash.FirmwareConverter.IxvoBexFirmwareInfo gallaDorFirmwareInfo;
				// Unpacks the firmware file, returning the flash image as a stream and the header
				// info that may name the flash type and start address.
				MemoryStream flashPackageMS = GallaDor.Flash.FirmwareConverter.Ultility.FirmwareUltility.DePackage(ffi.Path, out gallaDorFirmwareInfo);

				// Without flash type or start address in the file, the series found by
				// GetFlashType decides the task and no start address or erase length is set.
				if (gallaDorFirmwareInfo.FlashType == null || gallaDorFirmwareInfo.FlashStartAddress == null)
				{
					if (_flashType != "28F00AP30")
					{
						SPITask.FlashInformation.DeviceSeries = _flashType;
						SPITask.FileName = ffi.Path;
					}
					else
					{
						BPITask.FlashInformation.DeviceSeries = _flashType;
						BPITask.FileName = ffi.Path;
					}
				}
				else if (gallaDorFirmwareInfo.FlashType == "SPI")
				{
					// An SPI file overrides a BPI series from the config so the later check picks
					// the SPI task; the erase length equals the unpacked image size.
					if (_flashType == "28F00AP30")
					{
						_flashType = "S25FL256";
					}
					SPITask.FileName = ffi.Path;
					SPITask.StartAddress = Convert.ToUInt32(gallaDorFirmwareInfo.FlashStartAddress);
					SPITask.EraseLength = (uint)flashPackageMS.Length;
				}
				else if (gallaDorFirmwareInfo.FlashType == "BPI")
				{
					// A BPI file forces the BPI series so the later check picks the BPI task.
					_flashType = "28F00AP30";
					BPITask.FlashInformation.DeviceSeries = _flashType;
					BPITask.FileName = ffi.Path;
					BPITask.StartAddress = Convert.ToUInt32(gallaDorFirmwareInfo.FlashStartAddress);
					BPITask.EraseLength = (uint)flashPackageMS.Length;
				}
				else
                {
					Invoke(new Action(() => MessageBox.Show(this, "Error flash type in update file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error)));
					// Marks an unknown flash type so programming is skipped after the stream is
					// closed.
					iFirmflag = 1;
					e.Cancel = true;
				}
				
				flashPackageMS.Close();
                if (iFirmflag == 0)
                {
					
					_displayText += " Done.\r\nProgramming...";
					
					bgwDoFirmwareUpgrade.ReportProgress(0, _displayText);
					if (_flashType != "28F00AP30")
					{
						try
						{
							SPITask.SPI_Start();

							// Polls until the task finishes; progress is reported only while the
							// task says it is erasing.
							while (!SPITask.TaskDone)
							{
								if (SPITask.IsErasing)
								{
									bgwDoFirmwareUpgrade.ReportProgress((int)(SPITask.ProgressRate * 100), string.Format("{0} ({1}%)", _displayText, (int)(SPITask.ProgressRate * 100)));
								}

								Thread.Sleep(1);
							}
							// Runs after the task ends; any exception from starting, polling or
							// this check is logged and the job is cancelled.
							SPITask.SPI_CheckStatus();
						}
						catch (Exception ex)
						{
							bgwDoFirmwareUpgrade.ReportProgress(0, _displayText + "\r\n" + ex.Message);
							e.Cancel = true;
						}
					}
					else
					{
						try
						{
							bool firstFlag = true;
							BPITask.BPI_Start();

							while (!BPITask.TaskDone)
							{
								if (BPITask.IsErasing)
								{
									// BPI progress is split in two: erasing fills 0–50 and writing
									// fills 50–100, so 40% of the write phase shows as 50 + 40 / 2
									// = 70.
									bgwDoFirmwareUpgrade.ReportProgress((int)(BPITask.ProgressRate * 100) / 2, string.Format("{0} ({1}%)", _displayText, (int)(BPITask.ProgressRate * 100)));
								}
								else if (BPITask.IsWriting)
								{
									// Appends the erase-done note once, on the first poll that
									// sees the write phase.
									if (firstFlag)
									{
										_displayText += " (Done).\r\nStart programming. ";
										firstFlag = false;
									}
									bgwDoFirmwareUpgrade.ReportProgress(50 + (int)(BPITask.ProgressRate * 100) / 2, string.Format("{0} ({1}%)", _displayText, (int)(BPITask.ProgressRate * 100)));
								}
								Thread.Sleep(1);
							}

							BPITask.BPI_CheckStatus();
						}
						catch (Exception ex)
						{
							bgwDoFirmwareUpgrade.ReportProgress(0, _displayText + "\r\nError: " + ex.Message);
							e.Cancel = true;
						}

					}

				}
			}
			
		}

		/// <summary>
		/// Layout is suspended around the two updates so they are laid out together once.
		/// </summary>
		private void bgwDoFirmwareUpgrade_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			SuspendLayout();

			pbTotalProgress.Value = e.ProgressPercentage;
			tbDetail.Text = e.UserState as string;

			ResumeLayout(true);
		}

		/// <summary>
		/// On failure it records Cancel for the closing handler and leaves the form open; on
		/// success it sets DialogResult to OK and then tries to bring the new firmware into use for
		/// the device type.
		/// </summary>
		private void bgwDoFirmwareUpgrade_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled || e.Error != null) {
				MessageBox.Show(this, "Firmware upgraded failed, please check the log for detail.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);

				this._dialogResult = System.Windows.Forms.DialogResult.Cancel;

				return;
			}

			BELDEVIA.UserControls.FlexibleMessageBox.FONT = new System.Drawing.Font("Segoe UI", 13, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			DialogResult = System.Windows.Forms.DialogResult.OK;

			// Flash-based devices: reboot the flash, then disable and re-enable the device so the
			// new image loads. If any step does not lead to a return, control falls through to the
			// generic restart message at the end of this method.
			if (((PeripheralInfo as PeripheralInfo).Type & PeripheralType.GallaDor) == PeripheralType.GallaDor)
            {
				BELDEVIA.Model.GallaDorDeviceModel galladorDeviceInfo = (PeripheralInfo as BELDEVIA.Model.PeripheralInfo).Tag as BELDEVIA.Model.GallaDorDeviceModel;
				IntPtr Handle = BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)galladorDeviceInfo.VID, (uint)galladorDeviceInfo.PID, galladorDeviceInfo.AliasName);
				if (Handle != IntPtr.Zero)
                {
					try
					{
						try
						{
							BELDEVIA.Util.GallaDorNativeMethods.__test_only__(Handle, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");
						} catch { }
						int value = 0;
						int res = FrimDriveCoreImport.GallaDor_ReadReg(Handle, 0x000EF114, ref value);


						// Reload is attempted only when the register read succeeds (returns 0) and
						// the value read is positive.
						if (res == 0 && value > 0)
						{
							FlashReboot.Reboot(Handle, 0x000EF000, 0x00);
							// Takes the device instance ID from the registry path as the text
							// between "\Enum\" and "\Device";
							// "SYSTEM\CurrentControlSet\Enum\PCI\X\Y\Device Parameters" gives
							// "PCI\X\Y".
							string instance = galladorDeviceInfo.RegistryCfgPath.Substring(galladorDeviceInfo.RegistryCfgPath.IndexOf("\\Enum\\") + "\\Enum\\".Length);
							string instanceId = instance.Substring(0, instance.IndexOf("\\Device"));

							PCIDeviceInfo pcidev = BELDEVIA.Controller.DeviceController.Instance.PCIDeviceList.Find(t => t.Instance == instanceId);
							// The handle is closed before the device is disabled and re-enabled,
							// and cleared so the finally block does not close it again.
							BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Close(Handle);

							Handle = IntPtr.Zero;

							int fired = 0;
							// A result of 0 means the device was restarted and is reopened to
							// confirm the register; -2 leads to a request to reboot; any other
							// result falls through to the generic message.
							if ((fired = BELDEVIA.Util.GallaDorFunctionServiceInterface.DisableAndEnableDevice(pcidev.Instance)) == 0)
							{
								Handle = BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)galladorDeviceInfo.VID, (uint)galladorDeviceInfo.PID, galladorDeviceInfo.AliasName);
								if (Handle != IntPtr.Zero)
								{
									try
									{
										BELDEVIA.Util.GallaDorNativeMethods.__test_only__(Handle, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");
									}
									catch { }
									res = FrimDriveCoreImport.GallaDor_ReadReg(Handle, 0x000EF114, ref value);

									if (res == 0 && value > 0)
									{
										BELDEVIA.UserControls.FlexibleMessageBox.Show(this, "Firmware upgrade and reload succeeded.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
										return;
									}
									
								}
							}
							else if(fired == -2)
							{
								BELDEVIA.UserControls.FlexibleMessageBox.Show(this, "Firmware upgrade succeeded, please reboot your system.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return;
							}
							
						}
					}
					catch { }
					finally
					{
						// Closes whichever handle is still open, including one reopened after the
						// restart; exceptions above are swallowed, so the method then continues to
						// the generic message.
						if (Handle != IntPtr.Zero)
						{
							BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Close(Handle);
						}
						Handle = IntPtr.Zero;
					}
				}

			}
			else if ((PeripheralInfo as PeripheralInfo).Type == PeripheralType.Remote)
			{
				// Remote devices are powered off over SSH and the user is asked to power-cycle
				// them.
				SshClient client = new SshClient(RemoteIpAddress, RemoteUser, RemotePasswd);

				client.Connect();
				
				client.RunCommand("/sbin/poweroff");

				BELDEVIA.UserControls.FlexibleMessageBox.Show(this, "Firmware upgrade succeeded, please power off and power on your device.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

				return;
			}
			else if ((PeripheralInfo as PeripheralInfo).Type == PeripheralType.LowcostUSB)
			{
				JYUSBDeviceModel galladorDeviceInfo = (PeripheralInfo as PeripheralInfo).Tag as JYUSBDeviceModel;

				uint PID = (uint)galladorDeviceInfo.PID;

				IntPtr Handle = GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)galladorDeviceInfo.VID, PID, galladorDeviceInfo.AliasName);

				if (Handle != IntPtr.Zero)
				{
					// Low-cost USB devices are sent a jump command by writing 0 to the jump
					// register before the user is asked to replug the cable.
					GallaDorNativeMethods.GallaDor_WriteReg(Handle, JYUSBNativeMethods.ADDRFLASH_JUMP_CMD, 0);
					GallaDorNativeMethods.GallaDor_Close(Handle);
				}

				BELDEVIA.UserControls.FlexibleMessageBox.Show(this, "Firmware upgrade succeeded. Please unplug and replug the device cable.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

				return;
			}

			BELDEVIA.UserControls.FlexibleMessageBox.Show(this, "Firmware upgrade succeeded. Please shut down the computer and then restart it.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		#region Instance members for form closing

		/// <summary>
		/// Defaults to OK; the completion handlers set it to Cancel on failure, and the closing
		/// handler then turns it into the form's DialogResult.
		/// </summary>
		DialogResult _dialogResult = System.Windows.Forms.DialogResult.OK;

		/// <summary>
		/// Closing is refused while either worker is busy, so a running download, install or flash
		/// cannot be cut off by closing the dialog.
		/// </summary>
		private void UpgradeView_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(bgwDoDriverUpgrade.IsBusy || bgwDoFirmwareUpgrade.IsBusy)
			{
				e.Cancel = true;
			}
			else if(_dialogResult == System.Windows.Forms.DialogResult.Cancel)
			{
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
			}
		}
		#endregion

		/// <summary>
		/// Runs a Windows Installer package with verbose logging and an external UI callback
		/// through which a caller can cancel the install by setting Canceled.
		/// </summary>
		internal class MyInstaller
		{
			private BackgroundWorker _bgWorker;

			// Held while the installer may call it back, so the collector does not free it.
			private NativeMethods.MyMsiInstallUIHandler _uiHandler;

			public bool Canceled { get; set; }

			/// <summary>
			/// The callback is registered before MsiInstallProduct and the previous handler, when
			/// one is returned, is restored afterwards; any exception makes the method return
			/// quietly.
			/// </summary>
			public void Install(BackgroundWorker bgWorker, String msiFileName)
			{
				_bgWorker = bgWorker;
				NativeMethods.MyMsiInstallUIHandler previous = null;
				try {

					String logname = "installation.log";

					// Verbose log goes to a file named installation.log.
					NativeMethods.MsiEnableLog( NativeMethods.LogMode.Verbose, logname, 0);

					NativeMethods.MsiSetInternalUI(/* NativeMethods.INSTALLUILEVEL_BASIC */2, IntPtr.Zero);

					previous = NativeMethods.MsiSetExternalUI(_uiHandler = new NativeMethods.MyMsiInstallUIHandler(MsiProgressHandler), NativeMethods.LogMode.ExternalUI, IntPtr.Zero);

					String commandLine = "ACTION=INSTALL";

					_bgWorker?.ReportProgress(0, "");

					NativeMethods.MsiInstallProduct(msiFileName, commandLine);

					
				} catch (Exception) {
					return;
				} finally {
					if(previous != null)
					{
						NativeMethods.MsiSetExternalUI(previous, NativeMethods.LogMode.None, IntPtr.Zero);
					}
				}
			}

			private int MsiProgressHandler(IntPtr context, int messageType, string message)
			{
				// Returning IDCANCEL from the callback asks Windows Installer to cancel; IDOK lets
				// the install carry on.
				if (this.Canceled)
				{
					if (_bgWorker != null)
					{
						_bgWorker.ReportProgress(0, "正在取消安装 ...");
					}
					return 2; //IDCANCEL
				}
				else
				{
					return 1; //IDOK
				}
			}
		}

		#region Native methods

		internal static class NativeMethods
		{
			/// <summary>
			/// Flag values passed as the message filter and log mode to MsiSetExternalUI and
			/// MsiEnableLog.
			/// </summary>
			[Flags]
			internal enum LogMode : uint
			{
				None = 0,
				Verbose = 0x1000,

				ExternalUI = 0x4F0F
			}

			// This function sets the internal user interface to the level you specify for all calls to MsiInstallProduct or MsiConfigureProduct.
			// See http://msdn2.microsoft.com/en-us/library/aa369162.aspx
			[DllImport("msi.dll", CharSet = CharSet.Auto)]
			internal static extern int MsiSetInternalUI(int dwUILevel, IntPtr phWnd);

			// This function enables an external user interface handler for installation messages.
			[DllImport("msi.dll", CharSet = CharSet.Auto)]
			internal static extern MyMsiInstallUIHandler MsiSetExternalUI([MarshalAs(UnmanagedType.FunctionPtr)]MyMsiInstallUIHandler puiHandler, LogMode dwMessageFilter, IntPtr pvContext);

			// This function defines a subscription function for handling external user interface messages during installation.  
			// See http://msdn2.microsoft.com/en-us/library/aa369776.aspx
			internal delegate int MyMsiInstallUIHandler(IntPtr context, int messageType, [MarshalAs(UnmanagedType.LPWStr)] String message);

			// This function installs or configures a product.
			// See http://msdn2.microsoft.com/en-us/library/aa367536.aspx
			[DllImport("msi.dll", CharSet = CharSet.Auto)]
			internal extern static uint MsiInstallProduct([MarshalAs(UnmanagedType.LPWStr)] String szPackagePath, [MarshalAs(UnmanagedType.LPWStr)] String szCommandLine);

			// This function enables installer logging and specify the format of the log file.
			// See http://msdn2.microsoft.com/en-us/library/aa367343.aspx
			[DllImport("msi.dll", CharSet = CharSet.Auto)]
			internal extern static uint MsiEnableLog(LogMode dwLogMode, [MarshalAs(UnmanagedType.LPWStr)] String szLogFile, UInt32 dwLogAttributes);

		}
		#endregion

		void IView.Close()
		{
			Close();
		}

		/// <summary>
		/// Holds _upgradeLock while the confirm dialog is open so the download code waits for the
		/// answer before checking the cancel flag; the flag is set only on Yes.
		/// </summary>
		private void btAbort_Click(object sender, EventArgs e)
		{
			this._upgradeLock.WaitOne();
			if (FlexibleMessageBox.Show(this, "Sure to abort?", "ZALBERIO Device Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
			{
				this._CancelDownload = true;
			}
			this._upgradeLock.ReleaseMutex();
		}

        /// <summary>
        /// Decides the flash series for the device and stores it in _flashType, falling back to
        /// "S25FL256" when the config is missing or unreadable. The value "0" from either source
        /// maps to "28F00AP30", which selects the BPI task.
        /// </summary>
        private void GetFlashType(BELDEVIA.Model.GallaDorDeviceModel deviceInfo) 
        {
			string defaultFlashType = "S25FL256";
			// On Linux the series comes from the device's JSON file; any error, such as a missing
			// file or a FlashInfo entry without FlashType, falls back to the default.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				try
				{
					using (System.IO.FileStream fs = new System.IO.FileStream(string.Format(LinuxCfgPathFmt, (uint)deviceInfo.VID, (uint)deviceInfo.PID), FileMode.Open))
					using (System.IO.StreamReader sr = new System.IO.StreamReader(fs))
					{
						string jsonFile = sr.ReadToEnd();
						JObject DeviceInfo = JObject.Parse(jsonFile);
						if (DeviceInfo.ContainsKey("FlashInfo") == true)
						{
							_flashType = DeviceInfo["FlashInfo"]["FlashType"].ToString();
						}
						else
						{
							_flashType = defaultFlashType;
						}
						Console.WriteLine(_flashType);
						if (_flashType.ToString() == "0")
						{
							_flashType = "28F00AP30";
						}
					}
				}
				catch
				{
					_flashType = defaultFlashType;
				}
				
			}
			else
			{
				try
				{
					// On Windows the series is the FlashType value under the device's key in
					// HKEY_LOCAL_MACHINE; a missing key or value, or any exception, gives the
					// default.
					RegistryKey RegistryKey = Registry.LocalMachine.OpenSubKey(deviceInfo.RegistryCfgPath);
					if (RegistryKey == null)
					{
						_flashType = defaultFlashType;
					}
					else
					{
						object flashValue = RegistryKey.GetValue("FlashType");
						if (flashValue == null)
						{
							_flashType = defaultFlashType;
						}
						else
						{
							if (flashValue.ToString() == "0")
							{
								_flashType = "28F00AP30";
							}
							else
							{
								_flashType = flashValue.ToString();
							}
						}
						
						RegistryKey.Close();
					}
				}
				catch (Exception)
				{
					_flashType = defaultFlashType;
				}
			}
		}
	}
}
