#!/usr/bin/env bash
# Starts the update-server stand-in: a static HTTP server on 127.0.0.1:18090 serving files/ (the
# driver version lists, DriverMappingInfo.json, the software list JYSoftwareInfo.json and the
# stand-in installers), unless it runs already; "start.sh stop" stops it. The program reaches it
# through its DriverBaseUrl setting (http://127.0.0.1:18090/upgrade/driver/).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
run="$here/../run/update-server"
mkdir -p "$run"
pid="$run/server.pid"
alive() { [ -f "$pid" ] && kill -0 "$(cat "$pid")" 2>/dev/null; }
if [ "${1:-}" = stop ]; then
  alive && kill "$(cat "$pid")"
  rm -f "$pid"
  exit 0
fi
alive && exit 0
nohup python3 -m http.server 18090 --bind 127.0.0.1 --directory "$here/files" >>"$run/server.log" 2>&1 &
echo $! > "$pid"
for i in $(seq 50); do
  (exec 3<>/dev/tcp/127.0.0.1/18090) 2>/dev/null && exit 0
  sleep 0.1
done
echo "update-server did not start (see $run/server.log)" >&2
exit 1
