#!/usr/bin/env bash
# Starts TestApp under Mono in run/TestApp: makes the reporting database from the schema when it
# is missing and lays the shipped settings where Program.Main looks (a folder named
# "C:\Program Files\Lanvito" in the working folder). Uses the current X display, else Xvfb.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
work="$root/run/TestApp"
dotnet build "$root/TestApp/TestApp.csproj" -nologo -v q >/dev/null
mkdir -p "$work/C:\\Program Files\\Lanvito"
[ -f "$work/Reporting.db" ] || sqlite3 "$work/Reporting.db" < "$root/Zenvono.Data/Reporting.sql"
cp -n "$root/TestApp/Lanvito.default.text.setting" "$work/C:\\Program Files\\Lanvito/"
cd "$work"
exe="$root/TestApp/bin/Debug/net48/TestApp.exe"
if [ -n "${DISPLAY:-}" ]; then exec mono "$exe"; else exec xvfb-run -a mono "$exe"; fi
