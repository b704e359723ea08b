#!/bin/bash
# Builds the program, puts the stand-in in place and starts the program on $DISPLAY, with the
# devices of CP210X_STUB_DEVICES (default /tmp/ds101-devices.txt, first copied from
# stubs/devices.txt; it keeps the adaptors' state between runs: delete it to start afresh).
set -e
root="$(cd "$(dirname "$0")/.." && pwd)"
export CP210X_STUB_DEVICES="${CP210X_STUB_DEVICES:-/tmp/ds101-devices.txt}"
[ -f "$CP210X_STUB_DEVICES" ] || cp "$root/stubs/devices.txt" "$CP210X_STUB_DEVICES"
dotnet build -nologo -v q "$root/src/DS101_Config2/DS101_Config2.csproj"
out="$root/src/DS101_Config2/bin/Debug/net48"
bash "$root/stubs/place.sh" "$out" "$CP210X_STUB_DEVICES"
exec mono "$out/DS101_Config2.exe"
