#!/usr/bin/env bash
# Builds and starts the program with its stand-ins: the simulation stand-in hosting the window, a
# serial line made of a socat pty pair that the program opens through stubs/serial/pty_uart.so, and
# the EMU stand-in on the line's other end, which takes its commands from this terminal.
# Closing the window ends them all.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/Basic_Model_4_Order/Basic_Model_4_Order.csproj -nologo -v q
dotnet build stubs/Emu/Emu.csproj -nologo -v q
gcc -shared -fPIC -o stubs/serial/pty_uart.so stubs/serial/pty_uart.c -ldl

line=$(mktemp -d)
socat pty,raw,echo=0,link="$line/program" pty,raw,echo=0,link="$line/emu" &
pids=$!
trap 'kill $pids 2>/dev/null; rm -rf "$line"' EXIT
while [ ! -e "$line/emu" ]; do sleep 0.1; done

out=stubs/Basic_Model_4_Order/bin/Debug/net48
(cd "$out" && LD_PRELOAD="$OLDPWD/stubs/serial/pty_uart.so" exec mono Basic_Model_4_Order.exe DBS_Model_Interface.exe > simulation.log 2>&1) &
program=$!
pids="$pids $program"
mono stubs/Emu/bin/Debug/net48/Emu.exe "$line/emu" <&0 &
pids="$pids $!"

echo "Port for the window's port box: $(readlink -f "$line/program")"
echo "The simulation stand-in prints the commands it takes to $out/simulation.log"
echo "The EMU stand-in prints the values it receives here; type 'opcode value' to send a command"
wait $program
