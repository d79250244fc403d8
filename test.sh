#!/usr/bin/env bash
# Builds the whole solution and runs every test project under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ClinicalClient.sln -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
timeout 4000 xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/*.Tests.dll -noshadow -noappdomain -parallel none
