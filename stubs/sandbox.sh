#!/bin/sh
# Not part of SNTPTime: stands in for its Windows host, so that it runs here under Mono.
# It builds the program, its tests and the SetLocalTime stand-in (stubs/kernel32.c), then, in a
# network namespace of its own with only loopback up, starts chronyd (stubs/chrony.conf) as the
# time server on 127.0.0.1:123 and
#   test:  runs the NUnit tests on a fresh registry folder;
#   start: runs SNTPTime.exe from its own folder, the registry kept in run/registry and the
#          server setting pointed at 127.0.0.2 (which answers nothing: the fallback) and 127.0.0.1.
# Both use the display in DISPLAY.
set -e
cd "$(dirname "$0")/.."
if [ -z "$SNTPTIME_NS" ]; then
    xbuild /nologo /v:minimal tests/SNTPTime.Tests.csproj
    gcc -shared -fPIC -o stubs/libKernel32.so stubs/kernel32.c
    SNTPTIME_NS=1 exec unshare -n sh "$0" "$@"
fi
ip link set lo up
RUN=$(mktemp -d)
sed "s|RUNDIR|$RUN|" stubs/chrony.conf > "$RUN/chrony.conf"
chronyd -x -u root -f "$RUN/chrony.conf"
trap 'kill $(cat "$RUN/chronyd.pid"); rm -rf "$RUN"' EXIT
trap 'exit 1' INT TERM HUP
export MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/libKernel32.so"
if [ "$1" = test ]; then
    MONO_REGISTRY_PATH="$RUN/registry" nunit-console -nologo -noshadow -noresult tests/bin/Debug/SNTPTime.Tests.dll
else
    export MONO_REGISTRY_PATH="$PWD/run/registry"
    cd src/bin/Debug
    sed -i '/^<add key="NTPServers"/d; /<appSettings>/a <add key="NTPServers" value="127.0.0.2,127.0.0.1" />' SNTPTime.exe.config
    mono SNTPTime.exe
fi
