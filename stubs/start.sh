#!/usr/bin/env bash
# The README's start command: bash stubs/start.sh BELDEVIA|SMTriggerTool [arguments...]
# Builds the stand-ins and the program, sets the environment (stubs/env.sh) and runs the exe with
# Mono on $DISPLAY, or on a fresh Xvfb display when there is none.
set -euo pipefail
cd "$(dirname "$0")/.."
prog=${1:?usage: bash stubs/start.sh BELDEVIA|SMTriggerTool [arguments...]}
shift
case "$prog" in
  BELDEVIA) proj=004_BELDEVIA/BELDEVIA.csproj ;;
  SMTriggerTool) proj=006_SMTriggerTool/SMTriggerTool.csproj ;;
  *) echo "unknown program: $prog" >&2; exit 2 ;;
esac
bash stubs/build.sh
dotnet build "$proj" -p:Platform=x64 -v:q -nologo
. stubs/env.sh
exe="$(dirname "$proj")/bin/x64/Debug/net48/$prog.exe"
# The WMI stand-in beside the exe, in place of Mono's System.Management.
cp "$STUBS/run/lib/System.Management.dll" "$(dirname "$exe")/"
# The program's folder, where the stand-in installer leaves a driver's LocalDriverInfos entry.
export STUB_PROGRAM_DIR="$PWD/$(dirname "$exe")"
# The PXI resource manager stand-in, for as long as the program runs (exec keeps this pid); it
# reads the chassis numbers the program saves in its folder.
python3 stubs/pxisa/resmgr.py $$ "$STUB_PROGRAM_DIR" &
# The GallaDor Daemon host service and the update server (they keep running; start.sh stop ends each).
bash stubs/gallador-daemon/start.sh
bash stubs/update-server/start.sh
# The stand-in DDA unit and its sshd (they keep running; stubs/dda-unit/start.sh stop ends both).
bash stubs/dda-unit/start.sh
if [ -n "${DISPLAY:-}" ]; then
  exec mono "$exe" "$@"
fi
exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
