#!/bin/sh
# Stand-in installer served by the update server (each <Name>_V<version>.exe there links to this
# file): installs <Name> <version> the way the installers do on Windows, by entering it in the
# Uninstall registry key (Mono's registry under /etc/mono/registry, key names in lower case) with
# an UninstallString that removes the entry again.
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
echo "installed $name $version"
