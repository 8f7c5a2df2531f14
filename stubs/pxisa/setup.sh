#!/usr/bin/env bash
# Lays out the PXISA host data (run by stubs/build.sh): configuration.ini in CommonApplicationData
# (/usr/share under Mono) and, in Mono's registry (/etc/mono/registry, key names in lower case),
# HKLM\SOFTWARE\PXISA\Services naming the system module and trigger manager libraries
# (stubs/native/PXISA_*.c, loaded through kernel32's LoadLibrary), plus the Uninstall entries of
# the drivers installed on the stand-in host (stubs/pxisa/installed.txt); uninstalling one removes
# its entry.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
mkdir -p /usr/share/PXISA
cp "$here/configuration.ini" /usr/share/PXISA/configuration.ini
# Chassis descriptions the chassis vendors install (read by Manage PXI Chassis).
cp -r "$here/Descriptions" /usr/share/PXISA/
reg=/etc/mono/registry/LocalMachine/software
# key (path below HKLM\SOFTWARE, lower case), then name=value pairs
setkey() {
  local dir="$reg/$1"; shift
  mkdir -p "$dir"
  { echo "<values>"
    for nv in "$@"; do printf '<value name="%s"\ntype="string">%s</value>\n' "${nv%%=*}" "${nv#*=}"; done
    echo "</values>"; } > "$dir/values.xml"
}
services="pxisa/services"
for model in pxie-3117a pxi-3950; do
  setkey "$services/system modules/zalberio/$model" "Library=PXISA_SystemModule.dll"
done
setkey "$services/trigger managers/zalberio" "Library=PXISA_TriggerManager.dll"
uninstall="microsoft/windows/currentversion/uninstall"
sed '/^#/d; s/ *| */|/g' "$here/installed.txt" | while IFS='|' read -r key name version publisher; do
  setkey "$uninstall/${key,,}" "DisplayName=$name" "DisplayVersion=$version" "Publisher=$publisher" \
    "UninstallString=/bin/rm -rf &quot;$reg/$uninstall/${key,,}&quot;"
done
