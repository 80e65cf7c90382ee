#!/usr/bin/env bash
# Builds MI and the WIP stand-in, starts the stand-in on 127.0.0.1:8731 (where app.cfg points),
# then runs MI.exe under Mono. With no display it runs under Xvfb with a small window manager.
cd "$(dirname "$0")" || exit 1
dotnet build src/MI.csproj -nologo -v q && dotnet build stubs/wip/wip.csproj -nologo -v q || exit 1
dotnet stubs/wip/bin/Debug/net10.0/wip.dll --urls http://127.0.0.1:8731 "$@" &
trap 'kill $!' EXIT
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
	mono src/bin/Debug/net48/MI.exe
else
	xvfb-run -a -s "-screen 0 240x320x24 -extension MIT-SHM" \
		sh -c 'matchbox-window-manager -use_titlebar no & mono src/bin/Debug/net48/MI.exe'
fi
