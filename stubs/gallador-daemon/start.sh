#!/usr/bin/env bash
# Starts the GallaDor Daemon stand-in (daemon.py) on 127.0.0.1:18065 unless it runs already;
# "start.sh stop" stops it. Its service key holds XvcServerEnabled = 1 in Mono's registry (key
# names in lower case), as an installed daemon with its XVC server on leaves it.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
key="/etc/mono/registry/LocalMachine/system/currentcontrolset/services/gallador daemon"
mkdir -p "$key"
printf '<values>\n<value name="XvcServerEnabled"\ntype="int">1</value>\n</values>\n' > "$key/values.xml"
run="$here/../run/gallador-daemon"
mkdir -p "$run"
pid="$run/daemon.pid"
alive() { [ -f "$pid" ] && kill -0 "$(cat "$pid")" 2>/dev/null; }
if [ "${1:-}" = stop ]; then
  alive && kill "$(cat "$pid")"
  rm -f "$pid"
  exit 0
fi
alive && exit 0
nohup python3 "$here/daemon.py" >>"$run/daemon.log" 2>&1 &
echo $! > "$pid"
for i in $(seq 50); do
  (exec 3<>/dev/tcp/127.0.0.1/18065) 2>/dev/null && exit 0
  sleep 0.1
done
echo "gallador-daemon did not start (see $run/daemon.log)" >&2
exit 1
