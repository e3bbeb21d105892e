#!/usr/bin/env bash
# Builds everything and runs the tests under Mono.
# The code finds Msg.ini/config.ini by cutting its own assembly path at the last '\' (a Windows
# path). The tests therefore run from a copy of the output folder whose name holds a '\' (a
# link won't do: Mono reports its resolved path), with the ini files linked beside it under the
# name that cut gives.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build SolnoLor.sln -v q -nologo
out=tests/SolnoLor.Tests/bin/Debug
gcc -shared -fPIC -o "$out/net48/libIdCardReader.so" stubs/IdCardReader/IdCardReader.c  # ID-card reader stand-in
rm -rf "$out/run\\net48" && cp -r "$out/net48" "$out/run\\net48"
for f in Msg.ini config.ini; do ln -sfn "net48/$f" "$out/run\\$f"; done
dotnet test "$out/run\\net48/SolnoLor.Tests.dll"
