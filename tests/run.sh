#!/bin/bash
# Builds the launcher, then starts it once per case in a fresh game folder, from another folder.
cd "$(dirname "$0")/.." && dotnet build -v q >/dev/null || exit 1
pass=0 fail=0
run() # run SETUP [box]: lays out the game folder, runs SETUP in it, starts the launcher
{
    g=$(mktemp -d)/"INN Bärn #1"; mkdir "$g"; cp -r bin/Debug/net48/. stubs/. "$g"; (cd "$g" && eval "$1")
    out=$(cd "$g/.." && MONO_IOMAP=all timeout 60 xvfb-run -a bash -c 'mono "$0/INNBarnLauncher.exe" &
        [ -z "$1" ] || { timeout 20 xdotool search --sync --name "^OK$" >/dev/null && xdotool key Return && echo BOX; }
        wait $!' "$g" "$2" 2>&1)
}
has() { grep -q "$1" <<<"$out"; }
check() { if [ $? = 0 ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; printf '%s\n' "$out"; fi; }
run :; has 'InnProxy started' && has 'INN started'; check launch
run 'rm InnProxy.exe' box; has BOX && ! has 'INN started'; check 'proxy missing'
run 'rm INN/INN.EXE' box; has 'InnProxy started' && has BOX; check 'game missing'
run 'chmod -x InnProxy.exe'; grep -qs '^Error: ' "$g/error.log" && ! has 'INN started'; check 'proxy fails'
run 'chmod -x INN/INN.EXE'; [ -s "$g/error.log" ] && ! has Exception; check 'game fails'
echo "$pass passed, $fail failed"
[ $fail = 0 ]
