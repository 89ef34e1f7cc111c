#!/usr/bin/env bash
# Starts the Zenvono.Listener service under mono-service in run/Listener, in the foreground: makes
# the reporting database from the schema when it is missing, lays the shipped settings where
# ListenerServiceHelper.Start looks (beside the program), starts the serial device stand-in on
# COM1 (frames written to run/Listener/COM1.device reach the service) and keeps the event log in
# run/Listener/eventlog.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
work="$root/run/Listener"
dotnet build "$root/Zenvono.Listener/Zenvono.Listener.csproj" -nologo -v q >/dev/null
mkdir -p "$work/eventlog"
[ -f "$work/Reporting.db" ] || sqlite3 "$work/Reporting.db" < "$root/Zenvono.Data/Reporting.sql"
cp -n "$root/Zenvono.Listener/Zenvono.default.text.setting" "$root/Zenvono.Listener/bin/Debug/net48/"
bash "$root/stubs/serial-device/start.sh" "$work" COM1
trap 'kill $(cat "$work/COM1.pid") 2>/dev/null || true' EXIT
export MONO_EVENTLOG_TYPE="local:$work/eventlog"
bash "$root/stubs/serial-device/preload.sh" mono-service --debug "-d:$work" "-l:$work/Listener.lock" \
  "$root/Zenvono.Listener/bin/Debug/net48/Zenvono.Listener.exe"
