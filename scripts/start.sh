#!/usr/bin/env bash
# Builds and starts the program against a private PostgreSQL cluster.
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/lib.sh

ensure_packages
start_db
start_xvfb     # only when there is no usable DISPLAY

dotnet build src/IS.DaldeNia.UI.Exam.csproj -c Release

# The sync web service stand-in (stubs/SyncService), on the port of the address in App.config;
# it stops when this script exits.
dotnet build stubs/SyncService/SyncService.Stub.csproj -c Release
sync_port="$(sed -n 's#.*net\.tcp://127\.0\.0\.1:\([0-9]*\)/.*#\1#p' src/bin/Release/net48/IS.DaldeNia.UI.Exam.exe.config | head -1)"
if [ -z "$sync_port" ] || port_busy "$sync_port"; then
    echo "warning: the sync service stand-in is not started (port '${sync_port}' from App.config is missing or in use)" >&2
else
    mono stubs/SyncService/bin/Release/net48/SyncService.Stub.exe "$sync_port" &
    sync_pid=$!
    _cleanup_steps+=("kill $sync_pid 2>/dev/null; wait $sync_pid 2>/dev/null")
fi

rc=0
mono src/bin/Release/net48/IS.DaldeNia.UI.Exam.exe "$@" || rc=$?
exit "$rc"
