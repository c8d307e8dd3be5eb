#!/bin/bash
# Builds the patch stand-in and the updater, then runs the updater under Mono as a user would.
cd "$(dirname "$0")/.." || exit 2
dotnet build stubs/Patch -v q && dotnet build src -v q || exit 1
exe=$PWD/src/bin/Debug/net48/AQDX17Updater.exe pass=0 fail=0
export TERM=xterm
check() { if (($? == 0)); then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAILED: $1"; fi; }

# the failure report: in a terminal, a key with a character gives -2, one without gives -1
out=$(printf x | script -qec "TMPDIR=/nonexistent mono $exe" /dev/null); rc=$?
[[ $out == *"Error updating BELVIVEL Designer Deluxe!"*"Press any key to exit."* && $out != *Updating* ]]; check "failure report lines"
[ $rc = 254 ]; check "x exits with -2"
printf '\033OP' | script -qec "TMPDIR=/nonexistent mono $exe" /dev/null >/dev/null
[ $? = 255 ]; check "F1 exits with -1"

# the update, then the installed program's stand-in, from stubs/
tmp=$(mktemp -d); trap 'rm -rf "$tmp"' EXIT
(cd stubs && TMPDIR=$tmp exec mono "$exe") >"$tmp/out" & pid=$!
until grep -q "Applying patch" "$tmp/out" || ! kill -0 $pid 2>/dev/null; do sleep .1; done
cmp -s "$tmp"/aqdx17*.msp src/AQDX17.msp; check "patch written byte for byte"
wait $pid; rc=$? out=$(<"$tmp/out")
lines=$(sed 's/^\.*//; /^$/d' <<<"$out")
[[ $lines =~ ^"Updating BELVIVEL Designer Deluxe 2017 with AQDX17Updater.AQDX17.msp"$'\n'"Applying patch $tmp/aqdx17"[0-9]+".msp /qb"$'\n'"Finished!"$'\n' ]]; check "update lines in order"
[[ $out == *..* ]]; check "dots while the patch runs"
[ $rc = 0 ]; check "update exits 0"
[[ $out == *"Finished!"$'\n'"aqdx17 started" ]]; check "installed program started after Finished!"

# a second run, from a folder without the installed program: the patch fails, which is reported
out=$(cd "$tmp" && TMPDIR=$tmp mono "$exe"); rc=$?
[[ $rc = $((1642 % 256)) && $out == *"Error updating BELVIVEL Designer Deluxe!" && $out != *Finished!* ]]; check "failed patch reported, exits with its code"
! compgen -G "$tmp/aqdx17*.msp" >/dev/null; check "no patch left after either run"

echo "$pass passed, $fail failed"
((fail == 0))
