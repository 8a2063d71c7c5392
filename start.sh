#!/usr/bin/env bash
# Builds the program (incrementally) and starts it from its output folder, where the user manuals and
# the device stand-in are: on DISPLAY when one is set, else under Xvfb. IXVOTIX_DEVICE=none|2|4
# chooses the stand-in device.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build IXVOTIX.csproj -nologo -v q > /dev/null
cd bin
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
    exec mono IXVOTIX.exe "$@"
fi
exec xvfb-run -a -s "-screen 0 1280x800x24" mono IXVOTIX.exe "$@"
