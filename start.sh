#!/usr/bin/env bash
# Builds AceWatcher, starts its stand-ins (modem, vendor site) and runs it from its output folder.
set -e
source "$(dirname "$0")/stubs/stand-ins.sh"
build
start_stand_ins
ensure_display
cd "$OUT"
# The stored modem address is pointed at the modem stand-in unless it is already a loopback one.
if [ ! -f settings.xml ]; then
    echo '<body><modemAddress>127.0.0.1</modemAddress></body>' > settings.xml
elif ! grep -qE '<modemAddress>(127\.[0-9.]+|localhost)</modemAddress>' settings.xml; then
    sed -i -E 's#<modemAddress>.*</modemAddress>#<modemAddress>127.0.0.1</modemAddress>#' settings.xml
fi
echo "Modem stand-in state: $OUT/run/modem-state.txt"
mono AceWatcher.exe
