#!/bin/bash
# Unit side of the JYDDA5850 driver 1.3.0 (stand-in): the package the host's JYDDA5850 driver ships
# in driver/DDA, which BELDEVIA uploads to a DDA unit and runs there as "bash install.sh /".
# Installs the unit's driver for the unit's user and records its version, which the unit then
# reports (TargetDriverVersion).
set -e
dir="$HOME/ZALBERIO/driver"
mkdir -p "$dir"
echo 1.3.0 > "$dir/VERSION"
echo "JYDDA5850 driver 1.3.0 installed in $dir"
