#!/usr/bin/env bash
# Builds the native stand-ins (stubs/native/*.c -> stubs/run/lib/lib<name>.so) and lays out the
# stand-in host data under stubs/run/.
set -euo pipefail
. "$(dirname "$0")/env.sh"
mkdir -p "$STUBS/run/lib" "$WINDIR"
for c in "$STUBS"/native/*.c; do
  [ -e "$c" ] || continue
  name=$(basename "$c" .c)
  gcc -shared -fPIC -O1 -o "$STUBS/run/lib/lib$name.so" "$c" $(sed -n 's|^// *LIBS: *||p' "$c")
done
# The WMI stand-in: delay-signed with the public key of Mono's System.Management, so that Mono
# loads it from beside the exe (start.sh and test.sh put it there) in place of its own.
sn -q -e /usr/lib/mono/4.5/System.Management.dll "$STUBS/run/lib/System.Management.pub"
mcs -nologo -target:library -delaysign+ -keyfile:"$STUBS/run/lib/System.Management.pub" \
  -out:"$STUBS/run/lib/System.Management.dll" "$STUBS/wmi/System.Management.cs"
# Host data: the stand-in Windows folder.
[ -d "$STUBS/windows" ] && cp -r "$STUBS/windows/." "$WINDIR/"
# PXISA: configuration.ini and the registry entries naming its libraries.
bash "$STUBS/pxisa/setup.sh"
# The GallaDor runtime where it is installed on Linux (DriverManager reads its version there).
ln -sf "$STUBS/run/lib/libGallaDorCore.so" /lib/libGallaDorCore.so
# The stand-in host starts afresh: every GallaDor board is on the bus.
rm -f /run/GallaDor/offline/*
# The unit-side package the installed JYDDA5850 driver ships (C:\SeeSharp\ZALBERIO\Hardware\<driver>\driver\DDA).
mkdir -p /SeeSharp/ZALBERIO/Hardware/JYDDA5850/driver/DDA
tar -czf /SeeSharp/ZALBERIO/Hardware/JYDDA5850/driver/DDA/JYDDA5850_V1.3.0.tar.gz -C "$STUBS/dda-driver" install.sh
exit 0
