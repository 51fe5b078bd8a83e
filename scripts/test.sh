#!/usr/bin/env bash
# Builds everything and runs all tests (private PostgreSQL cluster + Xvfb).
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/lib.sh

ensure_packages
start_db
start_xvfb

dotnet build Exam.sln -c Release

rm -rf TestResults
rc=0
dotnet test tests/IS.DaldeNia.UI.Exam.Tests/IS.DaldeNia.UI.Exam.Tests.csproj -c Release --no-build \
    --logger "console;verbosity=normal" --logger "trx;LogFileName=tests.trx" \
    --results-directory TestResults || rc=$?

# one plain closing line: "tests: N passed, N failed, N skipped"
trx=TestResults/tests.trx
if [ -f "$trx" ]; then
    counters="$(grep -o '<Counters [^>]*>' "$trx" | head -1)"
    get() { echo "$counters" | sed -n "s/.* $1=\"\([0-9]*\)\".*/\1/p"; }
    echo "tests: $(get passed) passed, $(get failed) failed, $(( $(get total) - $(get executed) )) skipped"
fi
exit "$rc"
