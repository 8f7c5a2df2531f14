/*
 * Sends control requests to a remote device and manages files on it over SSH/SFTP on behalf of the
 * device-info view. Request methods call RemoteDeviceUtility.CommonRequest with a fresh request
 * Guid plus this view's _thisGuid, and treat a reply containing "SUCCESS" in any letter case as
 * success. App-list changes then reload the list through GetStartupAPPList. File operations open
 * their own SFTP or SSH connection to the first address of the node's RemoteSystemModel, using
 * credentials from _sshUserPasswd keyed by the device UUID. Results reach the grids and trees
 * through Invoke/BeginInvoke, and a rebuilt tree reopens the old selection by matching FullName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BrightIdeasSoftware;
using System.Threading;
using BELDEVIA.Controller;
using BELDEVIA.Util.Remote;
using BELDEVIA.UserControls;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ElvoTro.Common;
using Renci.SshNet;
using System.IO;
using Renci.SshNet.Sftp;
using System.Text.RegularExpressions;
using BELDEVIA.Util;
using WeifenLuo.WinFormsUI.Docking;
using BELDEVIA.Model;
using System.Collections.Concurrent;
using System.Linq;

namespace BELDEVIA.View
{
	partial class DDAInfoView : DockContent, IDDAInfoView, IView
	{
		private void RebootRemoteSystem()
		{
			string rsp = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "RequestCommandExcution", "Reboot", null, true);
			// A null, blank or non-"SUCCESS" reply throws, and the message tells a null reply
			// apart from an error text returned by the device.
			if (string.IsNullOrWhiteSpace(rsp) || !rsp.ToUpper().Contains("SUCCESS"))
			{
				throw new Exception("Reboot failed. " + (rsp == null ? "No response from remote system." : rsp));
			}
			// Invoke is synchronous and the message box is modal, so the 5-second wait below
			// starts only after the user dismisses it. When the view is hidden, the status
			// subscription is cancelled and both fields are cleared; errors there are ignored so
			// the message still appears.
			Invoke((System.Action)(() =>
			{
				try
				{
					if (Visible == false)
					{
						if (_statusSubscibingTask != null && _statusSubscibingTokenSrc != null)
						{
							_statusSubscibingTokenSrc.Cancel();
							_statusSubscibingTask = null;
							_statusSubscibingTokenSrc = null;
						}
					}
				}
				catch { }
				MessageBox.Show(Mainview.Instance, "Remote system is about to reboot.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				UseWaitCursor = true;
				// Reboot and password buttons stay disabled until the device answers again below.
				tsbReboot.Enabled = tsbChangePasswd.Enabled = false;
			}));
			// The first poll is delayed so it is not sent before the device has had time to go
			// down.
			Thread.Sleep(5000);
			// Polls once a second while the view is visible; any non-blank GetComment reply counts
			// as back up, and exceptions while the device is unreachable are ignored and retried.
			// If the view is hidden first, the loop ends without re-enabling the buttons or the
			// cursor.
			while (Visible)
			{
				try
				{
					rsp = RemoteDeviceUtility.GetProperty(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "GetComment");
					if (string.IsNullOrWhiteSpace(rsp) == false)
					{
						Invoke((System.Action)(() =>
						{
							UseWaitCursor = false;
							tsbReboot.Enabled = tsbChangePasswd.Enabled = true;
							MessageBox.Show(Mainview.Instance, "Remote system is ready for using after reboot.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							Enabled = true;
						} ));
						break;
					}
				}
				catch { }
				Thread.Sleep(1000);
			}
		}

		/// <summary>
		/// Sends the whole info object with "AddApp". On success the list is reloaded before
		/// returning, so callers see the refreshed _startAppList. On failure the reply text is not
		/// included in the exception.
		/// </summary>
		private void AddOrModifyStartupApp(StartAPPInfo info)
		{
			string rsp = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "RequestAppOperation", "AddApp", info);
			if (!string.IsNullOrWhiteSpace(rsp) && rsp.ToUpper().Contains("SUCCESS"))
			{
				GetStartupAPPList();
				return;
			}
			throw new Exception("Add startup application failed.");
		}

		/// <summary>
		/// The app is identified only by its GUID. Success reloads the list; failure throws with
		/// the reply text appended when there is one.
		/// </summary>
		private void DeleteStartupApp(string guid)
		{
			string rsp = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "RequestAppOperation", "DeleteApp", new Dictionary<string, string>
			{
				{
					"GUID",
					guid
				}
			});
			if (!string.IsNullOrWhiteSpace(rsp) && rsp.ToUpper().Contains("SUCCESS"))
			{
				GetStartupAPPList();
				return;
			}
			throw new Exception("Delete startup application failed. " + (rsp == null ? "" : rsp));
		}

		/// <summary>
		/// Same request shape as DeleteStartupApp with "Kill"; the exception message is the raw
		/// reply, or "No response" for null.
		/// </summary>
		private void KillStartupApp(string guid)
		{
			string rsp = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "RequestAppOperation", "Kill", new Dictionary<string, string>
			{
				{
					"GUID",
					guid
				}
			});
			if (!string.IsNullOrWhiteSpace(rsp) && rsp.ToUpper().Contains("SUCCESS"))
			{
				GetStartupAPPList();
				return;
			}
			throw new Exception(rsp == null ? "No response" : rsp);
		}

		/// <summary>
		/// Same request shape with "Start"; success reloads the list so the grid reflects the new
		/// state.
		/// </summary>
		private void StartStartupApp(string guid)
		{
			string rsp = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "RequestAppOperation", "Start", new Dictionary<string, string>
			{
				{
					"GUID",
					guid
				}
			});
			if (!string.IsNullOrWhiteSpace(rsp) && rsp.ToUpper().Contains("SUCCESS"))
			{
				GetStartupAPPList();
				return;
			}
			throw new Exception(rsp == null ? "No response" : rsp);
		}

		/// <summary>
		/// The list reply is a JSON array of GUID strings, and each entry is fetched with its own
		/// GetAppInfo request. For example, ["a","b","c"] where "b" returns a blank reply gives a
		/// two-row list. A blank list reply leaves _startAppList and the grid as they were.
		/// </summary>
		private void GetStartupAPPList()
		{
			string rsp = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "RequestAppOperation", "GetAppList");
			if (!string.IsNullOrWhiteSpace(rsp))
			{
				List<string> guidList = JsonConvert.DeserializeObject<List<string>>(rsp);
				List<StartAPPInfo> infoList = new List<StartAPPInfo>();
				foreach (string guid in guidList)
				{
					StartAPPInfo info = GetStartAPPInfo(guid);
					if (info != null)
					{
						infoList.Add(info);
					}
				}
				// The field is replaced first; BeginInvoke only queues the grid refresh, which
				// runs on the UI thread after this method may already have returned, and sorts by
				// priority column.
				_startAppList = infoList;
				BeginInvoke((System.Action)delegate
				{
					olvAppList.Objects = _startAppList;
					olvAppList.RebuildColumns();
					olvAppList.Sort(olvColAppPri);
				});
			}
		}

		/// <summary>
		/// Returns null for a blank reply; malformed JSON throws from JsonConvert instead.
		/// </summary>
		private StartAPPInfo GetStartAPPInfo(string guid)
		{
			string rsp = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "RequestAppOperation", "GetAppInfo", new Dictionary<string, string>
			{
				{
					"GUID",
					guid
				}
			});
			if (string.IsNullOrWhiteSpace(rsp))
			{
				return null;
			}
			return JsonConvert.DeserializeObject<StartAPPInfo>(rsp);
		}

		/// <summary>
		/// Builds the complete apps-folder tree with no depth limit, creating the folder if it is
		/// missing. Any exception, including a failed connect, is discarded and the tree and view
		/// keep their previous contents.
		/// </summary>
		private void GetAppFolderTree()
		{
			RemoteSystemModel rmtModel = (_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel;
			SftpClient client = new SftpClient(rmtModel.IPAddressList[0], _sshUserPasswd[_remoteDeviceInfo.UUID].User, _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd);
			try
			{
				client.Connect();
				if (!client.Exists("/usr/ZALBERIO/Apps/"))
				{
					client.CreateDirectory("/usr/ZALBERIO/Apps/");
				}
				int depth = 0;
				// No maxDepth argument means the default of -1, so every level is listed; depth
				// returns to 0 when the recursion finishes.
				_fileTree = GetPathTreeInfo(client, "/usr/ZALBERIO/Apps/", null, ref depth);
				client.Disconnect();
				BeginInvoke((System.Action)delegate
				{
					// The old selection is captured before Objects is replaced, because the
					// rebuilt tree holds new objects. It is matched by FullName, and if the item
					// is gone the search climbs its parents until an ancestor still exists.
					RemoteFileTreeInfo sel = null;
					if (tlvFileTree.SelectedObject != null)
					{
						sel = tlvFileTree.SelectedObject as RemoteFileTreeInfo;
					}
					tlvFileTree.Objects = new List<RemoteFileTreeInfo>
					{
						_fileTree
					};
					tlvFileTree.RebuildAll(true);
					tlvFileTree.Expand(_fileTree);
					while (sel != null)
					{
						RemoteFileTreeInfo newSel = FindRemoteFileTreeObject(_fileTree, sel);
						if (newSel != null)
						{
							// Expansion runs after a 200 ms pause on a worker task and is posted
							// back, so it executes after this UI callback has finished. A folder
							// is expanded itself, a file expands its parent, and a parentless file
							// expands the root.
							Task.Factory.StartNew(delegate
							{
								Thread.Sleep(200);
								BeginInvoke((System.Action)delegate
								{
									if (newSel.IsFolder)
									{
										tlvFileTree.Expand(newSel);
									}
									else if (newSel.Parent != null)
									{
										tlvFileTree.Expand(newSel.Parent);
									}
									else
									{
										tlvFileTree.Expand(_fileTree);
									}
								});
							});
							break;
						}
						sel = sel.Parent;
					}
				});
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Lists disks of at least 500,000,000 bytes from fdisk, collects their partition rows,
		/// matches them to df rows, and builds a three-level tree for each large mount. The results
		/// are merged into _remoteExtStorageInfoList and shown in the storage group controls. One
		/// SSH login is used, and the SFTP client reuses its ConnectionInfo.
		/// </summary>
		private void GetExtStorageTree()
		{
			RemoteSystemModel remoteModel = (_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel;
			using SshClient ssh = new SshClient(remoteModel.IPAddressList[0], _sshUserPasswd[_remoteDeviceInfo.UUID].User, _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd);
			ssh.Connect();
			using SftpClient sftp = new SftpClient(ssh.ConnectionInfo);
			sftp.Connect();
			SshCommand cmd = ssh.RunCommand("/sbin/fdisk -l");
			// Empty fdisk output returns early, leaving the stored list and the UI untouched.
			if (string.IsNullOrWhiteSpace(cmd.Result))
			{
				return;
			}
			List<string> cmdRespStrArry = cmd.Result.Split(new char[2]
			{
				'\r',
				'\n'
			}, StringSplitOptions.RemoveEmptyEntries).ToList();
			string deviceStr = string.Empty;
			List<string> partitionList = new List<string>();
			ulong totalByteCapacity = 0uL;
			int curIdx = 0;
			int lst = -1;
			List<RemoteExtStorageBaseInfo> rmtExtStorageList = new List<RemoteExtStorageBaseInfo>();
			do
			{
				partitionList.Clear();
				// Searches from curIdx for the next qualifying disk header. For example, "Disk
				// /dev/sdb: 7.5 GiB, 8053063680 bytes," gives "/dev/sdb" and 8053063680. A "0.4
				// GiB, 429496729 bytes," header is rejected, and the search moves on past it.
				lst = cmdRespStrArry.FindIndex(curIdx, (string t) =>
				{
					// Matches fdisk headers such as "Disk /dev/sda: 14.9 GiB, 16013942784 bytes,"
					// (TiB from 1 TiB on) and captures the device name and exact byte count. The
					// lookahead requires a comma after "bytes".
					Match m = Regex.Match(t, "Disk\\s+/dev/(?<device>\\w+):\\s+(?<size>\\d+(?:\\.\\d+)?)\\s+[GT][iI]?B,\\s+(?<bytes>\\d+)\\s+bytes(?=,)");
					if (m.Success)
					{
						totalByteCapacity = Convert.ToUInt64(m.Groups["bytes"].Value);
						if (totalByteCapacity < 500000000)
						{
							return false;
						}
						deviceStr = "/dev/" + m.Groups["device"].Value;
						return true;
					}
					return false;
				});
				if (lst >= 0)
				{
					// After a header, rows starting "/dev/" are partitions, and their first token
					// is the partition device. The scan skips other lines until a partition is
					// found, then stops at the first non-partition line, or at the next "Disk /"
					// header when none was found. curIdx stays on that line so the next search
					// starts there.
					curIdx = lst + 1;
					bool allDevExist = false;
					while (curIdx < cmdRespStrArry.Count)
					{
						if (cmdRespStrArry[curIdx].StartsWith("/dev/"))
						{
							partitionList.Add(cmdRespStrArry[curIdx].Split(' ')[0]);
							allDevExist = true;
						}
						else if (allDevExist || cmdRespStrArry[curIdx].StartsWith("Disk /"))
						{
							break;
						}
						curIdx++;
					}
					if (allDevExist)
					{
						RemoteExtStorageBaseInfo diskInfo = new RemoteExtStorageBaseInfo
						{
							DiskStr = deviceStr,
							TotalVol = totalByteCapacity
						};
						// The size columns are parsed as integers and multiplied by 1000 to give
						// the stored byte values. Only rows splitting into exactly seven fields
						// whose size column is at least 500000 are kept.
						SshCommand lsResp = ssh.RunCommand("/bin/df -hTk -x ext4 -x devtmpfs -x tmpfs");
						if (!string.IsNullOrWhiteSpace(lsResp.Result))
						{
							List<string> partRetStrList = lsResp.Result.Split(new char[2]
							{
								'\r',
								'\n'
							}, StringSplitOptions.RemoveEmptyEntries).ToList();
							// Output with only a header line has no matching mounts. In a do-while
							// loop, continue jumps to the lst >= 0 test, so later disks are still
							// scanned.
							if (partRetStrList.Count <= 1)
							{
								continue;
							}
							partitionList.ForEach(delegate(string t)
							{
								int index = partRetStrList.FindIndex((string r) => r.StartsWith(t));
								if (index < 0)
								{
									return;
								}
								string[] infoArray = partRetStrList[index].Split(new char[1]
								{
									' '
								}, StringSplitOptions.RemoveEmptyEntries);
								if (infoArray.Length == 7 && Convert.ToInt64(infoArray[2]) >= 500000)
								{
									StoragePartInfo pi = new StoragePartInfo
									{
										Fs = infoArray[0],
										FsType = infoArray[1],
										TotalVol = Convert.ToUInt64(infoArray[2]) * 1000uL,
										UsedSize = Convert.ToUInt64(infoArray[3]) * 1000uL,
										MountedPath = infoArray[6]
									};
									int treeDepth = 0;
									// With maxDepth 3, the mount root and two levels below it are
									// listed. Third-level folders get ChildGot false and no
									// contents.
									pi.BaseTreeInfo = GetPathTreeInfo(sftp, pi.MountedPath, null, ref treeDepth, 3);
									diskInfo.Parts.Add(pi);
								}
							});
							if (diskInfo.Parts.Count > 0)
							{
								rmtExtStorageList.Add(diskInfo);
							}
						}
					}
				}
			}
			while (lst >= 0);
			// Merge by DiskStr: stored disks no longer reported are removed, reported disks
			// replace their stored entry in place, and new disks are appended. All partitions are
			// then flattened in list order.
			List<StoragePartInfo> allParts = new List<StoragePartInfo>();
			List<RemoteExtStorageBaseInfo> removedDisks = new List<RemoteExtStorageBaseInfo>();
			_remoteExtStorageInfoList.ForEach(delegate(RemoteExtStorageBaseInfo t)
			{
				if (!rmtExtStorageList.Exists((RemoteExtStorageBaseInfo r) => r.DiskStr == t.DiskStr))
				{
					removedDisks.Add(t);
				}
			});
			_remoteExtStorageInfoList.RemoveAll((RemoteExtStorageBaseInfo t) => removedDisks.IndexOf(t) >= 0);
			rmtExtStorageList.ForEach(delegate(RemoteExtStorageBaseInfo t)
			{
				int loc = _remoteExtStorageInfoList.FindIndex((RemoteExtStorageBaseInfo si) => si.DiskStr.Equals(t.DiskStr));
				if (loc >= 0)
				{
					_remoteExtStorageInfoList[loc] = t;
				}
				else
				{
					_remoteExtStorageInfoList.Add(t);
				}
			});
			_remoteExtStorageInfoList.ForEach(delegate(RemoteExtStorageBaseInfo t)
			{
				allParts.AddRange(t.Parts);
			});
			BeginInvoke((System.Action)delegate
			{
				try
				{
					// Group control j shows partition j. Controls beyond the partition count are
					// hidden, and partitions beyond the control count are not shown. A title reads
					// like "/dev/sdb1 (vfat, mount@/media/usb, used/total, ratio%)".
					for (int j = 0; j < _remoteExternalStorageControlList.Count; j++)
					{
						if (j < allParts.Count)
						{
							RemoteFileTreeInfo baseTreeInfo = allParts[j].BaseTreeInfo;
							JYFlowLayoutControl groupCtl = _remoteExternalStorageControlList[j] as JYFlowLayoutControl;
							groupCtl.TitleText = string.Format("{0} ({1}, mount@{2}, {3}/{4}, {5}%)", new object[]
							{
								allParts[j].Fs,
								allParts[j].FsType,
								allParts[j].MountedPath,
								Utility.ConvertBytes(allParts[j].UsedSize),
								Utility.ConvertBytes(allParts[j].TotalVol),
								allParts[j].UsedRatio
							});
							TreeListView tlvTreeCtl = null;
							// The tree view is looked up inside the group's first child. If none
							// is found, that group's title is updated but its visibility and
							// contents are left alone.
							if (FindControl(groupCtl.Controls[0].Controls, "", ref tlvTreeCtl))
							{
								groupCtl.Visible = true;
								RemoteFileTreeInfo old = null;
								if (tlvTreeCtl.SelectedObject != null)
								{
									old = (tlvTreeCtl.SelectedObject as RemoteFileTreeInfo);
								}
								// The mount point's children become the roots of the list, so the
								// mount folder itself is not shown as a node.
								tlvTreeCtl.Objects = allParts[j].BaseTreeInfo.Child;
								tlvTreeCtl.RebuildAll(true);
								if (allParts[j].BaseTreeInfo != null)
								{
									tlvTreeCtl.Expand(allParts[j].BaseTreeInfo);
									while (old != null)
									{
										RemoteFileTreeInfo newSel = FindRemoteFileTreeObject(allParts[j].BaseTreeInfo, old);
										if (newSel != null)
										{
											// Same delayed re-expansion as in GetAppFolderTree,
											// with the partition's root used when the match has no
											// parent.
											Task.Factory.StartNew(delegate
											{
												Thread.Sleep(200);
												BeginInvoke((System.Action)delegate
												{
													if (newSel.IsFolder)
													{
														tlvTreeCtl.Expand(newSel);
													}
													else if (newSel.Parent != null)
													{
														tlvTreeCtl.Expand(newSel.Parent);
													}
													else
													{
														tlvTreeCtl.Expand(baseTreeInfo);
													}
												});
											});
											break;
										}
										old = old.Parent;
									}
								}
							}
						}
						else
						{
							(_remoteExternalStorageControlList[j] as JYFlowLayoutControl).Visible = false;
						}
					}
				}
				catch
				{
				}
			});
		}

		/// <summary>
		/// Creates the parent path if missing, then throws before creating anything when an entry
		/// with exactly the same name (case-sensitive) already exists. Exceptions reach the caller
		/// unchanged.
		/// </summary>
		private void CreateFolder(RemoteFileTreeInfo parent, string folderName)
		{
			RemoteSystemModel rmtModel = (_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel;
			SftpClient client = new SftpClient(rmtModel.IPAddressList[0], _sshUserPasswd[_remoteDeviceInfo.UUID].User, _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd);
			try
			{
				client.Connect();
				if (!client.Exists(parent.FullName))
				{
					client.CreateDirectory(parent.FullName);
				}
				if (client.ListDirectory(parent.FullName).ToList().Exists((SftpFile t) => t.Name == folderName))
				{
					throw new Exception("Folder name has been exist.");
				}
				client.CreateDirectory(parent.FullName + "/" + folderName);
				client.Disconnect();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Returns how many files finished uploading; each file goes to parent.FullName plus "/"
		/// plus the local file name. A failure on one file is ignored and the loop moves on, and
		/// the count rises right after the upload, even if copying the timestamp then fails.
		/// </summary>
		private int UploadFiles(RemoteFileTreeInfo parent, List<string> filesPath)
		{
			int count = 0;
			RemoteSystemModel rmtModel = (_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel;
			SftpClient client = new SftpClient(rmtModel.IPAddressList[0], _sshUserPasswd[_remoteDeviceInfo.UUID].User, _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd);
			try
			{
				client.Connect();
				if (!client.Exists(parent.FullName))
				{
					client.CreateDirectory(parent.FullName);
				}
				foreach (string path in filesPath)
				{
					try
					{
						using (FileStream fs = File.OpenRead(path))
						{
							client.UploadFile(fs, parent.FullName + "/" + Path.GetFileName(path));
							count++;
						}
						SftpFileAttributes attrs = client.GetAttributes(parent.FullName + "/" + Path.GetFileName(path));
						// Copies the local last-write time onto the remote file so both sides keep
						// the source's modification time.
						attrs.LastWriteTime = File.GetLastWriteTime(path);
						client.SetAttributes(parent.FullName + "/" + Path.GetFileName(path), attrs);
					}
					catch
					{
					}
				}
				client.Disconnect();
				return count;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// A missing remote path returns silently. A folder is copied recursively to
		/// localDirectory/name. A file is written to localDirectory/name, overwriting through
		/// File.Create, and gets the remote modification time.
		/// </summary>
		private void DownloadFiles(RemoteFileTreeInfo remoteFileInfo, string localDirectory)
		{
			RemoteSystemModel rmtModel = (_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel;
			using SftpClient client = new SftpClient(rmtModel.IPAddressList[0], _sshUserPasswd[_remoteDeviceInfo.UUID].User, _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd);
			client.Connect();
			if (!client.Exists(remoteFileInfo.FullName))
			{
				return;
			}
			if (client.GetAttributes(remoteFileInfo.FullName).IsDirectory)
			{
				if (!Directory.Exists(Path.Combine(localDirectory, remoteFileInfo.Name)))
				{
					Directory.CreateDirectory(localDirectory);
				}
				DownloadDirectory(client, remoteFileInfo.FullName, Path.Combine(localDirectory, remoteFileInfo.Name));
			}
			else
			{
				if (!Directory.Exists(localDirectory))
				{
					Directory.CreateDirectory(localDirectory);
				}
				using (FileStream stream = File.Create(Path.Combine(localDirectory, remoteFileInfo.Name)))
				{
					client.DownloadFile(remoteFileInfo.FullName, stream);
				}
				SftpFileAttributes attris = client.GetAttributes(remoteFileInfo.FullName);
				File.SetLastWriteTime(Path.Combine(localDirectory, remoteFileInfo.Name), attris.LastWriteTime);
			}
		}

		/// <summary>
		/// File.GetAttributes throws when the path does not exist, so callers need an existing
		/// path.
		/// </summary>
		private static bool IsLocalPathDirectory(string localPath)
		{
			return (File.GetAttributes(localPath) & FileAttributes.Directory) == FileAttributes.Directory;
		}

		/// <summary>
		/// Recursively mirrors a remote folder, skipping "." and ".." so it does not recurse into
		/// itself or its parent. Remote paths are joined with "/", local ones with Path.Combine,
		/// and each file keeps its remote modification time.
		/// </summary>
		private static void DownloadDirectory(SftpClient client, string remoteDirectory, string localParentDirectory)
		{
			if (!Directory.Exists(localParentDirectory))
			{
				Directory.CreateDirectory(localParentDirectory);
			}
			foreach (SftpFile file in client.ListDirectory(remoteDirectory))
			{
				if (file.Name != "." && file.Name != "..")
				{
					string remoteFilePath = remoteDirectory + "/" + file.Name;
					string localFilePath = Path.Combine(localParentDirectory, file.Name);
					if (file.IsDirectory)
					{
						DownloadDirectory(client, remoteFilePath, localFilePath);
					}
					else
					{
						using (FileStream stream = File.Create(localFilePath))
						{
							client.DownloadFile(remoteFilePath, stream);
						}
						SftpFileAttributes attris = client.GetAttributes(remoteFilePath);
						File.SetLastWriteTime(localFilePath, attris.LastWriteTime);
					}
				}
			}
		}

		/// <summary>
		/// A missing path returns quietly; a directory is removed with all its contents, and a file
		/// is deleted directly. Exceptions reach the caller unchanged.
		/// </summary>
		private void DeleteFolderOrFile(RemoteFileTreeInfo fi)
		{
			RemoteSystemModel rmtModel = (_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel;
			SftpClient client = new SftpClient(rmtModel.IPAddressList[0], _sshUserPasswd[_remoteDeviceInfo.UUID].User, _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd);
			try
			{
				client.Connect();
				if (!client.Exists(fi.FullName))
				{
					return;
				}
				SftpFile file = client.Get(fi.FullName);
				if (file.IsDirectory)
				{
					DeleteDirectory(client, fi.FullName);
				}
				else
				{
					file.Delete();
				}
				client.Disconnect();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Depth-first: files and subfolders are removed before the folder itself, so the final
		/// DeleteDirectory runs on an empty directory.
		/// </summary>
		private static void DeleteDirectory(SftpClient client, string path)
		{
			foreach (SftpFile file in client.ListDirectory(path))
			{
				if (file.Name != "." && file.Name != "..")
				{
					if (file.IsDirectory)
					{
						DeleteDirectory(client, file.FullName);
					}
					else
					{
						client.DeleteFile(file.FullName);
					}
				}
			}
			client.DeleteDirectory(path);
		}

		/// <summary>
		/// Returns the remote command's exit status and extracts into the archive's own folder.
		/// Names ending ".zip" (case-sensitive) use unzip -o, which overwrites; anything else goes
		/// to tar -xvf. Example: "/data/pkg.tar" runs "/bin/tar -xvf '/data/pkg.tar' -C '/data'".
		/// </summary>
		private int UnzipFile(RemoteFileTreeInfo fi)
		{
			int result = -1;
			RemoteSystemModel rmtModel = (_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel;
			using (SshClient client = new SshClient(rmtModel.IPAddressList[0], _sshUserPasswd[_remoteDeviceInfo.UUID].User, _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd))
			{
				client.Connect();
				result = ((!fi.Name.EndsWith(".zip")) ? client.RunCommand(string.Format("/bin/tar -xvf {0} -C {1}", ShellQuote(fi.FullName), ShellQuote(fi.FullName.Substring(0, fi.FullName.LastIndexOf('/'))))).ExitStatus : client.RunCommand(string.Format("/usr/bin/unzip -o {0} -d {1}", ShellQuote(fi.FullName), ShellQuote(fi.FullName.Substring(0, fi.FullName.LastIndexOf('/'))))).ExitStatus);
				client.Disconnect();
				return result;
			}
		}

		/// <summary>
		/// Wraps the value in single quotes and turns each embedded quote into '\'' (close, escaped
		/// quote, reopen). For example, it's becomes 'it'\''s'.
		/// </summary>
		private static string ShellQuote(string value)
		{
			return "'" + value.Replace("'", "'\\''") + "'";
		}

		/// <summary>
		/// Depth-first search by FullName that returns the first matching node, or null when
		/// nothing in the tree has that path.
		/// </summary>
		private RemoteFileTreeInfo FindRemoteFileTreeObject(RemoteFileTreeInfo startTree, RemoteFileTreeInfo oldSelected)
		{
			if (startTree.FullName == oldSelected.FullName)
			{
				return startTree;
			}
			if (startTree.Child != null && startTree.Child.Count > 0)
			{
				foreach (RemoteFileTreeInfo c in startTree.Child)
				{
					RemoteFileTreeInfo cmp = null;
					if ((cmp = FindRemoteFileTreeObject(c, oldSelected)) != null)
					{
						return cmp;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// currentDepth is shared by reference: it is increased once the path is read and decreased
		/// before returning, so sibling calls see their parent's level. A negative maxDepth lists
		/// every level. A read error makes this call return null.
		/// </summary>
		private RemoteFileTreeInfo GetPathTreeInfo(SftpClient sftp, string path, RemoteFileTreeInfo parent, ref int currentDepth, int maxDepth = -1)
		{
			RemoteFileTreeInfo info = null;
			try
			{
				SftpFile file = sftp.Get(path);
				currentDepth = currentDepth + 1;
				if (file.IsDirectory)
				{
					info = new RemoteFileTreeInfo
					{
						IsFolder = true,
						Name = file.Name,
						FullName = file.FullName,
						Parent = parent,
						ModifiedTime = file.Attributes.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss")
					};
					info.Child = new List<RemoteFileTreeInfo>();
					if (maxDepth < 0 || currentDepth < maxDepth)
					{
						info.ChildGot = true;
						foreach (SftpFile c in sftp.ListDirectory(path))
						{
							if (c.Name != "." && c.Name != "..")
							{
								info.Child.Add(GetPathTreeInfo(sftp, c.FullName, info, ref currentDepth, maxDepth));
							}
						}
					}
					else
					{
						// ChildGot false marks a folder whose contents were not listed because the
						// depth limit was reached; its Child list is empty, not null.
						info.ChildGot = false;
					}
				}
				else
				{
					info = new RemoteFileTreeInfo
					{
						IsFolder = false,
						Name = file.Name,
						Parent = parent,
						FullName = file.FullName,
						Size = file.Attributes.Size.ToString(),
						ModifiedTime = file.Attributes.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss")
					};
				}
			}
			catch
			{
			}
			currentDepth = currentDepth - 1;
			return info;
		}

		/// <summary>
		/// Unlike the hidden-view branch in RebootRemoteSystem, this waits for the status task to
		/// end before clearing it. An unsubscribe request is sent over UDP only when a subscription
		/// GUID is stored. The token source field is not cleared here.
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
					Dictionary<string, string> dic = new Dictionary<string, string>();
					dic.Add("SubscribingEnabled", "false");
					dic.Add("SessionID", _subscribingGUID);
					request.StringParam1 = JsonConvert.SerializeObject(dic);
					RemoteSystemModel rmtModel = (_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel;
					UDPUtility.UDPSendRecv(rmtModel.IPAddressList[0], request, Constants.UDPPort, 1000);
				}
			}
		}

		/// <summary>
		/// Resizes the tips box to fit its word-wrapped text at its current width, using unlimited
		/// height for measuring and adding the vertical margin.
		/// </summary>
		private void tbTips_TextChanged(object sender, EventArgs e)
		{
			Size textSize = TextRenderer.MeasureText(tbTips.Text, tbTips.Font, new System.Drawing.Size(tbTips.Width, int.MaxValue), TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
			tbTips.Height = textSize.Height + tbTips.Margin.Vertical;
		}
	}
}
