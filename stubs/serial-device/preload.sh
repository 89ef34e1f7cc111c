#!/usr/bin/env bash
# Stand-in for a serial device, part 1: runs a command with modemlines.so preloaded, so that
# Mono's SerialPort can open a pty made by start.sh. Builds the library with gcc when missing.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
[ -f "$here/modemlines.so" ] || gcc -shared -fPIC -O2 -o "$here/modemlines.so" "$here/modemlines.c" -ldl
export LD_PRELOAD="$here/modemlines.so${LD_PRELOAD:+:$LD_PRELOAD}"
exec "$@"
