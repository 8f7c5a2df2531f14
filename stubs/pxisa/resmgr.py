#!/usr/bin/env python3
"""Stand-in for the PXI resource manager service. BELDEVIA nudges it by holding a lock on
PXISA's configuration.ini; the service then rescans the system and rewrites pxiesys.ini and
pxisys.ini in %WINDIR% (here: from the stand-in host's stubs/windows/). Runs until the process
given as its argument ends (started by stubs/test.sh and stubs/start.sh). The further arguments
are the device manager's folders: the chassis numbers it saved by serial number there
(Config/ChassisNumberManager.cfg, "number=serial" lines) are given to those chassis."""
import fcntl, os, re, struct, sys, time

CONFIG = '/usr/share/PXISA/configuration.ini'
parent = int(sys.argv[1])
source = os.path.join(os.environ['STUBS'], 'windows')

def locker():
    """The process holding a write lock on configuration.ini (fcntl F_GETLK), or 0."""
    try:
        with open(CONFIG, 'rb') as f:
            probe = struct.pack('hh4xqqi4x', fcntl.F_WRLCK, os.SEEK_SET, 0, 0, 0)
            kind, _, _, _, pid = struct.unpack('hh4xqqi4x', fcntl.fcntl(f, fcntl.F_GETLK, probe))
            return pid if kind != fcntl.F_UNLCK else 0
    except OSError:
        return 0

def wanted_numbers():
    """Chassis number by serial number, from the device manager's ChassisNumberManager.cfg."""
    wanted = {}
    for folder in sys.argv[2:]:
        try:
            with open(os.path.join(folder, 'Config', 'ChassisNumberManager.cfg')) as f:
                for line in f:
                    if line.find('=') > 0:
                        number, serial = line.split('=', 1)
                        wanted[serial.strip()] = number.strip()
        except OSError:
            pass
    return wanted

def renumber(texts, wanted):
    """Moves each chassis with a wanted number to it (a chassis already there takes the old one):
    its [ChassisN...] sections and its ChassisList entry, alike in every file."""
    mapping = {}
    for text in texts:
        for number, body in re.findall(r'^\[Chassis(\d+)\]([^\[]*)', text, re.M | re.I):
            serial = re.search(r'^\s*SerialNumber\s*=\s*(\S+)', body, re.M | re.I)
            new = wanted.get(serial.group(1)) if serial else None
            if new and new != number:
                mapping[number] = new
                mapping.setdefault(new, number)
    def line(text):
        if text.lower().startswith('chassislist'):
            return re.sub(r'\d+', lambda m: mapping.get(m.group(0), m.group(0)), text)
        return re.sub(r'^(\[Chassis)(\d+)', lambda m: m.group(1) + mapping.get(m.group(2), m.group(2)), text, flags=re.I)
    return [''.join(line(l) for l in text.splitlines(True)) for text in texts]

# Each nudge gets one rescan, also a lock taken right after another process's.
last = 0
while os.path.exists('/proc/%d' % parent):
    pid = locker()
    if pid and pid != last:
        names = ('pxiesys.ini', 'pxisys.ini')
        texts = [open(os.path.join(source, name)).read() for name in names]
        for name, text in zip(names, renumber(texts, wanted_numbers())):
            with open(os.path.join(os.environ['WINDIR'], name), 'w') as f:
                f.write(text)
    last = pid
    time.sleep(0.1)
