# Environment for running BELDEVIA, SMTriggerTool and the tests on Linux with the stand-ins.
# Sourced by stubs/test.sh and stubs/start.sh.
STUBS="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
export STUBS
export MONO_IOMAP=all
# The stand-in Windows folder (pxiesys.ini, pxisys.ini): SpecialFolder.Windows is "" on Mono.
export WINDIR="$STUBS/run/windows"
export LD_LIBRARY_PATH="$STUBS/run/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
# Stand-in host data (PCI devices and the like) read by the native stand-ins.
export STUB_HOST="$STUBS/host"
