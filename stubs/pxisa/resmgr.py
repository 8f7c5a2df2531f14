#!/usr/bin/env python3
"""Stand-in for the PXI resource manager service. BELDEVIA nudges it by holding a lock on
PXISA's configuration.ini; the service then rescans the system and rewrites pxiesys.ini and
pxisys.ini in %WINDIR% (here: from the stand-in host's stubs/windows/). Runs until the process
given as its argument ends (started by stubs/test.sh and stubs/start.sh)."""
import fcntl, os, shutil, struct, sys, time

CONFIG = '/usr/share/PXISA/configuration.ini'
parent = int(sys.argv[1])
source = os.path.join(os.environ['STUBS'], 'windows')

def locked():
    """True while another process holds a write lock on configuration.ini (fcntl F_GETLK)."""
    try:
        with open(CONFIG, 'rb') as f:
            probe = struct.pack('hh4xqqi4x', fcntl.F_WRLCK, os.SEEK_SET, 0, 0, 0)
            return struct.unpack('hh4xqqi4x', fcntl.fcntl(f, fcntl.F_GETLK, probe))[0] != fcntl.F_UNLCK
    except OSError:
        return False

was_locked = False
while os.path.exists('/proc/%d' % parent):
    now_locked = locked()
    if now_locked and not was_locked:
        for name in ('pxiesys.ini', 'pxisys.ini'):
            shutil.copyfile(os.path.join(source, name), os.path.join(os.environ['WINDIR'], name))
    was_locked = now_locked
    time.sleep(0.1)
