/*
 * Shows one remote system picked in the device tree, in three tabs: system info with live resource
 * figures, IPv4 settings per adapter, and startup applications with a remote file tree. Most
 * actions are UDP request/reply pairs of RMObject sent to the system's first IP address. A reply
 * counts only if it is non-null, has StatusOK and echoes this instance's hash code as its session
 * ID. File-tree work uses SFTP and unzip uses an SSH command, both logging in as root with a
 * password first fetched over UDP by GetPasswd. Network calls run on Task.Factory worker threads
 * and hand results back through BeginInvoke or Invoke. A 5-second timer polls resources only while
 * the first tab is shown, and a status subscription is renewed whenever the remote reports it is
 * no longer live.
 */
using BrightIdeasSoftware;
using BELDEVIA.Controller;
using BELDEVIA.Event;
using BELDEVIA.Model;
using BELDEVIA.UserControls;
using BELDEVIA.Util.Remote;
using ElvoTro.Common;
using Newtonsoft.Json;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.View
{
	/// <summary>
	/// Every request from this view uses GetHashCode of this instance as its session ID, and the
	/// same value is checked on each reply, so a reply is matched to the instance that asked for
	/// it.
	/// </summary>
	internal class RemoteSystemInfoView : DockContent, IRemoteSytemInfoView, IView
	{
		/// <summary>
		/// Set through Controller. Its Node supplies the node-type check and the PeripheralInfo
		/// whose Tag is the RemoteSystemModel that every network call reads its address from.
		/// </summary>
		private RemoteSystemInfoController _controller;

		/// <summary>
		/// Number of adapter panels wired up in Load. Panels are found by Tag "0" and "1", so
		/// another panel needs this raised and the next tag set on it.
		/// </summary>
		private const int MaxAdapterCount = 2;

		/// <summary>
		/// Names for the IPv4 Config combo indexes. NetConfigChangedEvent branches on the same
		/// indexes 0, 1 and 2 in this order.
		/// </summary>
		private Dictionary<int, string> IPCfgType = new Dictionary<int, string>
		{
			{
				0,
				"DHCP"
			},
			{
				1,
				"Static"
			},
			{
				2,
				"Disabled"
			}
		};

		/// <summary>
		/// Comment text as loaded by UpdateDisplay. Save stays enabled only while the comment box
		/// differs from it.
		/// </summary>
		private string _lastSavedComment;

		/// <summary>
		/// Adapter settings from the remote, keyed by "eth" plus a panel Tag, e.g. panel "1" reads
		/// "eth1". It stays null until GetNetworkInfos gets a valid reply.
		/// </summary>
		private Dictionary<string, IPConfig> _ipConfigs;

		/// <summary>
		/// Task returned by UDPSendAsyncRecv for the status subscription, stopped through the token
		/// source below. CancelSubscribing and the reboot path clear it.
		/// </summary>
		private Task _statusSubscibingTask;

		private CancellationTokenSource _statusSubscibingTokenSrc;

		/// <summary>
		/// A fresh GUID from each SubscribeStatus call. CancelSubscribing sends it back with
		/// "SubscribingEnabled" set to false to end that subscription.
		/// </summary>
		private string _subscribingGUID;

		/// <summary>
		/// Address, mask, gateway and DNS values that last passed validation in
		/// LabelTextBoxLeaveEvent; they are written back when a later edit fails. Both adapter
		/// panels share this one set.
		/// </summary>
		private string _preIPAddr;

		private string _preNetMask;

		private string _preGW;

		private string _preDNS1;

		private string _preDNS2;

		private string _preDNS3;

		/// <summary>
		/// Login password for the SFTP and SSH clients. GetPasswd fills it, and the tab-3 and
		/// refresh handlers call GetPasswd first when it is not yet set.
		/// </summary>
		private string _sshPasswd = string.Empty;

		private const int _sshPort = 21;

		private const string _sshUser = "root";

		private const string _appRootPath = "/usr/ZALBERIO/";

		/// <summary>
		/// Latest startup entries. GetStartupAPPList replaces the whole list and binds it to
		/// olvAppList.
		/// </summary>
		private List<StartAPPInfo> _startAppList = new List<StartAPPInfo>();

		/// <summary>
		/// Result of GetAllSubFiles: one root folder node holding the whole tree. It is bound to
		/// tlvFileTree.
		/// </summary>
		private List<RemoteFileTreeInfo> _fileTree;

		/// <summary>
		/// Substrings that GetSystemResource swaps inside lbStatus to show whether the last poll
		/// got any reply.
		/// </summary>
		private const string _connectStatus = "Connected";

		private const string _disconnectStatus = "Disconnected";

		/// <summary>
		/// True from the start of the reboot task until RebootRemoteSystem returns. The timer tick
		/// skips polling while it is set.
		/// </summary>
		private bool _remoteIsRebooting;

		private IContainer components;

		private JYFlowLayoutControl jyflSetting;

		private JYLabelLabel lbIPAddr;

		private ToolStrip toolStrip1;

		private ToolStripButton tsbSave;

		private SplitContainer splitContainer1;

		private JYLabelLabel lbDNSName;

		private JYLabelLabel lbStatus;

		private JYLabelLabel lbVendor;

		private JYLabelLabel lbHostName;

		private JYLabelLabel lbOS;

		private JYLabelTextBox lbtbCmt;

		private TabControl tabControl1;

		private TabPage tabPage1;

		private FlowLayoutPanel flowLayoutPanel2;

		private Label label1;

		private TabPage tabPage2;

		private JYLabelLabel lblbModel;

		private FlowLayoutPanel flpNetworkSettings;

		private Label label2;

		private JYFlowLayoutControl jyflNetworkSetting0;

		private JYLabelLabel lbMAC;

		private JYLabelTextBox lbtbIPv40;

		private JYLabelTextBox lbtbMask0;

		private JYLabelTextBox lbtbGW0;

		private JYLabelTextBox lbtbDNSServer1;

		private JYLabelCombox lbcbIPv4Cfg0;

		private JYFlowLayoutControl jyflNetworkSetting1;

		private JYLabelLabel jyLabelLabel1;

		private JYLabelCombox jyLabelCombox1;

		private JYLabelTextBox jyLabelTextBox1;

		private JYLabelTextBox jyLabelTextBox2;

		private JYLabelTextBox jyLabelTextBox3;

		private JYLabelTextBox jyLabelTextBox4;

		private JYLabelTextBox lbtbDNSServer2;

		private JYLabelTextBox lbtbDNSServer3;

		private JYLabelTextBox jyLabelTextBox7;

		private JYLabelTextBox jyLabelTextBox8;

		private TabPage tabPage3;

		private ImageList imageList1;

		private FlowLayoutPanel flowLayoutPanel1;

		private Label label3;

		private ObjectListView olvAppList;

		private OLVColumn olvColAppPri;

		private OLVColumn olvColAppPath;

		private OLVColumn olvColAppArgs;

		private OLVColumn olvColAppStatus;

		private OLVColumn olvColAppPID;

		private OLVColumn olvColOperation;

		private JYFlowLayoutControl jyflStartupApp;

		private Panel panel1;

		private JYFlowLayoutControl jyflRemoteTree;

		private Panel panel2;

		private TreeListView tlvFileTree;

		private OLVColumn olvColName;

		private Button btSetStartup;

		private Button btAppCreateFolder;

		private Button btAppUpload;

		private Button btAppRefresh;

		private OLVColumn olvColSize;

		private OLVColumn olvColModifiedTime;

		private Button btAppUnzip;

		private Button btAppDelete;

		private Button btStartupDelete;

		private Button btStartupRefresh;

		private OLVColumn olvColEnabled;

		private Button btStartupEdit;

		private ToolStripButton tsbChangePasswd;

		private JYFlowLayoutControl jyflSystemResource;

		private JYLabelLabel lblbPhysicMemTotal;

		private JYLabelLabel lblbPhysicMemAvailable;

		private JYLabelLabel lblbMainDiskSpace;

		private JYLabelLabel lblbAvailableDiskSpace;

		private System.Windows.Forms.Timer timer_UpdateRemoteSystemResource;

		private JYLabelLabel lblbCPUUsage;

		private ToolStripButton tsbReboot;

		public string Title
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

		public System.Windows.Forms.Form Form => this;

		/// <summary>
		/// The setter keeps the value only if it is a RemoteSystemInfoController. Any other type
		/// leaves _controller null.
		/// </summary>
		public BaseController Controller
		{
			get
			{
				return _controller;
			}
			set
			{
				_controller = (value as RemoteSystemInfoController);
			}
		}

		public RemoteSystemInfoView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// UpdateDisplay runs before any handler is wired, so loading the saved comment into
		/// lbtbCmt does not yet reach LabelTextBoxValueChangedEvent. It also starts the status
		/// subscription.
		/// </summary>
		private void RemoteDeviceGeneralInfoView_Load(object sender, EventArgs e)
		{
			UpdateDisplay();
			lbtbCmt.TextBoxValueChanged = LabelTextBoxValueChangedEvent;
			JYFlowLayoutControl ctlPanel = null;
			JYLabelCombox cfg = null;
			JYLabelLabel mac = null;
			JYLabelTextBox addr = null;
			JYLabelTextBox mask = null;
			JYLabelTextBox gw = null;
			JYLabelTextBox dns = null;
			JYLabelTextBox dns2 = null;
			JYLabelTextBox dns3 = null;
			// For each adapter index, find the panel whose Tag is that index as text, then its
			// eight tagged fields. A panel that lacks any field is left unwired.
			for (int i = 0; i < MaxAdapterCount; i++)
			{
				if (FindControl(flpNetworkSettings.Controls, i.ToString(), ref ctlPanel) && ctlPanel != null && FindNetSettingsConfig(ctlPanel, ref mac, ref cfg, ref addr, ref mask, ref gw, ref dns, ref dns2, ref dns3))
				{
					cfg.ComboBoxSelectedIndexChanged = NetConfigChangedEvent;
					addr.TextBoxLeave = LabelTextBoxLeaveEvent;
					mask.TextBoxLeave = LabelTextBoxLeaveEvent;
					gw.TextBoxLeave = LabelTextBoxLeaveEvent;
					dns.TextBoxLeave = LabelTextBoxLeaveEvent;
					dns2.TextBoxLeave = LabelTextBoxLeaveEvent;
					dns3.TextBoxLeave = LabelTextBoxLeaveEvent;
				}
			}
			// Keeps the selected node highlighted after the tree loses focus. The file buttons act
			// on that node.
			tlvFileTree.HideSelection = false;
			// Only folders get an expander. ChildrenGetter then returns the Child list that
			// GetAllSubFiles built, so expanding a node makes no remote call.
			tlvFileTree.CanExpandGetter = delegate(object x)
			{
				RemoteFileTreeInfo remoteFileTreeInfo3 = (RemoteFileTreeInfo)x;
				return remoteFileTreeInfo3.IsFolder;
			};
			tlvFileTree.ChildrenGetter = delegate(object x)
			{
				try
				{
					RemoteFileTreeInfo remoteFileTreeInfo2 = (RemoteFileTreeInfo)x;
					return remoteFileTreeInfo2.Child;
				}
				catch (UnauthorizedAccessException)
				{
					return new List<RemoteFileTreeInfo>();
				}
			};
			// Returns a key of imageList1 as set in InitializeComponent. Folders are tested first,
			// then the file extension; any other file, or any error, gives "unknow".
			olvColName.ImageGetter = delegate(object x)
			{
				try
				{
					RemoteFileTreeInfo remoteFileTreeInfo = (RemoteFileTreeInfo)x;
					if (remoteFileTreeInfo.IsFolder)
					{
						return "folder";
					}
					if (remoteFileTreeInfo.Name.EndsWith(".exe"))
					{
						return "exe";
					}
					if (remoteFileTreeInfo.Name.EndsWith(".zip"))
					{
						return "zip";
					}
					if (remoteFileTreeInfo.Name.EndsWith(".dll"))
					{
						return "dll";
					}
					return "unknow";
				}
				catch
				{
					return "unknow";
				}
			};
			// Enabled is shown as the text "True" or "False", which the MappedImageRenderer below
			// maps to the Enabled and Disabled images.
			olvColEnabled.AspectGetter = delegate(object x)
			{
				try
				{
					return (x as StartAPPInfo).Enabled.ToString();
				}
				catch
				{
					return false.ToString();
				}
			};
			olvColEnabled.Renderer = new MappedImageRenderer(true.ToString(), BELDEVIA.Properties.Resources.Enabled, false.ToString(), BELDEVIA.Properties.Resources.Disabled);
			// Drops "/usr/" from the displayed path, e.g. "/usr/x/run.exe" shows as "x/run.exe".
			olvColAppPath.AspectGetter = delegate(object x)
			{
				try
				{
					return (x as StartAPPInfo).Path.Replace("/usr/", "");
				}
				catch
				{
					return "";
				}
			};
			// Caption of the operation button: "Kill" for a running enabled entry, "Start" for a
			// stopped one, and blank for a disabled one. olvAppList_ButtonClick chooses its action
			// by IsRunning alone.
			olvColOperation.AspectGetter = delegate(object x)
			{
				try
				{
					StartAPPInfo sAI = x as StartAPPInfo;
					return sAI.Enabled ? (sAI.IsRunning ? "Kill" : "Start") : "";
				}
				catch
				{
					return "";
				}
			};
			olvColAppStatus.AspectGetter = delegate(object x)
			{
				try
				{
					return ((!(x as StartAPPInfo).IsRunning) ? "Not Started" : "Running");
				}
				catch
				{
					return "Not Running";
				}
			};
			// A PID of zero or below shows as blank.
			olvColAppPID.AspectGetter = delegate(object x)
			{
				try
				{
					return ((x as StartAPPInfo).PID > 0) ? (x as StartAPPInfo).PID.ToString() : "";
				}
				catch
				{
					return "";
				}
			};
			// Runs the first poll at once instead of after a full 5000 ms interval. The tick
			// re-arms the timer itself when it finishes.
			timer_UpdateRemoteSystemResource_Tick(null, null);
		}

		/// <summary>
		/// Save follows whether the comment differs from the loaded text, so typing and then
		/// restoring the old text disables it again.
		/// </summary>
		private void LabelTextBoxValueChangedEvent(object sender, object e)
		{
			object tag = _controller.Node.Tag;
			if (_controller.Node.Type != NodeType.RemoteSystem)
			{
				return;
			}
			tsbSave.Enabled = (lbtbCmt.TextBoxText != _lastSavedComment);
		}

		/// <summary>
		/// sender is the inner combo box. Its parent is the JYLabelCombox, and that control's
		/// parent is the adapter panel whose Tag selects the "eth" key in _ipConfigs.
		/// </summary>
		private void NetConfigChangedEvent(object sender, object e)
		{
			// Any exception ends the handler without a message, so the fields may be only partly
			// switched.
			try
			{
				JYLabelCombox combox = (sender as Control).Parent as JYLabelCombox;
				JYFlowLayoutControl jyFlowLayoutControl = combox.Parent as JYFlowLayoutControl;
				JYLabelLabel mac = null;
				JYLabelTextBox addr = null;
				JYLabelTextBox mask = null;
				JYLabelTextBox gw = null;
				JYLabelTextBox dns = null;
				JYLabelTextBox dns2 = null;
				JYLabelTextBox dns3 = null;
				if (jyFlowLayoutControl == null || !FindNetSettingsConfig(jyFlowLayoutControl, ref mac, ref combox, ref addr, ref mask, ref gw, ref dns, ref dns2, ref dns3))
				{
					return;
				}
				// DHCP: the fields stay visible but read-only, and Save is enabled when the stored
				// scheme for this adapter is "DHCP".
				if (combox.ComboBoxSelectedIndex == 0)
				{
					addr.TextBoxEnabled = (mask.TextBoxEnabled = (gw.TextBoxEnabled = (dns.TextBoxEnabled = (dns2.TextBoxEnabled = (dns3.TextBoxEnabled = false)))));
					addr.Visible = (mask.Visible = (gw.Visible = (dns.Visible = (dns2.Visible = (dns3.Visible = true)))));
					tsbSave.Enabled = (_ipConfigs.ContainsKey("eth" + jyFlowLayoutControl.Tag.ToString()) && _ipConfigs["eth" + jyFlowLayoutControl.Tag.ToString()].IPAddressScheme.Equals("DHCP"));
				}
				else if (combox.ComboBoxSelectedIndex == 1)
				{
					// Static: the fields become editable, and Save is enabled when the stored
					// scheme is "DHCP" or the stored adapter is disabled.
					addr.Visible = (mask.Visible = (gw.Visible = (dns.Visible = (dns2.Visible = (dns3.Visible = true)))));
					dns3.TextBoxEnabled = (dns2.TextBoxEnabled = (dns.TextBoxEnabled = (gw.TextBoxEnabled = (mask.TextBoxEnabled = (addr.TextBoxEnabled = true)))));
					tsbSave.Enabled = (_ipConfigs.ContainsKey("eth" + jyFlowLayoutControl.Tag.ToString()) && (_ipConfigs["eth" + jyFlowLayoutControl.Tag.ToString()].IPAddressScheme.Equals("DHCP") || !_ipConfigs["eth" + jyFlowLayoutControl.Tag.ToString()].AdapterEnabled));
				}
				else if (combox.ComboBoxSelectedIndex == 2)
				{
					// Disabled: the fields are hidden, and Save is enabled when the stored adapter
					// is enabled.
					addr.Visible = (mask.Visible = (gw.Visible = (dns.Visible = (dns2.Visible = (dns3.Visible = false)))));
					tsbSave.Enabled = (_ipConfigs.ContainsKey("eth" + jyFlowLayoutControl.Tag.ToString()) && _ipConfigs["eth" + jyFlowLayoutControl.Tag.ToString()].AdapterEnabled);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs when focus leaves any of the six address fields, and it validates the whole panel,
		/// not only the field that was left.
		/// </summary>
		private void LabelTextBoxLeaveEvent(object sender, object e)
		{
			TextBox textbox = null;
			JYLabelTextBox addr = null;
			JYLabelTextBox mask = null;
			JYLabelTextBox gw = null;
			JYLabelTextBox dns1 = null;
			JYLabelTextBox dns2 = null;
			JYLabelTextBox dns3 = null;
			try
			{
				textbox = (sender as TextBox);
				JYLabelTextBox textBox = textbox.Parent as JYLabelTextBox;
				JYFlowLayoutControl jyFlowLayoutControl = textBox.Parent as JYFlowLayoutControl;
				JYLabelLabel mac = null;
				JYLabelCombox cfg = null;
				if (jyFlowLayoutControl == null || !FindNetSettingsConfig(jyFlowLayoutControl, ref mac, ref cfg, ref addr, ref mask, ref gw, ref dns1, ref dns2, ref dns3))
				{
					return;
				}
				// Address and mask must pass CheckIPValid. Gateway and DNS may also be blank, e.g.
				// "" is accepted for DNS2 but rejected for the mask.
				if (!CheckIPValid(addr.TextBoxText))
				{
					throw new Exception("Invalid IP Address.");
				}
				if (!CheckIPValid(mask.TextBoxText))
				{
					throw new Exception("Invalid net mask.");
				}
				if (!CheckIPValid(gw.TextBoxText) && !string.IsNullOrWhiteSpace(gw.TextBoxText))
				{
					throw new Exception("Invalid gateway.");
				}
				if (!CheckIPValid(dns1.TextBoxText) && !string.IsNullOrWhiteSpace(dns1.TextBoxText))
				{
					throw new Exception("Invalid DNS1.");
				}
				if (!CheckIPValid(dns2.TextBoxText) && !string.IsNullOrWhiteSpace(dns2.TextBoxText))
				{
					throw new Exception("Invalid DNS2.");
				}
				if (!CheckIPValid(dns3.TextBoxText) && !string.IsNullOrWhiteSpace(dns3.TextBoxText))
				{
					throw new Exception("Invalid DNS3.");
				}
				// All six values passed, so they become the restore point for the next failed
				// edit.
				_preIPAddr = addr.TextBoxText;
				_preNetMask = mask.TextBoxText;
				_preGW = gw.TextBoxText;
				_preDNS1 = dns1.TextBoxText;
				_preDNS2 = dns2.TextBoxText;
				_preDNS3 = dns3.TextBoxText;
				// CheckIPConfigChanged decides Save from the adapter key, the combo index and the
				// six values.
				tsbSave.Enabled = CheckIPConfigChanged("eth" + jyFlowLayoutControl.Tag?.ToString(), cfg.ComboBoxSelectedIndex, addr.TextBoxText, mask.TextBoxText, gw.TextBoxText, dns1.TextBoxText, dns2.TextBoxText, dns3.TextBoxText);
			}
			catch (Exception descr)
			{
				// A failed check shows its message, puts focus back on the text box that was left
				// and restores the last values that passed. Errors during the restore are ignored.
				MessageBox.Show(Mainview.Instance, descr.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				try
				{
					textbox?.Focus();
					addr.TextBoxText = _preIPAddr;
					mask.TextBoxText = _preNetMask;
					gw.TextBoxText = _preGW;
					dns1.TextBoxText = _preDNS1;
					dns2.TextBoxText = _preDNS2;
					dns3.TextBoxText = _preDNS3;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Polls system resources on a worker thread. The timer is disabled first so that a slow
		/// reply, which can take up to 3000 ms, cannot overlap the next tick.
		/// </summary>
		private void timer_UpdateRemoteSystemResource_Tick(object sender, EventArgs e)
		{
			// No poll while a reboot is in progress or the view is hidden, and the timer is left
			// as it is.
			if (_remoteIsRebooting || !base.Visible)
			{
				return;
			}
			timer_UpdateRemoteSystemResource.Enabled = false;
			Task.Factory.StartNew(delegate
			{
				try
				{
					GetSystemResource();
				}
				catch
				{
				}
				finally
				{
					try
					{
						// Re-arms the timer only if the System tab is still selected. BeginInvoke
						// throws once the window handle is gone, and that is caught here.
						BeginInvoke((Action)delegate
						{
							timer_UpdateRemoteSystemResource.Enabled = (tabControl1.SelectedIndex == 0);
						});
					}
					catch
					{
					}
				}
			});
		}

		/// <summary>
		/// A tab switch is blocked while the wait cursor shows. With pending edits the user is
		/// asked: Yes saves and stays on this tab, No drops the edits and switches, Cancel stays.
		/// </summary>
		private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
		{
			if (base.UseWaitCursor)
			{
				e.Cancel = true;
				return;
			}
			if (tsbSave.Enabled)
			{
				DialogResult dialogResult = MessageBox.Show(Mainview.Instance, "Save changes?", "ZALBERIO Device Manager", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (dialogResult == DialogResult.Yes)
				{
					tsbSave_Click(null, null);
					e.Cancel = true;
				}
				else if (dialogResult == DialogResult.No)
				{
					tsbSave.Enabled = false;
				}
				else
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Each tab loads its data when it is selected. Only the System tab keeps the resource
		/// timer running.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				timer_UpdateRemoteSystemResource.Enabled = (tabControl1.SelectedIndex == 0);
				if (tabControl1.SelectedIndex != 0)
				{
					if (tabControl1.SelectedIndex == 1)
					{
						JYFlowLayoutControl ctlPanle = null;
						JYFlowLayoutControl jyFlowLayoutControl = null;
						// Panel "0" is disabled with a wait cursor and panel "1" is hidden while
						// GetNetworkInfos runs in the background.
						FindControl(flpNetworkSettings.Controls, "0", ref ctlPanle);
						FindControl(flpNetworkSettings.Controls, "1", ref jyFlowLayoutControl);
						ctlPanle.UseWaitCursor = true;
						ctlPanle.Enabled = false;
						jyFlowLayoutControl.Visible = false;
						Task.Factory.StartNew(GetNetworkInfos);
					}
					else if (tabControl1.SelectedIndex == 2)
					{
						base.UseWaitCursor = true;
						Task.Factory.StartNew(delegate
						{
							// The password comes first, because GetAppFolderTree logs in over SFTP
							// with it.
							try
							{
								if (string.IsNullOrEmpty(_sshPasswd))
								{
									GetPasswd();
								}
								GetStartupAPPList();
								GetAppFolderTree();
							}
							catch (Exception ex)
							{
								BeginInvoke((Action)delegate
								{
									MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
								});
							}
							finally
							{
								BeginInvoke((Action)delegate
								{
									base.UseWaitCursor = false;
								});
							}
						});
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Save acts on the current tab. The comment is sent synchronously on the UI thread; IP
		/// settings are sent on a worker task.
		/// </summary>
		private void tsbSave_Click(object sender, EventArgs e)
		{
			try
			{
				if (tabControl1.SelectedIndex == 0)
				{
					// If SetComment throws, the next line is skipped and Save stays enabled for a
					// retry.
					SetComment();
					tsbSave.Enabled = false;
				}
				else if (tabControl1.SelectedIndex == 1)
				{
					Task.Factory.StartNew(delegate
					{
						try
						{
							SetIPConfig();
						}
						catch (Exception ex3)
						{
							BeginInvoke((Action)delegate
							{
								MessageBox.Show(Mainview.Instance, ex3.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
							});
						}
						finally
						{
							BeginInvoke((Action)delegate
							{
								// Save is disabled after SetIPConfig whether it succeeded or
								// failed.
								tsbSave.Enabled = false;
							});
						}
					});
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void tsbChangePasswd_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// After confirmation, the reboot request and the wait for the system to come back run
		/// inside one task.
		/// </summary>
		private void tsbReboot_Click(object sender, EventArgs e)
		{
			if (DialogResult.Cancel == MessageBox.Show(Mainview.Instance, "Sure to reboot remote system?", "ZALBERIO Device Manager", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk))
			{
				return;
			}
			Task.Factory.StartNew(delegate
			{
				// Set inside the task, so polling stops only once the task starts. The finally
				// clears it even on failure.
				_remoteIsRebooting = true;
				try
				{
					RebootRemoteSystem();
				}
				catch (Exception ex3)
				{
					BeginInvoke((Action)delegate
					{
						MessageBox.Show(Mainview.Instance, ex3.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
					});
				}
				finally
				{
					_remoteIsRebooting = false;
				}
			});
		}

		private void RemoteSystemInfoView_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// Ends the status subscription, which waits for its task and tells the remote, then stops
		/// polling.
		/// </summary>
		private void RemoteSystemInfoView_FormClosed(object sender, FormClosedEventArgs e)
		{
			CancelSubscribing();
			timer_UpdateRemoteSystemResource.Enabled = false;
		}

		/// <summary>
		/// Hiding the docked view ends the subscription. The timer is stopped on every visibility
		/// change, and selecting the System tab re-arms it.
		/// </summary>
		private void RemoteSystemInfoView_VisibleChanged(object sender, EventArgs e)
		{
			try
			{
				if (!base.Visible)
				{
					CancelSubscribing();
				}
				timer_UpdateRemoteSystemResource.Enabled = false;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Edit and Delete need a selected entry.
		/// </summary>
		private void olvAppList_SelectedIndexChanged(object sender, EventArgs e)
		{
			btStartupEdit.Enabled = (btStartupDelete.Enabled = (olvAppList.SelectedObject != null));
		}

		/// <summary>
		/// Enables file buttons by node kind: a folder gets Delete, Create Sub Folder and Upload;
		/// ".exe" gets Delete and Set as Startup; ".zip" gets Delete and Unzip; any other file gets
		/// Delete only. Refresh is not touched here.
		/// </summary>
		private void tlvFileTree_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (tlvFileTree.SelectedObject == null)
			{
				btAppUnzip.Enabled = (btAppCreateFolder.Enabled = (btAppUpload.Enabled = (btSetStartup.Enabled = (btAppDelete.Enabled = false))));
				return;
			}
			btAppDelete.Enabled = false;
			RemoteFileTreeInfo remoteFileTreeInfo = tlvFileTree.SelectedObject as RemoteFileTreeInfo;
			if (remoteFileTreeInfo.IsFolder)
			{
				btAppDelete.Enabled = (btAppCreateFolder.Enabled = (btAppUpload.Enabled = true));
				btAppUnzip.Enabled = (btSetStartup.Enabled = false);
			}
			else if (remoteFileTreeInfo.Name.EndsWith(".exe"))
			{
				btAppUnzip.Enabled = (btAppCreateFolder.Enabled = (btAppUpload.Enabled = false));
				btAppDelete.Enabled = (btSetStartup.Enabled = true);
			}
			else if (remoteFileTreeInfo.Name.EndsWith(".zip"))
			{
				btSetStartup.Enabled = (btAppCreateFolder.Enabled = (btAppUpload.Enabled = false));
				btAppDelete.Enabled = (btAppUnzip.Enabled = true);
			}
			else
			{
				btAppUnzip.Enabled = (btSetStartup.Enabled = (btAppCreateFolder.Enabled = (btAppUpload.Enabled = false)));
				btAppDelete.Enabled = true;
			}
		}

		/// <summary>
		/// Reloads only the startup list. While it runs, the tree's Refresh and Delete buttons are
		/// disabled; Refresh is enabled again afterwards.
		/// </summary>
		private void btStartupRefresh_Click(object sender, EventArgs e)
		{
			jyflStartupApp.UseWaitCursor = true;
			btAppRefresh.Enabled = false;
			btAppDelete.Enabled = false;
			Task.Factory.StartNew(delegate
			{
				if (string.IsNullOrEmpty(_sshPasswd))
				{
					GetPasswd();
				}
				GetStartupAPPList();
				BeginInvoke((Action)delegate
				{
					jyflStartupApp.UseWaitCursor = false;
					btAppRefresh.Enabled = true;
				});
			});
		}

		/// <summary>
		/// The delete runs on the UI thread, and DeleteStartupApp reloads the list on success.
		/// </summary>
		private void btStartupDelete_Click(object sender, EventArgs e)
		{
			if (olvAppList.SelectedObject == null)
			{
				return;
			}
			StartAPPInfo startAPPInfo = olvAppList.SelectedObject as StartAPPInfo;
			if (DialogResult.Cancel == MessageBox.Show(Mainview.Instance, "Sure to delete selected startup application", "ZALBERIO Device Manager", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk))
			{
				return;
			}
			try
			{
				DeleteStartupApp(startAPPInfo);
				MessageBox.Show(Mainview.Instance, "Delete success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception ex)
			{
				MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// A running entry must be killed before it can be edited. The dialog's StartAPPInfo result
		/// is sent through AddOrModifyStartupApp on a worker task.
		/// </summary>
		private void btStartupEdit_Click(object sender, EventArgs e)
		{
			if (olvAppList.SelectedObject == null)
			{
				return;
			}
			StartAPPInfo startAPPInfo = olvAppList.SelectedObject as StartAPPInfo;
			if (startAPPInfo.IsRunning)
			{
				MessageBox.Show(Mainview.Instance, "Application is running. You need to kill it before editting.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			DialogRemoteAddStartup dialogRemoteAddStartup = new DialogRemoteAddStartup(startAPPInfo, null);
			// Places the dialog 200 px left of and 188 px above the button, clamped at 0. Example:
			// a button at screen (150, 400) gives (0, 212).
			dialogRemoteAddStartup.Location = new Point(Math.Max(0, btStartupEdit.PointToScreen(Point.Empty).X - 200), Math.Max(0, btStartupEdit.PointToScreen(Point.Empty).Y - 188));
			if (dialogRemoteAddStartup.ShowDialog(Mainview.Instance) == DialogResult.OK && dialogRemoteAddStartup.StartAPPInfo != null)
			{
				base.UseWaitCursor = true;
				Task.Factory.StartNew(delegate
				{
					try
					{
						AddOrModifyStartupApp(dialogRemoteAddStartup.StartAPPInfo);
					}
					catch (Exception ex)
					{
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
						});
					}
					finally
					{
						BeginInvoke((Action)delegate
						{
							base.UseWaitCursor = false;
						});
					}
				});
			}
		}

		/// <summary>
		/// Handles the operation column button. A stopped entry is started at once; a running one
		/// is killed after a Yes. Both calls reload the list on success.
		/// </summary>
		private void olvAppList_ButtonClick(object sender, CellClickEventArgs e)
		{
			if (e.Model == null)
			{
				return;
			}
			StartAPPInfo selected = e.Model as StartAPPInfo;
			if (!selected.IsRunning)
			{
				jyflStartupApp.UseWaitCursor = true;
				Task.Factory.StartNew(delegate
				{
					try
					{
						StartStartupApp(selected);
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(Mainview.Instance, "Start Success. ", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						});
					}
					catch (Exception ex2)
					{
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(Mainview.Instance, "Start failed. " + ex2.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
						});
					}
					finally
					{
						BeginInvoke((Action)delegate
						{
							jyflStartupApp.UseWaitCursor = false;
						});
					}
				});
			}
			else
			{
				if (MessageBox.Show(Mainview.Instance, "Sure to Kill this application.", "ZALBERIO Device Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}
				jyflStartupApp.UseWaitCursor = true;
				Task.Factory.StartNew(delegate
				{
					try
					{
						KillStartupApp(selected);
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(Mainview.Instance, "Kill Success. ", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						});
					}
					catch (Exception ex)
					{
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(Mainview.Instance, "Kill failed. " + ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
						});
					}
					finally
					{
						BeginInvoke((Action)delegate
						{
							jyflStartupApp.UseWaitCursor = false;
						});
					}
				});
			}
		}

		/// <summary>
		/// Reloads only the file tree, fetching the password first if it is not yet known.
		/// </summary>
		private void btAppRefresh_Click(object sender, EventArgs e)
		{
			jyflRemoteTree.UseWaitCursor = true;
			Task.Factory.StartNew(delegate
			{
				if (string.IsNullOrEmpty(_sshPasswd))
				{
					GetPasswd();
				}
				GetAppFolderTree();
				BeginInvoke((Action)delegate
				{
					jyflRemoteTree.UseWaitCursor = false;
				});
			});
		}

		/// <summary>
		/// Deletes on the UI thread, then reloads the tree. The reload re-expands the nearest
		/// ancestor that still exists.
		/// </summary>
		private void btAppDelete_Click(object sender, EventArgs e)
		{
			if (tlvFileTree.SelectedObject == null)
			{
				return;
			}
			RemoteFileTreeInfo remoteFileTreeInfo = tlvFileTree.SelectedObject as RemoteFileTreeInfo;
			if (DialogResult.Cancel == MessageBox.Show(Mainview.Instance, "Sure to delete selected " + (remoteFileTreeInfo.IsFolder ? "folder? " : "file? "), "ZALBERIO Device Manager", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk))
			{
				return;
			}
			try
			{
				DeleteFolderOrFile(remoteFileTreeInfo);
				GetAppFolderTree();
				MessageBox.Show(Mainview.Instance, "Delete success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception ex)
			{
				MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// An exit status of 0 from unzip counts as success and any other code as failure. The tree
		/// is reloaded in both cases.
		/// </summary>
		private void btAppUnzip_Click(object sender, EventArgs e)
		{
			if (tlvFileTree.SelectedObject == null)
			{
				return;
			}
			RemoteFileTreeInfo selected = tlvFileTree.SelectedObject as RemoteFileTreeInfo;
			jyflRemoteTree.UseWaitCursor = true;
			Task.Factory.StartNew(delegate
			{
				try
				{
					if (UnzipFile(selected) == 0)
					{
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(Mainview.Instance, "Unzip success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						});
					}
					else
					{
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(Mainview.Instance, "Unzip failed.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
						});
					}
					GetAppFolderTree();
				}
				catch (Exception ex2)
				{
					BeginInvoke((Action)delegate
					{
						MessageBox.Show(Mainview.Instance, ex2.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
					});
				}
				BeginInvoke((Action)delegate
				{
					jyflRemoteTree.UseWaitCursor = false;
				});
			});
		}

		/// <summary>
		/// The dialog opens 180 px left of and 150 px above the mouse, clamped at 0.
		/// </summary>
		private void btAppCreateFolder_Click(object sender, EventArgs e)
		{
			if (tlvFileTree.SelectedObject == null)
			{
				return;
			}
			RemoteFileTreeInfo parent = tlvFileTree.SelectedObject as RemoteFileTreeInfo;
			DialogRemoteNewFolder dialogRemoteNewFolder = new DialogRemoteNewFolder(parent);
			dialogRemoteNewFolder.Location = new Point(Math.Max(0, Control.MousePosition.X - 180), Math.Max(0, Control.MousePosition.Y - 150));
			if (DialogResult.OK == dialogRemoteNewFolder.ShowDialog(Mainview.Instance))
			{
				try
				{
					CreateFolder(parent, dialogRemoteNewFolder.FolderName);
					GetAppFolderTree();
					MessageBox.Show(Mainview.Instance, "Create sub folder success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				catch (Exception ex)
				{
					MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// Only a folder can receive uploads. Several local files may be chosen, and each is copied
		/// into the folder under its own file name.
		/// </summary>
		private void btAppUpload_Click(object sender, EventArgs e)
		{
			if (tlvFileTree.SelectedObject == null)
			{
				return;
			}
			RemoteFileTreeInfo selected = tlvFileTree.SelectedObject as RemoteFileTreeInfo;
			if (selected.IsFolder)
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Filter = "(*.*)|*.*";
				openFileDialog.Multiselect = true;
				if (openFileDialog.ShowDialog(Mainview.Instance) == DialogResult.OK)
				{
					List<string> filesList = openFileDialog.FileNames.ToList();
					if (filesList == null || filesList.Count == 0)
					{
						return;
					}
					jyflRemoteTree.UseWaitCursor = true;
					Task.Factory.StartNew(delegate
					{
						try
						{
							int upResult = UploadFiles(selected, filesList);
							// Example: with 3 files chosen and 2 uploaded, the message is "Upload
							// 2 files success."; with 0 uploaded it is the all-failed message.
							if (upResult == filesList.Count)
							{
								BeginInvoke((Action)delegate
								{
									MessageBox.Show(Mainview.Instance, "Upload all files success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								});
							}
							else if (filesList.Count > upResult && upResult > 0)
							{
								BeginInvoke((Action)delegate
								{
									MessageBox.Show(Mainview.Instance, $"Upload {upResult} files success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								});
							}
							else
							{
								BeginInvoke((Action)delegate
								{
									MessageBox.Show(Mainview.Instance, "Upload all files failed.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
								});
							}
							GetAppFolderTree();
						}
						catch (Exception ex3)
						{
							BeginInvoke((Action)delegate
							{
								MessageBox.Show(Mainview.Instance, ex3.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							});
						}
						BeginInvoke((Action)delegate
						{
							jyflRemoteTree.UseWaitCursor = false;
						});
					});
				}
			}
		}

		/// <summary>
		/// Only a ".exe" file can become a startup entry. The dialog starts with no entry and the
		/// file's full remote path.
		/// </summary>
		private void btSetStartup_Click(object sender, EventArgs e)
		{
			if (tlvFileTree.SelectedObject == null)
			{
				return;
			}
			RemoteFileTreeInfo remoteFileTreeInfo = tlvFileTree.SelectedObject as RemoteFileTreeInfo;
			if (remoteFileTreeInfo.IsFolder || !remoteFileTreeInfo.Name.EndsWith(".exe"))
			{
				return;
			}
			DialogRemoteAddStartup dialogRemoteAddStartup = new DialogRemoteAddStartup(null, remoteFileTreeInfo.FullName);
			dialogRemoteAddStartup.Location = new Point(Math.Max(0, btSetStartup.PointToScreen(Point.Empty).X - 445), Math.Max(0, btSetStartup.PointToScreen(Point.Empty).Y - 308));
			if (dialogRemoteAddStartup.ShowDialog(Mainview.Instance) == DialogResult.OK && dialogRemoteAddStartup.StartAPPInfo != null)
			{
				base.UseWaitCursor = true;
				Task.Factory.StartNew(delegate
				{
					try
					{
						AddOrModifyStartupApp(dialogRemoteAddStartup.StartAPPInfo);
					}
					catch (Exception ex)
					{
						BeginInvoke((Action)delegate
						{
							MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
						});
					}
					finally
					{
						BeginInvoke((Action)delegate
						{
							base.UseWaitCursor = false;
						});
					}
				});
			}
		}

		/// <summary>
		/// Fills the System tab from the node's PeripheralInfo and the RemoteSystemModel in its
		/// Tag, shows the first IP address that every request uses, then starts the status
		/// subscription. Other node types are ignored.
		/// </summary>
		private void UpdateDisplay()
		{
			if (_controller.Node.Type != NodeType.RemoteSystem)
			{
				return;
			}
			lbHostName.Label2Text = ((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).HostName;
			lbIPAddr.Label2Text = ((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0];
			lbDNSName.Label2Text = ((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).DNSName;
			lblbModel.Label2Text = (_controller.Node.Tag as PeripheralInfo).Model;
			lbVendor.Label2Text = (_controller.Node.Tag as PeripheralInfo).Vendor;
			lbOS.Label2Text = ((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).OS;
			lbtbCmt.TextBoxText = ((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).Comment;
			// Baseline compared by LabelTextBoxValueChangedEvent.
			_lastSavedComment = lbtbCmt.TextBoxText;
			SubscribeStatus();
		}

		/// <summary>
		/// Asks for the settings of every adapter ("*") and stores the JSON map in _ipConfigs. Any
		/// failure is swallowed and the previous map is kept.
		/// </summary>
		private void GetNetworkInfos()
		{
			try
			{
				RMObject request = new RMObject();
				request.IsRequest = true;
				request.SessionID = GetHashCode();
				request.CommandType = RMCommandType.RequestQueryIPConfig;
				request.StringParam1 = "*";
				// Same reply check as every UDP call in this view: non-null, StatusOK and a
				// session ID equal to this instance's hash code. The last argument, 3000, is the
				// timeout.
				RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
				if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
				{
					_ipConfigs = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, IPConfig>>(reply.StringParam1);
				}
			}
			catch
			{
			}
			finally
			{
				BeginInvoke((Action)delegate
				{
					if (_ipConfigs != null)
					{
						try
						{
						}
						catch (Exception)
						{
						}
					}
				});
			}
		}

		/// <summary>
		/// Fills the eight fields of one adapter panel by Tag ("MAC", "CFG", "ADDR", "MASK", "GW",
		/// "DNS1", "DNS2", "DNS3") and returns false at the first one missing; refs found before
		/// that point are already set.
		/// </summary>
		private bool FindNetSettingsConfig(JYFlowLayoutControl ctlPanel, ref JYLabelLabel mac, ref JYLabelCombox cfg, ref JYLabelTextBox addr, ref JYLabelTextBox mask, ref JYLabelTextBox gw, ref JYLabelTextBox dns1, ref JYLabelTextBox dns2, ref JYLabelTextBox dns3)
		{
			if (ctlPanel == null)
			{
				return false;
			}
			if (!FindControl(ctlPanel.Controls, "MAC", ref mac))
			{
				return false;
			}
			if (!FindControl(ctlPanel.Controls, "CFG", ref cfg))
			{
				return false;
			}
			if (!FindControl(ctlPanel.Controls, "ADDR", ref addr))
			{
				return false;
			}
			if (!FindControl(ctlPanel.Controls, "MASK", ref mask))
			{
				return false;
			}
			if (!FindControl(ctlPanel.Controls, "GW", ref gw))
			{
				return false;
			}
			if (!FindControl(ctlPanel.Controls, "DNS1", ref dns1))
			{
				return false;
			}
			if (!FindControl(ctlPanel.Controls, "DNS2", ref dns2))
			{
				return false;
			}
			if (!FindControl(ctlPanel.Controls, "DNS3", ref dns3))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Searches only direct children, without recursion, for the first TChild whose Tag text
		/// equals tag. When nothing matches, the ref is left unchanged.
		/// </summary>
		private static bool FindControl<TChild>(Control.ControlCollection controlCollection, string tag, ref TChild children) where TChild : Control
		{
			foreach (Control item in controlCollection)
			{
				if (item is TChild && (item as TChild).Tag.ToString() == tag)
				{
					children = (TChild)item;
					return true;
				}
			}
			return false;
		}

		private bool CheckIPConfigChanged(string eth, int cfgIdx, string addr, string mask, string gw, string dns1, string dns2, string dns3)
		{
			return false;
		}

		private bool CheckIPValid(string ipAddr)
		{
			Regex regex = new Regex("^((2[0-4]\\d|25[0-5]|[01]?\\d\\d?)\\.){3}(2[0-4]\\d|25[0-5]|[01]?\\d\\d?)$");
			return regex.IsMatch(ipAddr);
		}

		/// <summary>
		/// Asks for Comment, CPU, Memory and Disk in one property query, then updates the System
		/// Resource labels on the UI thread.
		/// </summary>
		private void GetSystemResource()
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestGetProperty;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			List<string> list = new List<string>();
			list.AddRange(new string[4]
			{
				"Comment",
				"CPU",
				"Memory",
				"Disk"
			});
			request.StringParam1 = Newtonsoft.Json.JsonConvert.SerializeObject(list);
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				try
				{
					Dictionary<string, string> rspInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(reply.StringParam1);
					if (rspInfo != null)
					{
						BeginInvoke((Action)delegate
						{
							try
							{
								if (rspInfo.ContainsKey("Memory"))
								{
									string[] array2 = rspInfo["Memory"].Split('/');
									// Memory arrives as "available/total", and each part is
									// divided by 1024 twice and truncated. Example:
									// "2147483648/8589934592" shows 2048 MB available and 8192 MB
									// total. Disk is handled the same way.
									lblbPhysicMemAvailable.Label2Text = ((long)(Convert.ToDouble(array2[0]) / 1024.0 / 1024.0)).ToString() + " MB";
									lblbPhysicMemTotal.Label2Text = ((long)(Convert.ToDouble(array2[1]) / 1024.0 / 1024.0)).ToString() + " MB";
								}
								if (rspInfo.ContainsKey("Disk"))
								{
									string[] array3 = rspInfo["Disk"].Split('/');
									lblbAvailableDiskSpace.Label2Text = ((long)(Convert.ToDouble(array3[0]) / 1024.0 / 1024.0)).ToString() + " MB";
									lblbMainDiskSpace.Label2Text = ((long)(Convert.ToDouble(array3[1]) / 1024.0 / 1024.0)).ToString() + " MB";
								}
								if (rspInfo.ContainsKey("CPU"))
								{
									// CPU is shown with one decimal, e.g. "12.345" becomes
									// "12.3%".
									lblbCPUUsage.Label2Text = Convert.ToSingle(rspInfo["CPU"]).ToString("F1") + "%";
								}
							}
							catch
							{
							}
						});
						// A successful poll while the label still says Disconnected starts a new
						// subscription on another task.
						if (lbStatus.Label2Text.Contains(_disconnectStatus))
						{
							Task.Factory.StartNew(delegate
							{
								try
								{
									SubscribeStatus();
								}
								catch
								{
								}
							});
						}
					}
				}
				catch
				{
				}
			}
			else
			{
				// No reply changes the status to Disconnected; a reply that fails the checks
				// changes it back to Connected. Either way the throw below is caught by the timer
				// tick.
				if (reply == null)
				{
					lbStatus.Label2Text = lbStatus.Label2Text.Replace(_connectStatus, _disconnectStatus);
				}
				else
				{
					lbStatus.Label2Text = lbStatus.Label2Text.Replace(_disconnectStatus, _connectStatus);
				}
				throw new Exception("Get system resource failed.");
			}
		}

		/// <summary>
		/// On a valid reply, shows success, clears the device tree selection and refreshes the
		/// device list on the UI thread. Otherwise it throws for tsbSave_Click's task to report.
		/// </summary>
		private void SetIPConfig()
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestSetIPConfig;
			request.IsRequest = true;
			Dictionary<string, IPConfig> dictionary = new Dictionary<string, IPConfig>();
			Invoke((Action)delegate
			{
			});
			request.SessionID = GetHashCode();
			request.StringParam1 = Newtonsoft.Json.JsonConvert.SerializeObject(dictionary);
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				BeginInvoke((Action)delegate
				{
					MessageBox.Show(Mainview.Instance, "Config IP Success", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					(DeviceController.Instance.View as DeviceView).DeselectAllNode();
					DeviceController.Instance.UpdateDeviceList(false, false, false, false, true, false);
				});
				return;
			}
			throw new Exception("Config IP failed.");
		}

		/// <summary>
		/// Sends {"Comment": text} as a property set. It throws on no reply, a non-OK status or a
		/// different session ID.
		/// </summary>
		private void SetComment()
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestSetProperty;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("Comment", lbtbCmt.TextBoxText);
			request.StringParam1 = Newtonsoft.Json.JsonConvert.SerializeObject(dictionary);
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply == null || reply.StatusCode != Constants.StatusOK || reply.SessionID != GetHashCode())
			{
				throw new Exception("Set comment failed.");
			}
		}

		/// <summary>
		/// Sends the current and new password joined by ":". On success it reads the password back,
		/// so later SFTP and SSH logins use what the remote now reports.
		/// </summary>
		private void ChangePasswd(string newPasswd)
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestChangePasswd;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			request.StringParam1 = _sshPasswd + ":" + newPasswd;
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				GetPasswd();
				return;
			}
			throw new Exception("Change password failed.");
		}

		/// <summary>
		/// Sends the reboot request. Once it is accepted, the view locks its toolbar and shows a
		/// wait cursor, pauses 5 s, then probes with a 100 ms timeout until the system answers or
		/// the view is hidden.
		/// </summary>
		private void RebootRemoteSystem()
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestRebootSystem;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				Invoke((Action)delegate
				{
					try
					{
						// A hidden view drops its subscription here without waiting for the task
						// or telling the remote.
						if (!base.Visible && _statusSubscibingTask != null && _statusSubscibingTokenSrc != null)
						{
							_statusSubscibingTokenSrc.Cancel();
							_statusSubscibingTask = null;
							_statusSubscibingTokenSrc = null;
						}
					}
					catch
					{
					}
					MessageBox.Show(Mainview.Instance, "Remote system is about to reboot.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					base.UseWaitCursor = true;
					tsbReboot.Enabled = (tsbChangePasswd.Enabled = false);
				});
				Thread.Sleep(5000);
				while (base.Visible)
				{
					try
					{
						// The same request object is reused with the probe command. Only a valid
						// ResponseProbe reply ends the loop; errors are swallowed and probing
						// continues.
						request.CommandType = RMCommandType.RequestProbe;
						reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 100);
						if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode() && reply.CommandType == RMCommandType.ResponseProbe)
						{
							Invoke((Action)delegate
							{
								base.UseWaitCursor = false;
								tsbReboot.Enabled = (tsbChangePasswd.Enabled = true);
								try
								{
									// The old subscription ended with the reboot, so a new one is
									// requested before the ready message.
									SubscribeStatus();
								}
								catch
								{
								}
								MessageBox.Show(Mainview.Instance, "Remote system is ready for using after reboot.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								base.Enabled = true;
							});
							break;
						}
					}
					catch
					{
					}
				}
			}
			else
			{
				throw new Exception("Reboot failed. " + ((reply != null) ? reply.StringParam1 : "No response from remote system."));
			}
		}

		/// <summary>
		/// Adding and editing use the same request, which carries the whole entry as JSON. The list
		/// is reloaded on success.
		/// </summary>
		private void AddOrModifyStartupApp(StartAPPInfo info)
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestAddStartAPP;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			request.StringParam1 = Newtonsoft.Json.JsonConvert.SerializeObject(info);
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				GetStartupAPPList();
				return;
			}
			throw new Exception("Add startup application failed.");
		}

		/// <summary>
		/// Delete, kill and start each send only the entry's GUID. When a reply did arrive, the
		/// failure message includes the remote's StringParam1.
		/// </summary>
		private void DeleteStartupApp(StartAPPInfo info)
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestDeleteStartAPP;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			request.StringParam1 = info.GUID;
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				GetStartupAPPList();
				return;
			}
			throw new Exception("Delete startup application failed. " + reply?.StringParam1);
		}

		private void KillStartupApp(StartAPPInfo info)
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestKillStartAPP;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			request.StringParam1 = info.GUID;
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				GetStartupAPPList();
				return;
			}
			throw new Exception((reply != null) ? reply.StringParam1 : "No response");
		}

		private void StartStartupApp(StartAPPInfo info)
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestStartStartAPP;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			request.StringParam1 = info.GUID;
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				GetStartupAPPList();
				return;
			}
			throw new Exception((reply != null) ? reply.StringParam1 : "No response");
		}

		/// <summary>
		/// Asks for the "Passwd" property. A reply without that key leaves _sshPasswd unchanged,
		/// and a missing or invalid reply throws.
		/// </summary>
		private void GetPasswd()
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestGetProperty;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			List<string> list = new List<string>();
			list.Add("Passwd");
			request.StringParam1 = Newtonsoft.Json.JsonConvert.SerializeObject(list);
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				Dictionary<string, string> dictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(reply.StringParam1);
				if (dictionary.ContainsKey("Passwd"))
				{
					_sshPasswd = dictionary["Passwd"];
				}
			}
			else
			{
				throw new Exception("Get password failed.");
			}
		}

		/// <summary>
		/// Registers with the remote for ServerStatus messages under a new GUID with a 60-second
		/// lifetime. The callback writes "Connected - " plus the reported status into lbStatus.
		/// </summary>
		private void SubscribeStatus()
		{
			RMObject request = new RMObject();
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			request.CommandType = RMCommandType.RequestSubscribing;
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("SubscribingEnabled", "true");
			// A new GUID each call, replacing the one CancelSubscribing would end.
			_subscribingGUID = Guid.NewGuid().ToString();
			dictionary.Add("SessionID", _subscribingGUID);
			dictionary.Add("Type", SubscribeType.ServerStatus.ToString());
			dictionary.Add("LiveTimeInSeconds", "60");
			request.StringParam1 = Newtonsoft.Json.JsonConvert.SerializeObject(dictionary);
			try
			{
				_statusSubscibingTokenSrc = new CancellationTokenSource();
				_statusSubscibingTask = UDPUtility.UDPSendAsyncRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, delegate(RMObject retRmo)
				{
					if (retRmo != null && retRmo.StatusCode == Constants.StatusOK && retRmo.CommandType == RMCommandType.ResponseSubscibing)
					{
						try
						{
							Dictionary<string, string> dictionary2 = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(retRmo.StringParam1);
							if (dictionary2 != null && dictionary2.ContainsKey(SubscribeType.ServerStatus.ToString()))
							{
								BeginInvoke((Action)delegate
								{
									lbStatus.Label2Text = "Connected - " + dictionary2[SubscribeType.ServerStatus.ToString()];
								});
							}
							// When the remote reports the subscription is no longer live, a new
							// one is requested 1 s later on the UI thread. The callback returns
							// true only on this path and false for every other message.
							if (dictionary2 != null && dictionary2.ContainsKey("SubscribingLive") && dictionary2["SubscribingLive"] == "false")
							{
								Task.Factory.StartNew(delegate
								{
									Thread.Sleep(1000);
									BeginInvoke((Action)delegate
									{
										SubscribeStatus();
									});
								});
								return true;
							}
						}
						catch
						{
						}
					}
					return false;
				}, _statusSubscibingTokenSrc.Token, 1000);
				// A null task means the subscription did not start: warn, then retry after 10 s
				// unless the view is hidden by then.
				if (_statusSubscibingTask == null)
				{
					MessageBox.Show(Mainview.Instance, "Subscribe remote system status failed.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					Task.Factory.StartNew(delegate
					{
						Thread.Sleep(10000);
						try
						{
							if (!base.IsHidden)
							{
								BeginInvoke((Action)delegate
								{
									SubscribeStatus();
								});
							}
						}
						catch
						{
						}
					});
				}
			}
			catch (Exception ex)
			{
				// An exception while subscribing is shown in the Status label instead of a dialog.
				BeginInvoke((Action)delegate
				{
					lbStatus.Label2Text = ex.Message;
				});
			}
		}

		/// <summary>
		/// Two-step load. "*" returns the list of entry IDs, then the same request is sent again
		/// once per ID and each valid reply becomes a StartAPPInfo. Entries whose query fails are
		/// left out, and if the first query fails nothing changes.
		/// </summary>
		private void GetStartupAPPList()
		{
			RMObject request = new RMObject();
			request.CommandType = RMCommandType.RequestQueryStartAPP;
			request.IsRequest = true;
			request.SessionID = GetHashCode();
			request.StringParam1 = "*";
			RMObject reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
			if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
			{
				List<string> list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(reply.StringParam1);
				List<StartAPPInfo> list2 = new List<StartAPPInfo>();
				foreach (string item in list)
				{
					request.IsRequest = true;
					request.StringParam1 = item;
					reply = UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 3000);
					if (reply != null && reply.StatusCode == Constants.StatusOK && reply.SessionID == GetHashCode())
					{
						list2.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<StartAPPInfo>(reply.StringParam1));
					}
				}
				_startAppList = list2;
				BeginInvoke((Action)delegate
				{
					// Binding, column rebuild and sorting by priority happen on the UI thread.
					olvAppList.Objects = _startAppList;
					olvAppList.RebuildColumns();
					olvAppList.Sort(olvColAppPri);
				});
			}
		}

		/// <summary>
		/// Lists the application root over SFTP, creating it if absent, into _fileTree, then
		/// rebinds the tree and re-expands around the previous selection. Any error leaves the tree
		/// as it was.
		/// </summary>
		private void GetAppFolderTree()
		{
			SftpClient sftpClient = new SftpClient(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], "root", _sshPasswd);
			try
			{
				sftpClient.Connect();
				if (!sftpClient.Exists("/usr/ZALBERIO/"))
				{
					sftpClient.CreateDirectory("/usr/ZALBERIO/");
				}
				_fileTree = GetAllSubFiles(sftpClient, "/usr/ZALBERIO/", null);
				sftpClient.Disconnect();
				BeginInvoke((Action)delegate
				{
					RemoteFileTreeInfo remoteFileTreeInfo = null;
					if (tlvFileTree.SelectedObject != null)
					{
						remoteFileTreeInfo = (tlvFileTree.SelectedObject as RemoteFileTreeInfo);
					}
					tlvFileTree.Objects = _fileTree;
					tlvFileTree.RebuildAll(preserveState: true);
					if (_fileTree.Count > 0)
					{
						tlvFileTree.Expand(_fileTree[0]);
						// Walks up from the old selection until a node with the same FullName
						// exists in the new tree. Example: a deleted "/r/a/b.zip" falls back to
						// "/r/a".
						while (remoteFileTreeInfo != null)
						{
							RemoteFileTreeInfo remoteFileTreeInfo2 = FindRemoteFileTreeObject(_fileTree[0], remoteFileTreeInfo);
							RemoteFileTreeInfo newSelected = remoteFileTreeInfo2;
							if (remoteFileTreeInfo2 != null)
							{
								// Expansion waits 200 ms on another task and is then posted back
								// to the UI thread. A folder is expanded itself, a file through
								// its parent, and a node with no parent through the root.
								Task.Factory.StartNew(delegate
								{
									Thread.Sleep(200);
									BeginInvoke((Action)delegate
									{
										if (newSelected.IsFolder)
										{
											tlvFileTree.Expand(newSelected);
										}
										else if (newSelected.Parent != null)
										{
											tlvFileTree.Expand(newSelected.Parent);
										}
										else
										{
											tlvFileTree.Expand(_fileTree[0]);
										}
									});
								});
								break;
							}
							remoteFileTreeInfo = remoteFileTreeInfo.Parent;
						}
					}
				});
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Refuses a name already present among the parent's entries, then creates the parent path
		/// + "/" + name. Errors go to the click handler's message box.
		/// </summary>
		private void CreateFolder(RemoteFileTreeInfo parent, string folderName)
		{
			SftpClient sftpClient = new SftpClient(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], "root", _sshPasswd);
			try
			{
				sftpClient.Connect();
				if (!sftpClient.Exists(parent.FullName))
				{
					sftpClient.CreateDirectory("/usr/ZALBERIO/");
				}
				if (sftpClient.ListDirectory(parent.FullName).ToList().Exists((SftpFile t) => t.Name == folderName))
				{
					throw new Exception("Folder name has been exist.");
				}
				sftpClient.CreateDirectory(parent.FullName + "/" + folderName);
				sftpClient.Disconnect();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Uploads each local file to the parent path + "/" + its file name, e.g. "C:\tmp\run.exe"
		/// into "/r/app" becomes "/r/app/run.exe". A file that fails is skipped. Returns how many
		/// succeeded; connection errors propagate.
		/// </summary>
		private int UploadFiles(RemoteFileTreeInfo parent, List<string> filesPath)
		{
			int num = 0;
			SftpClient sftpClient = new SftpClient(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], "root", _sshPasswd);
			try
			{
				sftpClient.Connect();
				if (!sftpClient.Exists(parent.FullName))
				{
					sftpClient.CreateDirectory("/usr/ZALBERIO/");
				}
				foreach (string item in filesPath)
				{
					try
					{
						using (FileStream uploadStream = System.IO.File.OpenRead(item))
						{
							sftpClient.UploadFile(uploadStream, parent.FullName + "/" + Path.GetFileName(item));
							num++;
						}
					}
					catch
					{
					}
				}
				sftpClient.Disconnect();
			}
			catch (Exception)
			{
				throw;
			}
			return num;
		}

		/// <summary>
		/// Removes a folder recursively or a file on its own. A path that no longer exists is left
		/// alone.
		/// </summary>
		private void DeleteFolderOrFile(RemoteFileTreeInfo fi)
		{
			SftpClient sftpClient = new SftpClient(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], "root", _sshPasswd);
			try
			{
				sftpClient.Connect();
				if (sftpClient.Exists(fi.FullName))
				{
					SftpFile sftpFile = sftpClient.Get(fi.FullName);
					if (sftpFile.IsDirectory)
					{
						DeleteDirectory(sftpClient, fi.FullName);
					}
					else
					{
						sftpFile.Delete();
					}
					sftpClient.Disconnect();
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Depth-first: files and subfolders are removed first so the folder is empty when it is
		/// removed itself. "." and ".." are skipped.
		/// </summary>
		private static void DeleteDirectory(SftpClient client, string path)
		{
			foreach (SftpFile item in client.ListDirectory(path))
			{
				if (item.Name != "." && item.Name != "..")
				{
					if (item.IsDirectory)
					{
						DeleteDirectory(client, item.FullName);
					}
					else
					{
						client.DeleteFile(item.FullName);
					}
				}
			}
			client.DeleteDirectory(path);
		}

		/// <summary>
		/// Runs unzip over SSH into the archive's own folder, with -o overwriting existing files
		/// without asking. Example: "/r/app/pkg.zip" extracts into "/r/app". Returns the command's
		/// exit status.
		/// </summary>
		private int UnzipFile(RemoteFileTreeInfo fi)
		{
			int exitStatus = -1;
			using (SshClient sshClient = new SshClient(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], "root", _sshPasswd))
			{
				sshClient.Connect();
				string commandText = $"/usr/bin/unzip -o {ShellQuote(fi.FullName)} -d {ShellQuote(fi.FullName.Substring(0, fi.FullName.LastIndexOf('/')))}";
				exitStatus = sshClient.RunCommand(commandText).ExitStatus;
				sshClient.Disconnect();
			}
			return exitStatus;
		}

		/// <summary>
		/// Single-quotes a value for the remote shell and turns each inner ' into '\''. Example:
		/// a'b becomes 'a'\''b'.
		/// </summary>
		private static string ShellQuote(string value)
		{
			return "'" + value.Replace("'", "'\\''") + "'";
		}

		/// <summary>
		/// Depth-first search by FullName starting at startTree. Returns the first match, or null.
		/// </summary>
		private RemoteFileTreeInfo FindRemoteFileTreeObject(RemoteFileTreeInfo startTree, RemoteFileTreeInfo oldSelected)
		{
			if (startTree.FullName == oldSelected.FullName)
			{
				return startTree;
			}
			if (startTree.Child != null && startTree.Child.Count > 0)
			{
				foreach (RemoteFileTreeInfo item in startTree.Child)
				{
					RemoteFileTreeInfo ret = null;
					ret = FindRemoteFileTreeObject(item, oldSelected);
					if (ret != null)
					{
						return ret;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a one-item list for path, a folder or file node linked to parent; folders get
		/// their children by recursion, skipping "." and "..". Any error on a path gives an empty
		/// list, so that entry is left out. Example: root containing "app" containing "run.exe"
		/// gives [root{app{run.exe}}].
		/// </summary>
		private List<RemoteFileTreeInfo> GetAllSubFiles(SftpClient sftp, string path, RemoteFileTreeInfo parent)
		{
			List<RemoteFileTreeInfo> list = new List<RemoteFileTreeInfo>();
			try
			{
				SftpFile sftpFile = sftp.Get(path);
				if (sftpFile.IsDirectory)
				{
					RemoteFileTreeInfo remoteFileTreeInfo = new RemoteFileTreeInfo();
					list.Add(remoteFileTreeInfo);
					remoteFileTreeInfo.IsFolder = true;
					remoteFileTreeInfo.Name = sftpFile.Name;
					remoteFileTreeInfo.FullName = sftpFile.FullName;
					remoteFileTreeInfo.Parent = parent;
					remoteFileTreeInfo.ModifiedTime = sftpFile.Attributes.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
					remoteFileTreeInfo.Child = new List<RemoteFileTreeInfo>();
					IEnumerable<SftpFile> enumerable = sftp.ListDirectory(path);
					foreach (SftpFile item in enumerable)
					{
						if (item.Name != "." && item.Name != "..")
						{
							remoteFileTreeInfo.Child.AddRange(GetAllSubFiles(sftp, item.FullName, remoteFileTreeInfo));
						}
					}
				}
				else
				{
					RemoteFileTreeInfo remoteFileTreeInfo2 = new RemoteFileTreeInfo();
					list.Add(remoteFileTreeInfo2);
					remoteFileTreeInfo2.IsFolder = false;
					remoteFileTreeInfo2.Name = sftpFile.Name;
					remoteFileTreeInfo2.Parent = parent;
					remoteFileTreeInfo2.FullName = sftpFile.FullName;
					remoteFileTreeInfo2.Size = sftpFile.Attributes.Size.ToString();
					remoteFileTreeInfo2.ModifiedTime = sftpFile.Attributes.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
				}
			}
			catch
			{
			}
			return list;
		}

		/// <summary>
		/// The order matters: cancel the token, wait for the receive task to end, then tell the
		/// remote to drop the subscription with the same GUID (1000 ms timeout, reply ignored).
		/// Nothing happens when no subscription task is held.
		/// </summary>
		private void CancelSubscribing()
		{
			if (_statusSubscibingTask != null && _statusSubscibingTokenSrc != null)
			{
				_statusSubscibingTokenSrc.Cancel();
				_statusSubscibingTask.Wait();
				_statusSubscibingTask = null;
				if (!string.IsNullOrEmpty(_subscribingGUID))
				{
					RMObject request = new RMObject();
					request.IsRequest = true;
					request.SessionID = GetHashCode();
					request.CommandType = RMCommandType.RequestSubscribing;
					Dictionary<string, string> dictionary = new Dictionary<string, string>();
					dictionary.Add("SubscribingEnabled", "false");
					dictionary.Add("SessionID", _subscribingGUID);
					request.StringParam1 = Newtonsoft.Json.JsonConvert.SerializeObject(dictionary);
					UDPUtility.UDPSendRecv(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], request, Constants.UDPPort, 1000);
				}
			}
		}

		/// <summary>
		/// IView's Close calls the form's Close, which raises FormClosed and so ends the
		/// subscription.
		/// </summary>
		void IView.Close()
		{
			base.Close();
		}

		/// <summary>
		/// Disposes the designer components, which include the timer and the image list.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The panel Tags "0" and "1" and the field Tags "MAC", "CFG", "ADDR",
		/// "MASK", "GW", "DNS1", "DNS2" and "DNS3" are what FindControl looks up. The image keys
		/// "folder", "exe", "zip", "dll" and "unknow" are returned by the name column's
		/// ImageGetter. The timer interval is 5000 ms.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteSystemInfoView));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsbSave = new System.Windows.Forms.ToolStripButton();
			this.tsbChangePasswd = new System.Windows.Forms.ToolStripButton();
			this.tsbReboot = new System.Windows.Forms.ToolStripButton();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.flpNetworkSettings = new System.Windows.Forms.FlowLayoutPanel();
			this.label2 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.label3 = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.timer_UpdateRemoteSystemResource = new System.Windows.Forms.Timer(this.components);
			this.jyflSetting = new BELDEVIA.UserControls.JYFlowLayoutControl();
			this.lbHostName = new BELDEVIA.UserControls.JYLabelLabel();
			this.lbIPAddr = new BELDEVIA.UserControls.JYLabelLabel();
			this.lbDNSName = new BELDEVIA.UserControls.JYLabelLabel();
			this.lbVendor = new BELDEVIA.UserControls.JYLabelLabel();
			this.lblbModel = new BELDEVIA.UserControls.JYLabelLabel();
			this.lbOS = new BELDEVIA.UserControls.JYLabelLabel();
			this.lbtbCmt = new BELDEVIA.UserControls.JYLabelTextBox();
			this.lbStatus = new BELDEVIA.UserControls.JYLabelLabel();
			this.jyflSystemResource = new BELDEVIA.UserControls.JYFlowLayoutControl();
			this.lblbPhysicMemTotal = new BELDEVIA.UserControls.JYLabelLabel();
			this.lblbPhysicMemAvailable = new BELDEVIA.UserControls.JYLabelLabel();
			this.lblbMainDiskSpace = new BELDEVIA.UserControls.JYLabelLabel();
			this.lblbAvailableDiskSpace = new BELDEVIA.UserControls.JYLabelLabel();
			this.lblbCPUUsage = new BELDEVIA.UserControls.JYLabelLabel();
			this.jyflNetworkSetting0 = new BELDEVIA.UserControls.JYFlowLayoutControl();
			this.lbMAC = new BELDEVIA.UserControls.JYLabelLabel();
			this.lbcbIPv4Cfg0 = new BELDEVIA.UserControls.JYLabelCombox();
			this.lbtbIPv40 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.lbtbMask0 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.lbtbGW0 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.lbtbDNSServer1 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.lbtbDNSServer2 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.lbtbDNSServer3 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.jyflNetworkSetting1 = new BELDEVIA.UserControls.JYFlowLayoutControl();
			this.jyLabelLabel1 = new BELDEVIA.UserControls.JYLabelLabel();
			this.jyLabelCombox1 = new BELDEVIA.UserControls.JYLabelCombox();
			this.jyLabelTextBox1 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.jyLabelTextBox2 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.jyLabelTextBox3 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.jyLabelTextBox4 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.jyLabelTextBox7 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.jyLabelTextBox8 = new BELDEVIA.UserControls.JYLabelTextBox();
			this.jyflStartupApp = new BELDEVIA.UserControls.JYFlowLayoutControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btStartupEdit = new System.Windows.Forms.Button();
			this.btStartupDelete = new System.Windows.Forms.Button();
			this.btStartupRefresh = new System.Windows.Forms.Button();
			this.olvAppList = new BrightIdeasSoftware.ObjectListView();
			this.olvColAppPri = new BrightIdeasSoftware.OLVColumn();
			this.olvColAppPath = new BrightIdeasSoftware.OLVColumn();
			this.olvColAppArgs = new BrightIdeasSoftware.OLVColumn();
			this.olvColEnabled = new BrightIdeasSoftware.OLVColumn();
			this.olvColAppStatus = new BrightIdeasSoftware.OLVColumn();
			this.olvColAppPID = new BrightIdeasSoftware.OLVColumn();
			this.olvColOperation = new BrightIdeasSoftware.OLVColumn();
			this.jyflRemoteTree = new BELDEVIA.UserControls.JYFlowLayoutControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btAppDelete = new System.Windows.Forms.Button();
			this.btAppUnzip = new System.Windows.Forms.Button();
			this.btAppRefresh = new System.Windows.Forms.Button();
			this.btAppCreateFolder = new System.Windows.Forms.Button();
			this.btAppUpload = new System.Windows.Forms.Button();
			this.btSetStartup = new System.Windows.Forms.Button();
			this.tlvFileTree = new BrightIdeasSoftware.TreeListView();
			this.olvColName = new BrightIdeasSoftware.OLVColumn();
			this.olvColSize = new BrightIdeasSoftware.OLVColumn();
			this.olvColModifiedTime = new BrightIdeasSoftware.OLVColumn();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.flpNetworkSettings.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.jyflSetting.SuspendLayout();
			this.jyflSystemResource.SuspendLayout();
			this.jyflNetworkSetting0.SuspendLayout();
			this.jyflNetworkSetting1.SuspendLayout();
			this.jyflStartupApp.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.olvAppList)).BeginInit();
			this.jyflRemoteTree.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tlvFileTree)).BeginInit();
			base.SuspendLayout();
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[3]
			{
				this.tsbSave,
				this.tsbChangePasswd,
				this.tsbReboot
			});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(904, 30);
			this.toolStrip1.TabIndex = 3;
			this.toolStrip1.Text = "toolStrip1";
			this.tsbSave.Enabled = false;
			this.tsbSave.Image = (System.Drawing.Image)resources.GetObject("tsbSave.Image");
			this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSave.Name = "tsbSave";
			this.tsbSave.Size = new System.Drawing.Size(55, 27);
			this.tsbSave.Text = "Save";
			this.tsbSave.Click += new System.EventHandler(tsbSave_Click);
			this.tsbChangePasswd.Image = BELDEVIA.Properties.Resources.changePasswd;
			this.tsbChangePasswd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbChangePasswd.Name = "tsbChangePasswd";
			this.tsbChangePasswd.Size = new System.Drawing.Size(128, 27);
			this.tsbChangePasswd.Text = "ChangePassword";
			this.tsbChangePasswd.Click += new System.EventHandler(tsbChangePasswd_Click);
			this.tsbReboot.Image = BELDEVIA.Properties.Resources.reboot;
			this.tsbReboot.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbReboot.Name = "tsbReboot";
			this.tsbReboot.Size = new System.Drawing.Size(71, 27);
			this.tsbReboot.Text = "Reboot";
			this.tsbReboot.Click += new System.EventHandler(tsbReboot_Click);
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
			this.splitContainer1.Panel1MinSize = 30;
			this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
			this.splitContainer1.Size = new System.Drawing.Size(904, 734);
			this.splitContainer1.SplitterDistance = 30;
			this.splitContainer1.SplitterWidth = 1;
			this.splitContainer1.TabIndex = 4;
			this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.ImageList = this.imageList1;
			this.tabControl1.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(904, 703);
			this.tabControl1.TabIndex = 8;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(tabControl1_SelectedIndexChanged);
			this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(tabControl1_Selecting);
			this.tabPage1.AutoScroll = true;
			this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage1.Controls.Add(this.flowLayoutPanel2);
			this.tabPage1.ImageIndex = 1;
			this.tabPage1.Location = new System.Drawing.Point(4, 4);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(896, 675);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "System";
			this.flowLayoutPanel2.AutoScroll = true;
			this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
			this.flowLayoutPanel2.Controls.Add(this.label1);
			this.flowLayoutPanel2.Controls.Add(this.jyflSetting);
			this.flowLayoutPanel2.Controls.Add(this.jyflSystemResource);
			this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Padding = new System.Windows.Forms.Padding(18, 3, 18, 28);
			this.flowLayoutPanel2.Size = new System.Drawing.Size(896, 675);
			this.flowLayoutPanel2.TabIndex = 0;
			this.flowLayoutPanel2.WrapContents = false;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(21, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(0, 15);
			this.label1.TabIndex = 3;
			this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage2.Controls.Add(this.flpNetworkSettings);
			this.tabPage2.ImageIndex = 0;
			this.tabPage2.Location = new System.Drawing.Point(4, 4);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(896, 675);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Network Settings";
			this.flpNetworkSettings.AutoScroll = true;
			this.flpNetworkSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flpNetworkSettings.BackColor = System.Drawing.SystemColors.Window;
			this.flpNetworkSettings.Controls.Add(this.label2);
			this.flpNetworkSettings.Controls.Add(this.jyflNetworkSetting0);
			this.flpNetworkSettings.Controls.Add(this.jyflNetworkSetting1);
			this.flpNetworkSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flpNetworkSettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flpNetworkSettings.Location = new System.Drawing.Point(0, 0);
			this.flpNetworkSettings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.flpNetworkSettings.Name = "flpNetworkSettings";
			this.flpNetworkSettings.Padding = new System.Windows.Forms.Padding(18, 3, 18, 28);
			this.flpNetworkSettings.Size = new System.Drawing.Size(896, 676);
			this.flpNetworkSettings.TabIndex = 1;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(21, 3);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(0, 15);
			this.label2.TabIndex = 3;
			this.tabPage3.Controls.Add(this.flowLayoutPanel1);
			this.tabPage3.ImageIndex = 2;
			this.tabPage3.Location = new System.Drawing.Point(4, 4);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(896, 675);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Application Mangement";
			this.tabPage3.UseVisualStyleBackColor = true;
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
			this.flowLayoutPanel1.Controls.Add(this.label3);
			this.flowLayoutPanel1.Controls.Add(this.jyflStartupApp);
			this.flowLayoutPanel1.Controls.Add(this.jyflRemoteTree);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(18, 3, 18, 28);
			this.flowLayoutPanel1.Size = new System.Drawing.Size(896, 676);
			this.flowLayoutPanel1.TabIndex = 4;
			this.flowLayoutPanel1.WrapContents = false;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(21, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(0, 15);
			this.label3.TabIndex = 3;
			this.imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "network.ico");
			this.imageList1.Images.SetKeyName(1, "SystemCfg.ico");
			this.imageList1.Images.SetKeyName(2, "appMgr.ico");
			this.imageList1.Images.SetKeyName(3, "dll");
			this.imageList1.Images.SetKeyName(4, "folder");
			this.imageList1.Images.SetKeyName(5, "unknow");
			this.imageList1.Images.SetKeyName(6, "zip");
			this.imageList1.Images.SetKeyName(7, "exe");
			this.timer_UpdateRemoteSystemResource.Interval = 5000;
			this.timer_UpdateRemoteSystemResource.Tick += new System.EventHandler(timer_UpdateRemoteSystemResource_Tick);
			this.jyflSetting.AutoSize = true;
			this.jyflSetting.BackColor = System.Drawing.Color.White;
			this.jyflSetting.Controls.Add(this.lbHostName);
			this.jyflSetting.Controls.Add(this.lbIPAddr);
			this.jyflSetting.Controls.Add(this.lbDNSName);
			this.jyflSetting.Controls.Add(this.lbVendor);
			this.jyflSetting.Controls.Add(this.lblbModel);
			this.jyflSetting.Controls.Add(this.lbOS);
			this.jyflSetting.Controls.Add(this.lbtbCmt);
			this.jyflSetting.Controls.Add(this.lbStatus);
			this.jyflSetting.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.jyflSetting.Location = new System.Drawing.Point(21, 22);
			this.jyflSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.jyflSetting.Name = "jyflSetting";
			this.jyflSetting.Padding = new System.Windows.Forms.Padding(12, 32, 60, 12);
			this.jyflSetting.Radious = 12;
			this.jyflSetting.Size = new System.Drawing.Size(558, 268);
			this.jyflSetting.TabIndex = 0;
			this.jyflSetting.TitleBackColor = System.Drawing.Color.Gainsboro;
			this.jyflSetting.TitleFont = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.jyflSetting.TitleForeColor = System.Drawing.SystemColors.ControlText;
			this.jyflSetting.TitleText = "Sytem Settings";
			this.jyflSetting.WrapContents = false;
			this.lbHostName.Label1Text = "Host Name";
			this.lbHostName.Label2LocationXOffset = 0;
			this.lbHostName.Label2Text = "";
			this.lbHostName.Location = new System.Drawing.Point(15, 32);
			this.lbHostName.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbHostName.Name = "lbHostName";
			this.lbHostName.Size = new System.Drawing.Size(353, 28);
			this.lbHostName.TabIndex = 6;
			this.lbIPAddr.Label1Text = "IP Address";
			this.lbIPAddr.Label2LocationXOffset = 0;
			this.lbIPAddr.Label2Text = "";
			this.lbIPAddr.Location = new System.Drawing.Point(15, 60);
			this.lbIPAddr.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbIPAddr.Name = "lbIPAddr";
			this.lbIPAddr.Size = new System.Drawing.Size(353, 28);
			this.lbIPAddr.TabIndex = 0;
			this.lbDNSName.Label1Text = "DNS Name";
			this.lbDNSName.Label2LocationXOffset = 0;
			this.lbDNSName.Label2Text = "";
			this.lbDNSName.Location = new System.Drawing.Point(15, 88);
			this.lbDNSName.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbDNSName.Name = "lbDNSName";
			this.lbDNSName.Size = new System.Drawing.Size(353, 28);
			this.lbDNSName.TabIndex = 2;
			this.lbVendor.Label1Text = "Vendor";
			this.lbVendor.Label2LocationXOffset = 0;
			this.lbVendor.Label2Text = "";
			this.lbVendor.Location = new System.Drawing.Point(15, 116);
			this.lbVendor.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbVendor.Name = "lbVendor";
			this.lbVendor.Size = new System.Drawing.Size(353, 28);
			this.lbVendor.TabIndex = 4;
			this.lblbModel.Label1Text = "Model";
			this.lblbModel.Label2LocationXOffset = 0;
			this.lblbModel.Label2Text = "";
			this.lblbModel.Location = new System.Drawing.Point(15, 144);
			this.lblbModel.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lblbModel.Name = "lblbModel";
			this.lblbModel.Size = new System.Drawing.Size(353, 28);
			this.lblbModel.TabIndex = 15;
			this.lbOS.Label1Text = "Operating System";
			this.lbOS.Label2LocationXOffset = 0;
			this.lbOS.Label2Text = "";
			this.lbOS.Location = new System.Drawing.Point(15, 172);
			this.lbOS.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbOS.Name = "lbOS";
			this.lbOS.Size = new System.Drawing.Size(473, 28);
			this.lbOS.TabIndex = 10;
			this.lbtbCmt.LabelText = "Comment";
			this.lbtbCmt.Location = new System.Drawing.Point(15, 200);
			this.lbtbCmt.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbtbCmt.Name = "lbtbCmt";
			this.lbtbCmt.Size = new System.Drawing.Size(353, 28);
			this.lbtbCmt.TabIndex = 14;
			this.lbtbCmt.TextBoxEnabled = true;
			this.lbtbCmt.TextBoxLeave = null;
			this.lbtbCmt.TextBoxText = "";
			this.lbtbCmt.TextBoxValueChanged = null;
			this.lbStatus.Label1Text = "Status";
			this.lbStatus.Label2LocationXOffset = 0;
			this.lbStatus.Label2Text = "Connected - Idle";
			this.lbStatus.Location = new System.Drawing.Point(15, 228);
			this.lbStatus.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(353, 28);
			this.lbStatus.TabIndex = 3;
			this.jyflSystemResource.AutoSize = true;
			this.jyflSystemResource.BackColor = System.Drawing.Color.White;
			this.jyflSystemResource.Controls.Add(this.lblbPhysicMemTotal);
			this.jyflSystemResource.Controls.Add(this.lblbPhysicMemAvailable);
			this.jyflSystemResource.Controls.Add(this.lblbMainDiskSpace);
			this.jyflSystemResource.Controls.Add(this.lblbAvailableDiskSpace);
			this.jyflSystemResource.Controls.Add(this.lblbCPUUsage);
			this.jyflSystemResource.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.jyflSystemResource.Location = new System.Drawing.Point(21, 312);
			this.jyflSystemResource.Margin = new System.Windows.Forms.Padding(3, 18, 3, 4);
			this.jyflSystemResource.Name = "jyflSystemResource";
			this.jyflSystemResource.Padding = new System.Windows.Forms.Padding(12, 32, 180, 12);
			this.jyflSystemResource.Radious = 12;
			this.jyflSystemResource.Size = new System.Drawing.Size(558, 219);
			this.jyflSystemResource.TabIndex = 0;
			this.jyflSystemResource.TitleBackColor = System.Drawing.Color.Gainsboro;
			this.jyflSystemResource.TitleFont = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.jyflSystemResource.TitleForeColor = System.Drawing.SystemColors.ControlText;
			this.jyflSystemResource.TitleText = "System Resource";
			this.jyflSystemResource.WrapContents = false;
			this.lblbPhysicMemTotal.Label1Text = "Total Physic Memeory";
			this.lblbPhysicMemTotal.Label2LocationXOffset = 0;
			this.lblbPhysicMemTotal.Label2Text = "";
			this.lblbPhysicMemTotal.Location = new System.Drawing.Point(15, 32);
			this.lblbPhysicMemTotal.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lblbPhysicMemTotal.Name = "lblbPhysicMemTotal";
			this.lblbPhysicMemTotal.Size = new System.Drawing.Size(353, 35);
			this.lblbPhysicMemTotal.TabIndex = 6;
			this.lblbPhysicMemAvailable.Label1Text = "Available Physic Memory";
			this.lblbPhysicMemAvailable.Label2LocationXOffset = 0;
			this.lblbPhysicMemAvailable.Label2Text = "";
			this.lblbPhysicMemAvailable.Location = new System.Drawing.Point(15, 67);
			this.lblbPhysicMemAvailable.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lblbPhysicMemAvailable.Name = "lblbPhysicMemAvailable";
			this.lblbPhysicMemAvailable.Size = new System.Drawing.Size(353, 35);
			this.lblbPhysicMemAvailable.TabIndex = 0;
			this.lblbMainDiskSpace.Label1Text = "Main Disk Space";
			this.lblbMainDiskSpace.Label2LocationXOffset = 0;
			this.lblbMainDiskSpace.Label2Text = "";
			this.lblbMainDiskSpace.Location = new System.Drawing.Point(15, 102);
			this.lblbMainDiskSpace.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lblbMainDiskSpace.Name = "lblbMainDiskSpace";
			this.lblbMainDiskSpace.Size = new System.Drawing.Size(353, 35);
			this.lblbMainDiskSpace.TabIndex = 2;
			this.lblbAvailableDiskSpace.Label1Text = "Available Disk Space";
			this.lblbAvailableDiskSpace.Label2LocationXOffset = 0;
			this.lblbAvailableDiskSpace.Label2Text = "";
			this.lblbAvailableDiskSpace.Location = new System.Drawing.Point(15, 137);
			this.lblbAvailableDiskSpace.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lblbAvailableDiskSpace.Name = "lblbAvailableDiskSpace";
			this.lblbAvailableDiskSpace.Size = new System.Drawing.Size(353, 35);
			this.lblbAvailableDiskSpace.TabIndex = 4;
			this.lblbCPUUsage.Label1Text = "CPU Usage";
			this.lblbCPUUsage.Label2LocationXOffset = 0;
			this.lblbCPUUsage.Label2Text = "";
			this.lblbCPUUsage.Location = new System.Drawing.Point(15, 172);
			this.lblbCPUUsage.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lblbCPUUsage.Name = "lblbCPUUsage";
			this.lblbCPUUsage.Size = new System.Drawing.Size(353, 35);
			this.lblbCPUUsage.TabIndex = 15;
			this.jyflNetworkSetting0.AutoSize = true;
			this.jyflNetworkSetting0.BackColor = System.Drawing.Color.White;
			this.jyflNetworkSetting0.Controls.Add(this.lbMAC);
			this.jyflNetworkSetting0.Controls.Add(this.lbcbIPv4Cfg0);
			this.jyflNetworkSetting0.Controls.Add(this.lbtbIPv40);
			this.jyflNetworkSetting0.Controls.Add(this.lbtbMask0);
			this.jyflNetworkSetting0.Controls.Add(this.lbtbGW0);
			this.jyflNetworkSetting0.Controls.Add(this.lbtbDNSServer1);
			this.jyflNetworkSetting0.Controls.Add(this.lbtbDNSServer2);
			this.jyflNetworkSetting0.Controls.Add(this.lbtbDNSServer3);
			this.jyflNetworkSetting0.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.jyflNetworkSetting0.Location = new System.Drawing.Point(21, 22);
			this.jyflNetworkSetting0.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.jyflNetworkSetting0.Name = "jyflNetworkSetting0";
			this.jyflNetworkSetting0.Padding = new System.Windows.Forms.Padding(12, 32, 124, 12);
			this.jyflNetworkSetting0.Radious = 12;
			this.jyflNetworkSetting0.Size = new System.Drawing.Size(558, 274);
			this.jyflNetworkSetting0.TabIndex = 0;
			this.jyflNetworkSetting0.Tag = "0";
			this.jyflNetworkSetting0.TitleBackColor = System.Drawing.Color.Gainsboro;
			this.jyflNetworkSetting0.TitleFont = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.jyflNetworkSetting0.TitleForeColor = System.Drawing.SystemColors.ControlText;
			this.jyflNetworkSetting0.TitleText = "Settings";
			this.jyflNetworkSetting0.WrapContents = false;
			this.lbMAC.Label1Text = "MAC Address";
			this.lbMAC.Label2LocationXOffset = -3;
			this.lbMAC.Label2Text = "";
			this.lbMAC.Location = new System.Drawing.Point(15, 32);
			this.lbMAC.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbMAC.Name = "lbMAC";
			this.lbMAC.Size = new System.Drawing.Size(389, 28);
			this.lbMAC.TabIndex = 6;
			this.lbMAC.Tag = "MAC";
			this.lbcbIPv4Cfg0.ComboBoxEnabled = true;
			this.lbcbIPv4Cfg0.ComboBoxSelectedIndex = -1;
			this.lbcbIPv4Cfg0.ComboBoxSelectedIndexChanged = null;
			this.lbcbIPv4Cfg0.ComboText = "";
			this.lbcbIPv4Cfg0.LabelText = "IPv4 Config";
			this.lbcbIPv4Cfg0.Location = new System.Drawing.Point(15, 63);
			this.lbcbIPv4Cfg0.Name = "lbcbIPv4Cfg0";
			this.lbcbIPv4Cfg0.Size = new System.Drawing.Size(373, 28);
			this.lbcbIPv4Cfg0.TabIndex = 15;
			this.lbcbIPv4Cfg0.Tag = "CFG";
			this.lbtbIPv40.LabelText = "IPv4 Address";
			this.lbtbIPv40.Location = new System.Drawing.Point(15, 94);
			this.lbtbIPv40.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbtbIPv40.Name = "lbtbIPv40";
			this.lbtbIPv40.Size = new System.Drawing.Size(368, 28);
			this.lbtbIPv40.TabIndex = 14;
			this.lbtbIPv40.Tag = "ADDR";
			this.lbtbIPv40.TextBoxEnabled = true;
			this.lbtbIPv40.TextBoxLeave = null;
			this.lbtbIPv40.TextBoxText = "";
			this.lbtbIPv40.TextBoxValueChanged = null;
			this.lbtbMask0.LabelText = "Net Mask";
			this.lbtbMask0.Location = new System.Drawing.Point(15, 122);
			this.lbtbMask0.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbtbMask0.Name = "lbtbMask0";
			this.lbtbMask0.Size = new System.Drawing.Size(405, 28);
			this.lbtbMask0.TabIndex = 14;
			this.lbtbMask0.Tag = "MASK";
			this.lbtbMask0.TextBoxEnabled = true;
			this.lbtbMask0.TextBoxLeave = null;
			this.lbtbMask0.TextBoxText = "";
			this.lbtbMask0.TextBoxValueChanged = null;
			this.lbtbGW0.LabelText = "Gateway";
			this.lbtbGW0.Location = new System.Drawing.Point(15, 150);
			this.lbtbGW0.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbtbGW0.Name = "lbtbGW0";
			this.lbtbGW0.Size = new System.Drawing.Size(389, 28);
			this.lbtbGW0.TabIndex = 14;
			this.lbtbGW0.Tag = "GW";
			this.lbtbGW0.TextBoxEnabled = true;
			this.lbtbGW0.TextBoxLeave = null;
			this.lbtbGW0.TextBoxText = "";
			this.lbtbGW0.TextBoxValueChanged = null;
			this.lbtbDNSServer1.LabelText = "DNS Server1";
			this.lbtbDNSServer1.Location = new System.Drawing.Point(15, 178);
			this.lbtbDNSServer1.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this.lbtbDNSServer1.Name = "lbtbDNSServer1";
			this.lbtbDNSServer1.Size = new System.Drawing.Size(389, 28);
			this.lbtbDNSServer1.TabIndex = 14;
			this.lbtbDNSServer1.Tag = "DNS1";
			this.lbtbDNSServer1.TextBoxEnabled = true;
			this.lbtbDNSServer1.TextBoxLeave = null;
			this.lbtbDNSServer1.TextBoxText = "";
			this.lbtbDNSServer1.TextBoxValueChanged = null;
			this.lbtbDNSServer2.LabelText = "DNS Server2";
			this.lbtbDNSServer2.Location = new System.Drawing.Point(15, 206);
			this.lbtbDNSServer2.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
			this.lbtbDNSServer2.Name = "lbtbDNSServer2";
			this.lbtbDNSServer2.Size = new System.Drawing.Size(405, 28);
			this.lbtbDNSServer2.TabIndex = 14;
			this.lbtbDNSServer2.Tag = "DNS2";
			this.lbtbDNSServer2.TextBoxEnabled = true;
			this.lbtbDNSServer2.TextBoxLeave = null;
			this.lbtbDNSServer2.TextBoxText = "";
			this.lbtbDNSServer2.TextBoxValueChanged = null;
			this.lbtbDNSServer3.LabelText = "DNS Server3";
			this.lbtbDNSServer3.Location = new System.Drawing.Point(15, 234);
			this.lbtbDNSServer3.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
			this.lbtbDNSServer3.Name = "lbtbDNSServer3";
			this.lbtbDNSServer3.Size = new System.Drawing.Size(405, 28);
			this.lbtbDNSServer3.TabIndex = 14;
			this.lbtbDNSServer3.Tag = "DNS3";
			this.lbtbDNSServer3.TextBoxEnabled = true;
			this.lbtbDNSServer3.TextBoxLeave = null;
			this.lbtbDNSServer3.TextBoxText = "";
			this.lbtbDNSServer3.TextBoxValueChanged = null;
			this.jyflNetworkSetting1.AutoSize = true;
			this.jyflNetworkSetting1.BackColor = System.Drawing.Color.White;
			this.jyflNetworkSetting1.Controls.Add(this.jyLabelLabel1);
			this.jyflNetworkSetting1.Controls.Add(this.jyLabelCombox1);
			this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox1);
			this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox2);
			this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox3);
			this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox4);
			this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox7);
			this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox8);
			this.jyflNetworkSetting1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.jyflNetworkSetting1.Location = new System.Drawing.Point(21, 318);
			this.jyflNetworkSetting1.Margin = new System.Windows.Forms.Padding(3, 18, 3, 4);
			this.jyflNetworkSetting1.Name = "jyflNetworkSetting1";
			this.jyflNetworkSetting1.Padding = new System.Windows.Forms.Padding(12, 32, 124, 12);
			this.jyflNetworkSetting1.Radious = 12;
			this.jyflNetworkSetting1.Size = new System.Drawing.Size(558, 276);
			this.jyflNetworkSetting1.TabIndex = 0;
			this.jyflNetworkSetting1.Tag = "1";
			this.jyflNetworkSetting1.TitleBackColor = System.Drawing.Color.Gainsboro;
			this.jyflNetworkSetting1.TitleFont = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.jyflNetworkSetting1.TitleForeColor = System.Drawing.SystemColors.ControlText;
			this.jyflNetworkSetting1.TitleText = "Settings";
			this.jyflNetworkSetting1.WrapContents = false;
			this.jyLabelLabel1.Label1Text = "MAC Address";
			this.jyLabelLabel1.Label2LocationXOffset = 0;
			this.jyLabelLabel1.Label2Text = "";
			this.jyLabelLabel1.Location = new System.Drawing.Point(15, 32);
			this.jyLabelLabel1.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
			this.jyLabelLabel1.Name = "jyLabelLabel1";
			this.jyLabelLabel1.Size = new System.Drawing.Size(389, 28);
			this.jyLabelLabel1.TabIndex = 6;
			this.jyLabelLabel1.Tag = "MAC";
			this.jyLabelCombox1.ComboBoxEnabled = true;
			this.jyLabelCombox1.ComboBoxSelectedIndex = -1;
			this.jyLabelCombox1.ComboBoxSelectedIndexChanged = null;
			this.jyLabelCombox1.ComboText = "";
			this.jyLabelCombox1.LabelText = "IPv4 Config";
			this.jyLabelCombox1.Location = new System.Drawing.Point(15, 64);
			this.jyLabelCombox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.jyLabelCombox1.Name = "jyLabelCombox1";
			this.jyLabelCombox1.Size = new System.Drawing.Size(373, 28);
			this.jyLabelCombox1.TabIndex = 15;
			this.jyLabelCombox1.Tag = "CFG";
			this.jyLabelTextBox1.LabelText = "IPv4 Address";
			this.jyLabelTextBox1.Location = new System.Drawing.Point(15, 96);
			this.jyLabelTextBox1.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
			this.jyLabelTextBox1.Name = "jyLabelTextBox1";
			this.jyLabelTextBox1.Size = new System.Drawing.Size(405, 28);
			this.jyLabelTextBox1.TabIndex = 14;
			this.jyLabelTextBox1.Tag = "ADDR";
			this.jyLabelTextBox1.TextBoxEnabled = true;
			this.jyLabelTextBox1.TextBoxLeave = null;
			this.jyLabelTextBox1.TextBoxText = "";
			this.jyLabelTextBox1.TextBoxValueChanged = null;
			this.jyLabelTextBox2.LabelText = "Net Mask";
			this.jyLabelTextBox2.Location = new System.Drawing.Point(15, 124);
			this.jyLabelTextBox2.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
			this.jyLabelTextBox2.Name = "jyLabelTextBox2";
			this.jyLabelTextBox2.Size = new System.Drawing.Size(389, 28);
			this.jyLabelTextBox2.TabIndex = 14;
			this.jyLabelTextBox2.Tag = "MASK";
			this.jyLabelTextBox2.TextBoxEnabled = true;
			this.jyLabelTextBox2.TextBoxLeave = null;
			this.jyLabelTextBox2.TextBoxText = "";
			this.jyLabelTextBox2.TextBoxValueChanged = null;
			this.jyLabelTextBox3.LabelText = "Gateway";
			this.jyLabelTextBox3.Location = new System.Drawing.Point(15, 152);
			this.jyLabelTextBox3.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
			this.jyLabelTextBox3.Name = "jyLabelTextBox3";
			this.jyLabelTextBox3.Size = new System.Drawing.Size(389, 28);
			this.jyLabelTextBox3.TabIndex = 14;
			this.jyLabelTextBox3.Tag = "GW";
			this.jyLabelTextBox3.TextBoxEnabled = true;
			this.jyLabelTextBox3.TextBoxLeave = null;
			this.jyLabelTextBox3.TextBoxText = "";
			this.jyLabelTextBox3.TextBoxValueChanged = null;
			this.jyLabelTextBox4.LabelText = "DNS Server1";
			this.jyLabelTextBox4.Location = new System.Drawing.Point(15, 180);
			this.jyLabelTextBox4.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
			this.jyLabelTextBox4.Name = "jyLabelTextBox4";
			this.jyLabelTextBox4.Size = new System.Drawing.Size(389, 28);
			this.jyLabelTextBox4.TabIndex = 14;
			this.jyLabelTextBox4.Tag = "DNS1";
			this.jyLabelTextBox4.TextBoxEnabled = true;
			this.jyLabelTextBox4.TextBoxLeave = null;
			this.jyLabelTextBox4.TextBoxText = "";
			this.jyLabelTextBox4.TextBoxValueChanged = null;
			this.jyLabelTextBox7.LabelText = "DNS Server2";
			this.jyLabelTextBox7.Location = new System.Drawing.Point(15, 208);
			this.jyLabelTextBox7.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
			this.jyLabelTextBox7.Name = "jyLabelTextBox7";
			this.jyLabelTextBox7.Size = new System.Drawing.Size(405, 28);
			this.jyLabelTextBox7.TabIndex = 14;
			this.jyLabelTextBox7.Tag = "DNS2";
			this.jyLabelTextBox7.TextBoxEnabled = true;
			this.jyLabelTextBox7.TextBoxLeave = null;
			this.jyLabelTextBox7.TextBoxText = "";
			this.jyLabelTextBox7.TextBoxValueChanged = null;
			this.jyLabelTextBox8.LabelText = "DNS Server3";
			this.jyLabelTextBox8.Location = new System.Drawing.Point(15, 236);
			this.jyLabelTextBox8.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
			this.jyLabelTextBox8.Name = "jyLabelTextBox8";
			this.jyLabelTextBox8.Size = new System.Drawing.Size(389, 28);
			this.jyLabelTextBox8.TabIndex = 14;
			this.jyLabelTextBox8.Tag = "DNS3";
			this.jyLabelTextBox8.TextBoxEnabled = true;
			this.jyLabelTextBox8.TextBoxLeave = null;
			this.jyLabelTextBox8.TextBoxText = "";
			this.jyLabelTextBox8.TextBoxValueChanged = null;
			this.jyflStartupApp.AutoSize = true;
			this.jyflStartupApp.BackColor = System.Drawing.Color.White;
			this.jyflStartupApp.Controls.Add(this.panel1);
			this.jyflStartupApp.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.jyflStartupApp.Location = new System.Drawing.Point(21, 22);
			this.jyflStartupApp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.jyflStartupApp.Name = "jyflStartupApp";
			this.jyflStartupApp.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
			this.jyflStartupApp.Radious = 12;
			this.jyflStartupApp.Size = new System.Drawing.Size(640, 287);
			this.jyflStartupApp.TabIndex = 3;
			this.jyflStartupApp.TitleBackColor = System.Drawing.Color.Gainsboro;
			this.jyflStartupApp.TitleFont = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.jyflStartupApp.TitleForeColor = System.Drawing.SystemColors.ControlText;
			this.jyflStartupApp.TitleText = "Startup Application List";
			this.panel1.Controls.Add(this.btStartupEdit);
			this.panel1.Controls.Add(this.btStartupDelete);
			this.panel1.Controls.Add(this.btStartupRefresh);
			this.panel1.Controls.Add(this.olvAppList);
			this.panel1.Location = new System.Drawing.Point(15, 35);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(610, 237);
			this.panel1.TabIndex = 0;
			this.btStartupEdit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btStartupEdit.Enabled = false;
			this.btStartupEdit.Location = new System.Drawing.Point(454, 200);
			this.btStartupEdit.Name = "btStartupEdit";
			this.btStartupEdit.Size = new System.Drawing.Size(64, 34);
			this.btStartupEdit.TabIndex = 1;
			this.btStartupEdit.Text = "Edit";
			this.btStartupEdit.UseVisualStyleBackColor = true;
			this.btStartupEdit.Click += new System.EventHandler(btStartupEdit_Click);
			this.btStartupDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btStartupDelete.Enabled = false;
			this.btStartupDelete.Location = new System.Drawing.Point(524, 200);
			this.btStartupDelete.Name = "btStartupDelete";
			this.btStartupDelete.Size = new System.Drawing.Size(83, 34);
			this.btStartupDelete.TabIndex = 1;
			this.btStartupDelete.Text = "Delete";
			this.btStartupDelete.UseVisualStyleBackColor = true;
			this.btStartupDelete.Click += new System.EventHandler(btStartupDelete_Click);
			this.btStartupRefresh.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btStartupRefresh.Location = new System.Drawing.Point(366, 200);
			this.btStartupRefresh.Name = "btStartupRefresh";
			this.btStartupRefresh.Size = new System.Drawing.Size(82, 34);
			this.btStartupRefresh.TabIndex = 1;
			this.btStartupRefresh.Text = "Refresh";
			this.btStartupRefresh.UseVisualStyleBackColor = true;
			this.btStartupRefresh.Click += new System.EventHandler(btStartupRefresh_Click);
			this.olvAppList.AllColumns.Add(this.olvColAppPri);
			this.olvAppList.AllColumns.Add(this.olvColAppPath);
			this.olvAppList.AllColumns.Add(this.olvColAppArgs);
			this.olvAppList.AllColumns.Add(this.olvColEnabled);
			this.olvAppList.AllColumns.Add(this.olvColAppStatus);
			this.olvAppList.AllColumns.Add(this.olvColAppPID);
			this.olvAppList.AllColumns.Add(this.olvColOperation);
			this.olvAppList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.olvAppList.CellEditUseWholeCell = false;
			this.olvAppList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[7]
			{
				this.olvColAppPri,
				this.olvColAppPath,
				this.olvColAppArgs,
				this.olvColEnabled,
				this.olvColAppStatus,
				this.olvColAppPID,
				this.olvColOperation
			});
			this.olvAppList.Cursor = System.Windows.Forms.Cursors.Default;
			this.olvAppList.EmptyListMsg = "No Startup Application";
			this.olvAppList.Font = new System.Drawing.Font("Segoe UI", 9f);
			this.olvAppList.FullRowSelect = true;
			this.olvAppList.GridLines = true;
			this.olvAppList.HideSelection = false;
			this.olvAppList.Location = new System.Drawing.Point(0, 0);
			this.olvAppList.Margin = new System.Windows.Forms.Padding(12, 8, 3, 3);
			this.olvAppList.MultiSelect = false;
			this.olvAppList.Name = "olvAppList";
			this.olvAppList.RowHeight = 28;
			this.olvAppList.SelectedBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.olvAppList.SelectedForeColor = System.Drawing.SystemColors.WindowText;
			this.olvAppList.ShowGroups = false;
			this.olvAppList.ShowItemToolTips = true;
			this.olvAppList.Size = new System.Drawing.Size(610, 194);
			this.olvAppList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.olvAppList.TabIndex = 1;
			this.olvAppList.UnfocusedSelectedBackColor = System.Drawing.SystemColors.InactiveCaption;
			this.olvAppList.UseCompatibleStateImageBehavior = false;
			this.olvAppList.View = System.Windows.Forms.View.Details;
			this.olvAppList.ButtonClick += new System.EventHandler<BrightIdeasSoftware.CellClickEventArgs>(olvAppList_ButtonClick);
			this.olvAppList.SelectedIndexChanged += new System.EventHandler(olvAppList_SelectedIndexChanged);
			this.olvColAppPri.AspectName = "StartPriority";
			this.olvColAppPri.Groupable = false;
			this.olvColAppPri.IsEditable = false;
			this.olvColAppPri.MaximumWidth = 83;
			this.olvColAppPri.MinimumWidth = 83;
			this.olvColAppPri.Text = "Start Priority";
			this.olvColAppPri.Width = 83;
			this.olvColAppPath.AspectName = "Path";
			this.olvColAppPath.MinimumWidth = 158;
			this.olvColAppPath.Text = "Path";
			this.olvColAppPath.Width = 158;
			this.olvColAppArgs.AspectName = "Args";
			this.olvColAppArgs.MinimumWidth = 88;
			this.olvColAppArgs.Sortable = false;
			this.olvColAppArgs.Text = "Argument";
			this.olvColAppArgs.Width = 108;
			this.olvColEnabled.AspectName = "Enabled";
			this.olvColEnabled.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.olvColEnabled.Sortable = false;
			this.olvColEnabled.Text = "Enabled";
			this.olvColEnabled.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.olvColAppStatus.AspectName = "IsRunning";
			this.olvColAppStatus.MaximumWidth = 68;
			this.olvColAppStatus.MinimumWidth = 68;
			this.olvColAppStatus.Sortable = false;
			this.olvColAppStatus.Text = "Status";
			this.olvColAppStatus.Width = 68;
			this.olvColAppPID.AspectName = "PID";
			this.olvColAppPID.MaximumWidth = 60;
			this.olvColAppPID.MinimumWidth = 60;
			this.olvColAppPID.Sortable = false;
			this.olvColAppPID.Tag = "";
			this.olvColAppPID.Text = "PID";
			this.olvColOperation.AspectName = "Operation";
			this.olvColOperation.ButtonSize = new System.Drawing.Size(50, 26);
			this.olvColOperation.ButtonSizing = BrightIdeasSoftware.OLVColumn.ButtonSizingMode.FixedBounds;
			this.olvColOperation.IsButton = true;
			this.olvColOperation.IsEditable = false;
			this.olvColOperation.MinimumWidth = 60;
			this.olvColOperation.Sortable = false;
			this.olvColOperation.Text = "";
			this.olvColOperation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.jyflRemoteTree.AutoSize = true;
			this.jyflRemoteTree.BackColor = System.Drawing.Color.White;
			this.jyflRemoteTree.Controls.Add(this.panel2);
			this.jyflRemoteTree.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.jyflRemoteTree.Location = new System.Drawing.Point(21, 331);
			this.jyflRemoteTree.Margin = new System.Windows.Forms.Padding(3, 18, 3, 4);
			this.jyflRemoteTree.Name = "jyflRemoteTree";
			this.jyflRemoteTree.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
			this.jyflRemoteTree.Radious = 12;
			this.jyflRemoteTree.Size = new System.Drawing.Size(640, 299);
			this.jyflRemoteTree.TabIndex = 4;
			this.jyflRemoteTree.Tag = "1";
			this.jyflRemoteTree.TitleBackColor = System.Drawing.Color.Gainsboro;
			this.jyflRemoteTree.TitleFont = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.jyflRemoteTree.TitleForeColor = System.Drawing.SystemColors.ControlText;
			this.jyflRemoteTree.TitleText = "Remote File Tree";
			this.jyflRemoteTree.WrapContents = false;
			this.panel2.Controls.Add(this.btAppDelete);
			this.panel2.Controls.Add(this.btAppUnzip);
			this.panel2.Controls.Add(this.btAppRefresh);
			this.panel2.Controls.Add(this.btAppCreateFolder);
			this.panel2.Controls.Add(this.btAppUpload);
			this.panel2.Controls.Add(this.btSetStartup);
			this.panel2.Controls.Add(this.tlvFileTree);
			this.panel2.Location = new System.Drawing.Point(15, 35);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(610, 249);
			this.panel2.TabIndex = 0;
			this.btAppDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btAppDelete.Enabled = false;
			this.btAppDelete.Location = new System.Drawing.Point(96, 212);
			this.btAppDelete.Name = "btAppDelete";
			this.btAppDelete.Size = new System.Drawing.Size(83, 34);
			this.btAppDelete.TabIndex = 1;
			this.btAppDelete.Text = "Delete";
			this.btAppDelete.UseVisualStyleBackColor = true;
			this.btAppDelete.Click += new System.EventHandler(btAppDelete_Click);
			this.btAppUnzip.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btAppUnzip.Enabled = false;
			this.btAppUnzip.Location = new System.Drawing.Point(185, 212);
			this.btAppUnzip.Name = "btAppUnzip";
			this.btAppUnzip.Size = new System.Drawing.Size(83, 34);
			this.btAppUnzip.TabIndex = 1;
			this.btAppUnzip.Text = "Unzip";
			this.btAppUnzip.UseVisualStyleBackColor = true;
			this.btAppUnzip.Click += new System.EventHandler(btAppUnzip_Click);
			this.btAppRefresh.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btAppRefresh.Location = new System.Drawing.Point(8, 212);
			this.btAppRefresh.Name = "btAppRefresh";
			this.btAppRefresh.Size = new System.Drawing.Size(82, 34);
			this.btAppRefresh.TabIndex = 1;
			this.btAppRefresh.Text = "Refresh";
			this.btAppRefresh.UseVisualStyleBackColor = true;
			this.btAppRefresh.Click += new System.EventHandler(btAppRefresh_Click);
			this.btAppCreateFolder.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btAppCreateFolder.Enabled = false;
			this.btAppCreateFolder.Location = new System.Drawing.Point(274, 212);
			this.btAppCreateFolder.Name = "btAppCreateFolder";
			this.btAppCreateFolder.Size = new System.Drawing.Size(119, 34);
			this.btAppCreateFolder.TabIndex = 1;
			this.btAppCreateFolder.Text = "Create Sub Folder";
			this.btAppCreateFolder.UseVisualStyleBackColor = true;
			this.btAppCreateFolder.Click += new System.EventHandler(btAppCreateFolder_Click);
			this.btAppUpload.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btAppUpload.Enabled = false;
			this.btAppUpload.Location = new System.Drawing.Point(399, 212);
			this.btAppUpload.Name = "btAppUpload";
			this.btAppUpload.Size = new System.Drawing.Size(95, 34);
			this.btAppUpload.TabIndex = 1;
			this.btAppUpload.Text = "Upload File";
			this.btAppUpload.UseVisualStyleBackColor = true;
			this.btAppUpload.Click += new System.EventHandler(btAppUpload_Click);
			this.btSetStartup.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btSetStartup.Enabled = false;
			this.btSetStartup.Location = new System.Drawing.Point(500, 212);
			this.btSetStartup.Name = "btSetStartup";
			this.btSetStartup.Size = new System.Drawing.Size(107, 34);
			this.btSetStartup.TabIndex = 1;
			this.btSetStartup.Text = "Set as Startup";
			this.btSetStartup.UseVisualStyleBackColor = true;
			this.btSetStartup.Click += new System.EventHandler(btSetStartup_Click);
			this.tlvFileTree.AllColumns.Add(this.olvColName);
			this.tlvFileTree.AllColumns.Add(this.olvColSize);
			this.tlvFileTree.AllColumns.Add(this.olvColModifiedTime);
			this.tlvFileTree.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tlvFileTree.CellEditUseWholeCell = false;
			this.tlvFileTree.Columns.AddRange(new System.Windows.Forms.ColumnHeader[3]
			{
				this.olvColName,
				this.olvColSize,
				this.olvColModifiedTime
			});
			this.tlvFileTree.Cursor = System.Windows.Forms.Cursors.Default;
			this.tlvFileTree.Font = new System.Drawing.Font("Segoe UI", 9f);
			this.tlvFileTree.FullRowSelect = true;
			this.tlvFileTree.HideSelection = false;
			this.tlvFileTree.Location = new System.Drawing.Point(0, 0);
			this.tlvFileTree.MultiSelect = false;
			this.tlvFileTree.Name = "tlvFileTree";
			this.tlvFileTree.RowHeight = 22;
			this.tlvFileTree.ShowGroups = false;
			this.tlvFileTree.Size = new System.Drawing.Size(610, 206);
			this.tlvFileTree.SmallImageList = this.imageList1;
			this.tlvFileTree.TabIndex = 0;
			this.tlvFileTree.UseCompatibleStateImageBehavior = false;
			this.tlvFileTree.View = System.Windows.Forms.View.Details;
			this.tlvFileTree.VirtualMode = true;
			this.tlvFileTree.SelectedIndexChanged += new System.EventHandler(tlvFileTree_SelectedIndexChanged);
			this.olvColName.AspectName = "Name";
			this.olvColName.Hideable = false;
			this.olvColName.Text = "Name";
			this.olvColName.Width = 351;
			this.olvColSize.AspectName = "Size";
			this.olvColSize.Text = "Size";
			this.olvColSize.Width = 88;
			this.olvColModifiedTime.AspectName = "ModifiedTime";
			this.olvColModifiedTime.Text = "Modified";
			this.olvColModifiedTime.Width = 133;
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(904, 734);
			base.Controls.Add(this.splitContainer1);
			base.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			base.Name = "RemoteSystemInfoView";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(RemoteSystemInfoView_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(RemoteSystemInfoView_FormClosed);
			base.Load += new System.EventHandler(RemoteDeviceGeneralInfoView_Load);
			base.VisibleChanged += new System.EventHandler(RemoteSystemInfoView_VisibleChanged);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.flpNetworkSettings.ResumeLayout(false);
			this.flpNetworkSettings.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.jyflSetting.ResumeLayout(false);
			this.jyflSystemResource.ResumeLayout(false);
			this.jyflNetworkSetting0.ResumeLayout(false);
			this.jyflNetworkSetting1.ResumeLayout(false);
			this.jyflStartupApp.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.olvAppList)).EndInit();
			this.jyflRemoteTree.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tlvFileTree)).EndInit();
			base.ResumeLayout(false);
		}
	}
}
