#!/usr/bin/env bash
# Starts the stand-in DDA unit (dda_unit.py: the unit's service on 127.0.0.1:18063 and the host's
# DDA service) and the unit's SSH/SFTP side: an OpenSSH server on 127.0.0.1:22 for the unit's user
# (password from the unit's user table), whose ForceCommand unit-shell.py answers the unit's disk
# tools. Makes the unit's folders (/usr/ZALBERIO/Apps, the external storage mount path) and adds
# the unit by address to DDAConfig.json, as the Manage Remote Device dialog would.
# Needs root (user, port 22). "start.sh stop" stops both.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
run="$here/../run/dda-unit"
mkdir -p "$run"
run="$(cd "$run" && pwd)"
stop() { [ -f "$1" ] && kill "$(cat "$1")" 2>/dev/null; rm -f "$1"; }
alive() { [ -f "$1" ] && kill -0 "$(cat "$1")" 2>/dev/null; }
if [ "${1:-}" = stop ]; then
  stop "$run/unit.pid"; stop "$run/sshd.pid"; exit 0
fi
state="$run/state.json"
[ -f "$state" ] || cp "$here/unit.json" "$state"
q() { python3 -c "import json,sys; s=json.load(open('$state')); $1" ; }
user=$(q "print(next(iter(s['Users'])))")
id "$user" >/dev/null 2>&1 || useradd -m -s /bin/bash "$user"
q "print('%s:%s' % next(iter(s['Users'].items())))" | chpasswd
mount=$(q "print(s['ExternalStorage']['MountPath'])")
mkdir -p /usr/ZALBERIO/Apps "$mount"
chown "$user" /usr/ZALBERIO/Apps "$mount"
[ -f "$run/ssh_host_ed25519_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$run/ssh_host_ed25519_key"
cat > "$run/sshd_config" <<CFG
ListenAddress 127.0.0.1
Port 22
HostKey $run/ssh_host_ed25519_key
PidFile $run/sshd.pid
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM no
AllowUsers $user
Subsystem sftp /usr/lib/openssh/sftp-server
ForceCommand /usr/bin/python3 $here/unit-shell.py $state
CFG
mkdir -p /run/sshd
alive "$run/sshd.pid" || /usr/sbin/sshd -f "$run/sshd_config"
if ! alive "$run/unit.pid"; then
  nohup python3 "$here/dda_unit.py" >>"$run/unit.log" 2>&1 &
  echo $! > "$run/unit.pid"
fi
programdata="${DDA_PROGRAMDATA:-/usr/share}/GallaDor/DDA"
mkdir -p "$programdata"
python3 - "$programdata/DDAConfig.json" "$(q "print(s['UUID'])")" <<'PY'
import json, sys
try:
    cfg = json.load(open(sys.argv[1]))
except (OSError, ValueError):
    cfg = {}
cfg.setdefault('DeviceList', {})[sys.argv[2]] = '127.0.0.1'
cfg['NeedUpdate'] = True
json.dump(cfg, open(sys.argv[1], 'w'), indent=2)
PY
for i in $(seq 50); do
  (exec 3<>/dev/tcp/127.0.0.1/18063) 2>/dev/null && exit 0
  sleep 0.1
done
echo "dda-unit did not start (see $run/unit.log)" >&2
exit 1
