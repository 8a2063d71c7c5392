#!/usr/bin/env bash
# Builds the program, the device stand-in and the tests, then runs the tests under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/IXVOTIX.Tests.csproj -nologo -v q
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
xvfb-run -a mono "$runner" tests/bin/IXVOTIX.Tests.dll -parallel none -noshadow "$@"
