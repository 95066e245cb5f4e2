#!/usr/bin/env bash
# Builds the mode, the stand-in platform, the start and the tests, then runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/FSP.Tests.csproj -c Debug -nologo -v q
export MONO_IOMAP=all
xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/bin/Debug/net48/FSP.Tests.dll -noshadow | tee /tmp/fsp-tests.log
