#!/usr/bin/env bash
# Builds Exodus.sln and, with "test", runs every test project under Mono (Windows Forms under Xvfb).
#   ./build.sh          build only
#   ./build.sh test     install what is missing, build, run all tests
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb >/dev/null
fi
dotnet build Exodus.sln -v q -clp:NoSummary -p:WarningLevel=0
[ "${1:-}" = test ] || exit 0
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
passed=0; failed=0
for proj in $(grep -oE 'tests\\[^"]*\.csproj' Exodus.sln | tr '\\' /); do
  dll=$(dirname "$proj")/bin/Debug/$(basename "$proj" .csproj).dll
  out=$(timeout 900 xvfb-run -a mono "$runner" "$dll" -noappdomain -parallel none 2>&1) || true
  echo "$out"
  line=$(echo "$out" | grep -E '=== TEST EXECUTION SUMMARY ===' -A3 | grep -E 'Total:' | tail -1)
  t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); s=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  if [ -z "$line" ]; then echo "!! $dll did not run"; failed=$((failed+1)); continue; fi
  passed=$((passed+t-f-s)); failed=$((failed+f+e))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
