#!/usr/bin/env bash
# Builds every project in the build (Evlelia.sln) and runs all tests under Mono.
# Prints a closing line "N passed, N failed" and exits non-zero on a build or test failure.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Evlelia.sln -c Release -nologo -v q -clp:ErrorsOnly
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48 | head -n 1)
out=tests/Evlelia.Tests/bin/Release/net48
mkdir -p tests/results
set +e
MONO_IOMAP=all mono "$runner/xunit.console.exe" "$out/Evlelia.Tests.dll" -noshadow -parallel none -xml tests/results/xunit.xml
rc=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("tests/results/xunit.xml").getroot()
p = sum(int(x.get("passed", 0)) for x in a.iter("assembly"))
f = sum(int(x.get("failed", 0)) + int(x.get("errors", 0)) for x in a.iter("assembly"))
s = sum(int(x.get("skipped", 0)) for x in a.iter("assembly"))
print(f"{p} passed, {f} failed, {s} skipped")
PY
exit $rc
