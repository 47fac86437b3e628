#!/bin/sh
# Builds the solution and runs every test under Mono; the last line says "N passed, N failed".
cd "$(dirname "$0")"
dotnet build Games.slnx -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
if [ -z "$DISPLAY" ]; then
    Xvfb :97 -screen 0 1024x768x24 -nolisten tcp >/dev/null 2>&1 &
    xvfb=$!
    export DISPLAY=:97
    sleep 2
fi
export MONO_MWF_SCALING=disable
rm -f tests/bin/results.xml
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
timeout 1500 mono "$runner" tests/bin/Debug/Tests.dll -parallel none -noshadow -xml tests/bin/results.xml
status=$?
[ -n "$xvfb" ] && kill $xvfb
python3 - <<'PY' || status=1
import xml.etree.ElementTree as ET
try:
    a = ET.parse('tests/bin/results.xml').getroot().find('assembly')
    print(f"{a.get('passed')} passed, {int(a.get('failed')) + int(a.get('errors', '0'))} failed")
except Exception:
    print("0 passed, 1 failed"); raise SystemExit(1)
PY
exit $status
