#!/usr/bin/env bash
# Builds MI, its tests and the WIP stand-in, then runs the tests under Mono and Xvfb, with the
# stand-in on 127.0.0.1:8732 serving a copy of its sample store.
set -eu
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q
dotnet build stubs/wip/wip.csproj -nologo -v q
store=$(mktemp -d)
cp stubs/wip/store/* "$store"
dotnet stubs/wip/bin/Debug/net10.0/wip.dll --urls http://127.0.0.1:8732 --store "$store" > /dev/null &
trap 'kill $!' EXIT
for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/8732) 2> /dev/null && break; sleep 0.3; done
export MONO_IOMAP=all WIP_URL=http://127.0.0.1:8732/wip.asmx
xvfb-run -a -s "-screen 0 240x320x24 -extension MIT-SHM" \
	mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
	tests/bin/Debug/net48/Tests.dll -noshadow -parallel none
