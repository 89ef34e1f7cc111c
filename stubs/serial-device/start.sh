#!/usr/bin/env bash
# Stand-in for a serial device, part 2: start.sh FOLDER PORT... makes, for each port, a pty pair
# with socat: FOLDER/PORT is the end the program opens (Mono opens port COM1 as ./COM1) and
# FOLDER/PORT.device the device's end; bytes written to it arrive on the port. socat's process id
# goes to FOLDER/PORT.pid. Returns once every link is there.
set -euo pipefail
folder=$1; shift
mkdir -p "$folder"
for port in "$@"; do
  rm -f "$folder/$port" "$folder/$port.device"
  socat "pty,raw,echo=0,link=$folder/$port" "pty,raw,echo=0,link=$folder/$port.device" &
  echo $! > "$folder/$port.pid"
  for _ in $(seq 50); do [ -e "$folder/$port" ] && [ -e "$folder/$port.device" ] && break; sleep 0.1; done
done
