#!/usr/bin/env bash
# Builds the whole solution and runs every test project under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ClinicalClient.sln -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
log=$(mktemp)
set +e
# -noreset: on a busy machine the runner could otherwise connect while Xvfb resets, and find no display.
timeout 4000 xvfb-run -a -s "-noreset -screen 0 1280x1024x24" mono "$runner" bin/*.Tests.dll -noshadow -noappdomain -parallel none 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
set -e
# Mono's finalizer can still crash the runner at exit, after its summary: a run whose summary
# counts every test passed (no error, no failure) passes; a crash before the summary fails.
if [ "$rc" -ne 0 ] && grep -Eq 'GRAND TOTAL: +[0-9]+ +0 +0 ' "$log"; then
  echo "test.sh: exit code $rc after a summary with every test passed (Mono's finalizer at exit)"
  rc=0
fi
rm -f "$log"
exit "$rc"
