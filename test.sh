#!/usr/bin/env bash
# Builds the program, the device stand-in and the tests, then runs the tests under Xvfb. Each test
# class runs in a process of its own, as the program's event hub and settings are static.
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/IXVOTIX.Tests.csproj -nologo -v q || exit 1
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
results=tests/bin/results
rm -rf "$results"; mkdir -p "$results"
for class in $(sed -n 's/^ *public class \([A-Za-z]*Tests\)\b.*/\1/p' tests/*.cs); do
    xvfb-run -a mono "$runner" tests/bin/IXVOTIX.Tests.dll -parallel none -noshadow \
        -class "IXVOTIX.Tests.$class" -xml "$results/$class.xml"
done
python3 - "$results" <<'PY'
import glob, sys, xml.etree.ElementTree as ET
a = [x for f in glob.glob(sys.argv[1] + "/*.xml") for x in ET.parse(f).getroot().iter("assembly")]
passed = sum(int(x.get("passed", 0)) for x in a)
failed = sum(int(x.get("failed", 0)) + int(x.get("errors", 0)) for x in a)
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed or not passed else 0)
PY
