#!/usr/bin/env bash
# The README's test command: builds the stand-ins, then builds and runs every test under Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/build.sh
. stubs/env.sh
# The WMI stand-in beside the test assembly, in place of Mono's System.Management.
mkdir -p tests/BELDEVIA.Tests/bin/x64/Debug/net48
cp "$STUBS/run/lib/System.Management.dll" tests/BELDEVIA.Tests/bin/x64/Debug/net48/
# The tests' program folder, where the stand-in installer leaves a driver's LocalDriverInfos entry.
export STUB_PROGRAM_DIR="$PWD/tests/BELDEVIA.Tests/bin/x64/Debug/net48"
# The PXI resource manager stand-in, for as long as this script runs; it reads the chassis numbers
# saved in the tests' program folder.
python3 stubs/pxisa/resmgr.py $$ "$STUB_PROGRAM_DIR" &
# The GallaDor Daemon host service and the update server (they keep running; start.sh stop ends each).
bash stubs/gallador-daemon/start.sh
bash stubs/update-server/start.sh
# The stand-in DDA unit and its sshd (they keep running; stubs/dda-unit/start.sh stop ends both).
bash stubs/dda-unit/start.sh
xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test BELDEVIA.sln "$@"
