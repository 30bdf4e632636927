#!/usr/bin/env bash
# Builds the solution and runs every test under Mono (windows under Xvfb).
# Ends with one line: "N passed, N failed".
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Backend.sln -c Debug -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mkdir -p tests/results
rm -f tests/results/results.xml
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/Debug/Backend.Tests.dll -noshadow -parallel none -xml tests/results/results.xml "$@"
rc=$?
if [ -f tests/results/results.xml ]; then
  python3 - <<'PY'
import xml.etree.ElementTree as ET
r = ET.parse("tests/results/results.xml").getroot()
p = sum(int(a.get("passed", 0)) for a in r.iter("assembly"))
f = sum(int(a.get("failed", 0)) + int(a.get("errors", 0)) for a in r.iter("assembly"))
print(f"{p} passed, {f} failed")
PY
else
  echo "0 passed, 1 failed"
fi
exit $rc
