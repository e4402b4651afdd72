#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, and runs the tests under mono. The window's tests
# need a display (DISPLAY), the serial tests socat and gcc.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/DBS_Model_Interface.Tests.csproj -nologo -v q || exit 1
gcc -shared -fPIC -o stubs/serial/pty_uart.so stubs/serial/pty_uart.c -ldl || exit 1
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
log=$(mktemp)
LD_PRELOAD="$PWD/stubs/serial/pty_uart.so" timeout 120 mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/DBS_Model_Interface.Tests.dll -noappdomain -parallel none 2>&1 | tee "$log"
runner=$?
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$log" | tail -n 1)
rm -f "$log"
read -r total errors failed skipped <<< "$(echo "$summary" | tr -dc '0-9 ' | tr -s ' ')"
[ -n "${total:-}" ] || { total=0; errors=1; failed=0; skipped=0; }
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$runner" -eq 0 ] && [ "$((failed + errors))" -eq 0 ]
