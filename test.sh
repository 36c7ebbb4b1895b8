#!/usr/bin/env bash
# Builds the tests and runs them with xunit's console runner under Mono and Xvfb.
set -u
cd "$(dirname "$0")"
dotnet build tests/GraphUI.Tests/GraphUI.Tests.csproj -v q -nologo || exit 1
nuget="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
out=$(mktemp)
timeout 600 xvfb-run -a mono "$nuget/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
	tests/GraphUI.Tests/bin/Debug/net48/GraphUI.Tests.dll -noappdomain 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
summary=$(grep -E "Total: [0-9]+" "$out" | tail -n 1)
rm -f "$out"
passed=$(echo "$summary" | sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \3 \2 \4/p')
if [ -z "$passed" ]; then
	echo "0 passed, 1 failed"
	exit 1
fi
set -- $passed
echo "$(( $1 - $2 - $3 - $4 )) passed, $(( $2 + $3 )) failed"
exit $rc
