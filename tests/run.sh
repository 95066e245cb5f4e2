#!/usr/bin/env bash
# Builds the mode, the stand-in platform, the start and the tests, then runs the tests under Mono and Xvfb.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/FSP.Tests.csproj -c Debug -nologo -v q || exit 1
export MONO_IOMAP=all
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
log="$(mktemp)"
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/bin/Debug/net48/FSP.Tests.dll -noshadow | tee "$log"
status=${PIPESTATUS[0]}
awk '/Total:/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t = $(i+1); if ($i == "Failed:") f = $(i+1); if ($i == "Errors:") e = $(i+1) } }
     END { if (t != "") printf "%d passed, %d failed\n", t - f - e, f + e }' "$log"
rm -f "$log"
exit $status
