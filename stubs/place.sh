#!/bin/bash
# Puts the stand-in in place: builds stubs/cp210x_stub.c into OUTDIR, puts CP210x.dll.config
# beside CP210x.dll there, and creates an empty /dev entry for each port that DEVICE_FILE names
# and that is missing, as plugging the adaptor in would (this needs root).
# Usage: bash stubs/place.sh OUTDIR DEVICE_FILE
set -e
stubs="$(cd "$(dirname "$0")" && pwd)"
gcc -shared -fPIC -O2 -o "$1/libcp210x_stub.so" "$stubs/cp210x_stub.c"
cp "$stubs/CP210x.dll.config" "$1/"
for port in $(awk '$1 == "device" { print $2 }' "$2"); do
    [ -e "$port" ] || touch "$port"
done
