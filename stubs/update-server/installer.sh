#!/bin/sh
# Stand-in installer served by the update server (each <Name>_V<version>.exe there links to this
# file): installs <Name> <version> the way the installers do on Windows, by entering it in the
# Uninstall registry key (Mono's registry under /etc/mono/registry, key names in lower case) with
# an UninstallString that removes the entry again. A driver's installer also leaves its entry in
# LocalDriverInfos/<Name>.json of the program folder that start.sh/test.sh name in STUB_PROGRAM_DIR:
# that version's entry of the update server's list for the driver (an uninstall leaves it).
file=$(basename "$0" .exe)
name=${file%_V*}
version=${file##*_V}
key=/etc/mono/registry/LocalMachine/software/microsoft/windows/currentversion/uninstall/$(echo "$name" | tr 'A-Z' 'a-z')
mkdir -p "$key" || exit 1
cat > "$key/values.xml" <<XML
<values>
<value name="DisplayName"
type="string">$name</value>
<value name="DisplayVersion"
type="string">$version</value>
<value name="Publisher"
type="string">ZALBERIO</value>
<value name="UninstallString"
type="string">/bin/rm -rf &quot;$key&quot;</value>
</values>
XML
list=$STUBS/update-server/files/upgrade/driver/$name.json
if [ -n "$STUB_PROGRAM_DIR" ] && [ -f "$list" ]; then
  mkdir -p "$STUB_PROGRAM_DIR/LocalDriverInfos" || exit 1
  python3 - "$list" "V$version" "$STUB_PROGRAM_DIR/LocalDriverInfos/$name.json" <<'PY' || exit 1
import json, sys
drivers = json.load(open(sys.argv[1]))
versions = [v for v in drivers["Versions"] if v["Version"] == sys.argv[2]]
json.dump({"Name": drivers["Name"], "Versions": versions}, open(sys.argv[3], "w"), indent=2)
PY
fi
echo "installed $name $version"
