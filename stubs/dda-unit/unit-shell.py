#!/usr/bin/env python3
"""Stand-in for the login shell of the DDA unit's user (sshd ForceCommand): runs the command the
client sent, except the unit's disk tools. "/sbin/fdisk -l" and "/bin/df ..." report the unit's
external storage from its state (ExternalStorage in state.json, the path given as argument): one
disk with one partition mounted at MountPath, a folder of this machine whose files are the used
space."""
import json
import os
import sys

command = os.environ.get('SSH_ORIGINAL_COMMAND', '')
if command != '/sbin/fdisk -l' and not command.startswith('/bin/df '):
    os.execv('/bin/bash', ['bash', '-c', command])
with open(sys.argv[1]) as f:
    st = json.load(f)['ExternalStorage']
cap = st['CapacityBytes']
if command.startswith('/sbin/fdisk'):
    sectors = cap // 512
    # As fdisk, the size in TiB from 1 TiB on, else in GiB.
    unit, scale = ('T', 2 ** 40) if cap >= 2 ** 40 else ('G', 2 ** 30)
    print('Disk %s: %.2f %siB, %d bytes, %d sectors' % (st['Disk'], cap / scale, unit, cap, sectors))
    print('Units: sectors of 1 * 512 = 512 bytes\nDisklabel type: dos\n')
    print('Device     Boot Start      End  Sectors  Size Id Type')
    print('%s        2048 %8d %8d %.1f%s  c W95 FAT32 (LBA)' % (st['Partition'], sectors - 1, sectors - 2048, cap / scale, unit))
else:
    used = 0
    for root, dirs, files in os.walk(st['MountPath']):
        used += sum(os.lstat(os.path.join(root, n)).st_size for n in files)
    total, used = cap // 1024, (used + 1023) // 1024
    print('Filesystem     Type     1K-blocks     Used Available Use% Mounted on')
    print('%s      %s  %10d %8d %9d %3d%% %s' % (st['Partition'], st['FsType'], total, used, total - used,
                                                (used * 100 + total - 1) // total, st['MountPath']))
