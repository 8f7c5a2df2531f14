#!/bin/sh
# Stands in for a driver's test panel program (a Windows program that the board views start with
# Process.Start, giving the board's alias, or "<id type>|<id>" for a SeeSharp board, as the only
# argument). It notes its process id and argument in $STUBS/run/testpanel.log (beside itself when
# STUBS is unset) and stays open like a panel window until it is closed, at most 10 minutes.
log="${STUBS:-$(dirname "$0")}/run/testpanel.log"
mkdir -p "$(dirname "$log")"
echo "$$ $*" >> "$log"
exec sleep 600
