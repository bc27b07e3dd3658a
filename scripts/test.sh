#!/usr/bin/env bash
# Builds, starts the site on a fresh database, runs the tests and stops it; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
bash scripts/stop.sh
pg_ctlcluster 15 main start 2>/dev/null
until pg_isready -q -h 127.0.0.1 2>/dev/null; do sleep 0.5; done
su postgres -c "psql -q -c 'DROP DATABASE IF EXISTS zyoa'"
rm -rf site/uploadFiles
bash scripts/start.sh || { bash scripts/stop.sh; exit 1; }
dotnet build tests/ZYOA.Tests.csproj -nologo -v q | grep -E " error |rror\(s\)"
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net472*' | head -1)
mono "$runner" tests/bin/ZYOA.Tests.dll -noshadow -parallel none | tee .run/tests.log
rc=${PIPESTATUS[0]}
bash scripts/stop.sh
line=$(grep -E "Total: [0-9]+" .run/tests.log | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
echo "$((total - failed)) passed, $((failed + errors)) failed"
exit $rc
