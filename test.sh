#!/bin/sh
# Builds IDMHelper, then runs one test a job against the IDM stand-in in stubs/; needs an X display for job 3.
cd "$(dirname "$0")" || exit 2
dotnet build -v q -nologo src/IDMHelper/IDMHelper || exit 1
export MONO_IOMAP=all
M="timeout 20 mono src/IDMHelper/IDMHelper/bin/Debug/net48/IDMHelper.exe" S=$PWD/stubs T=$(mktemp) p=0 f=0 nl='
'
run() { env "$@" 2>&1; echo "rc=$?"; }
check() {
  if [ "$2" = "$3" ]; then p=$((p + 1)); else f=$((f + 1)); echo "FAIL job $1: got '$2', want '$3'"; fi
}
check 1 "$(run -u ProgramW6432 "ProgramFiles(x86)=$S" $M 'http://h/a b"c')" "IDMan$nl/d${nl}http://h/a b%22c${nl}rc=0"
check 2 "$(run -u 'ProgramFiles(x86)' "ProgramW6432=$S" $M http://h/x)" "IDMan$nl/d${nl}http://h/x${nl}rc=0"
run -u ProgramW6432 -u 'ProgramFiles(x86)' $M http://h/x > "$T" &
timeout 20 xdotool search --sync --onlyvisible --name '^OK$' key Return 2>/dev/null
box=$?
wait
# On Mono 6.8 the hand-off after OK throws from Process.Start(String), as mono/mono#19836 says.
check 3 "$box $(grep -c 'Process.Start (System.String fileName)' "$T")" "0 2"
check 4 "$(run "ProgramFiles(x86)=$S" "ProgramW6432=$S" $M)" "rc=0"
rm -f "$T"
echo "$p passed, $f failed"
[ "$f" = 0 ]
