#!/usr/bin/env bash
# Builds everything and runs the tests on this machine's stand-ins (README.md): the PostgreSQL
# databases and the DorleFen service and sign-in stand-in are started when they are not running,
# and the window opens on Xvfb when no DISPLAY is set. The tests run on the assemblies of the
# folder that start.sh lays out (run/app), put over the tests' own.
set -eu
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
./start.sh layout
cp -r run/app/. tests/BirokratSyncAgent.Tests/bin/Debug/net48/
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:98
  Xvfb :98 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  trap 'kill $!' EXIT
  sleep 1
fi
dotnet test tests/BirokratSyncAgent.Tests --no-build
