#!/bin/bash
# Builds the program, the stand-in and the tests, and runs the tests under Mono on $DISPLAY.
set -e
root="$(cd "$(dirname "$0")/.." && pwd)"
project="$root/tests/DS101_Config2.Tests"
dotnet build -nologo -v q "$project/DS101_Config2.Tests.csproj"
out="$project/bin/Debug/net48"
bash "$root/stubs/place.sh" "$out" "$root/stubs/devices.txt"
packages="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')"
cd "$out"
set +e
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" DS101_Config2.Tests.dll -noshadow -parallel none | tee runner.log
status=${PIPESTATUS[0]}
awk -F'[:,] *' '/Total:/ { print $2 - $4 - $6 - $8 " passed, " $4 + $6 " failed, " $8 " skipped" }' runner.log
exit $status
