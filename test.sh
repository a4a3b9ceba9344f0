#!/usr/bin/env bash
# Builds AceWatcher and its stand-ins and runs the tests under Mono, on $DISPLAY or a new Xvfb.
# The tests start their own modem stand-in and vendor site; stand-ins left by start.sh are stopped.
# Prints "N passed, N failed" last and exits non-zero on any failure.
source "$(dirname "$0")/stubs/stand-ins.sh"
build || exit 1
stop_stand_ins
add_hosts_line
site_certificate || exit 1
ensure_display
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
bin=$ROOT/tests/AceWatcher.Tests/bin/Debug/net48
export ALVALIO_SERVER=$bin/AlvaLioServer.dll
mono "$runner" "$bin/AceWatcher.Tests.dll" -parallel none -noshadow -noappdomain "$@" | tee /tmp/acewatcher-tests.log
status=${PIPESTATUS[0]}
summary=$(grep -E 'Total: [0-9]+' /tmp/acewatcher-tests.log | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<< "$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<< "$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<< "$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<< "$summary")
echo "$((${total:-0} - ${failed:-0} - ${errors:-0} - ${skipped:-0})) passed, $((${failed:-0} + ${errors:-0})) failed"
[ "$status" -eq 0 ] && [ -n "$summary" ] && [ "${total:-0}" -gt 0 ]
