#!/usr/bin/env bash
# Builds every part and the stand-ins, then runs the tests under Mono (and Xvfb when there is no display).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all MONO_VISUAL_STYLES=gtkplus
if [ -f stubs/native/Makefile ]; then make -s -C stubs/native OUT="$PWD/bin/Debug"; fi
dotnet build MiraTo.slnx -nologo -v:q -clp:ErrorsOnly
[ "${1:-}" = "test" ] || exit 0
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
# The tests save user settings: give each run its own folder for them.
export XDG_DATA_HOME=$(mktemp -d)
run=(mono "$runner" bin/Debug/MiraTo.Tests.dll -noappdomain -parallel none)
if [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a "${run[@]}"); fi
log=$(mktemp)
set +e
"${run[@]}" | tee "$log"
status=${PIPESTATUS[0]}
set -e
summary=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' "$log" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
rm -f "$log"
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit "$status"
