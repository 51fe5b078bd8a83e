#!/usr/bin/env bash
# Builds and starts the program against a private PostgreSQL cluster.
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/lib.sh

ensure_packages
start_db
start_xvfb     # only when there is no usable DISPLAY

dotnet build src/IS.DaldeNia.UI.Exam.csproj -c Release

# --- sync-service stand-in (stubs/SyncService) is started here later ---

rc=0
mono src/bin/Release/net48/IS.DaldeNia.UI.Exam.exe "$@" || rc=$?
exit "$rc"
