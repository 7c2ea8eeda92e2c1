#!/usr/bin/env bash
# Builds everything, starts the site with a new database on 127.0.0.1:$PORT (default 8091), runs all tests.
set -eu
cd "$(dirname "$0")"
ROOT=$PWD
export LANG=C.UTF-8 MONO_IOMAP=all FIREBIRD=$ROOT/stubs/fbroot
export PORT=${PORT:-8091}
export RUN=$ROOT/run/test-$PORT
flock /tmp/solnerel-build.lock dotnet build Solnerel/Solnerel.csproj -v q -nologo
flock /tmp/solnerel-build.lock make -s -C stubs
rm -rf "$RUN"; mkdir -p "$RUN"
export FIREBIRD_LOCK=$RUN/fblock
./start.sh > "$RUN/start.log" 2>&1 &
site=$!
trap 'kill $site 2>/dev/null; wait $site 2>/dev/null || true' EXIT
for i in $(seq 1 120); do
  curl -sf -o /dev/null -m 60 "http://127.0.0.1:$PORT/Main.aspx" && break
  kill -0 $site 2>/dev/null || { cat "$RUN/start.log"; exit 1; }
  sleep 1
done
export SOLNEREL_URL=http://127.0.0.1:$PORT/
export SOLNEREL_DB="Driver=$ROOT/stubs/libfbodbc.so;Database=$RUN/solnerel.fdb"
export SOLNEREL_SMTP_LOG=$RUN/smtp.log
flock /tmp/solnerel-build.lock dotnet build tests/Solnerel.Tests -v q -nologo
dotnet test --no-build tests/Solnerel.Tests/Solnerel.Tests.csproj -nologo "$@"
