#!/bin/bash
# Installs what is missing, builds ZaldaTor with its tests and runs every test.
set -e
cd "$(dirname "$0")"
scripts/setup.sh
dotnet build tests/ZaldaTor.Tests.csproj -nologo -v q -clp:ErrorsOnly
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3/tools/nunit3-console.exe"
output=$(mktemp)
set +e
# The program was written for a German locale (number formats): the tests run under de-DE.
LANG=de_DE.UTF-8 xvfb-run -a -s "-screen 0 2400x1400x24" mono "$runner" tests/bin/ZaldaTor.Tests.dll --noresult --work="$(dirname "$output")" 2>&1 | tee "$output"
rc=${PIPESTATUS[0]}
summary=$(grep -o "Test Count: [0-9]*, Passed: [0-9]*, Failed: [0-9]*" "$output")
rm -f "$output"
echo "$summary" | sed -E 's/Test Count: [0-9]+, Passed: ([0-9]+), Failed: ([0-9]+)/\1 passed, \2 failed/'
[ -n "$summary" ] || exit 1
exit $rc
