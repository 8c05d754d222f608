#!/usr/bin/env bash
# Builds the program and starts it on this machine's stand-ins (see README.md): the PostgreSQL
# databases, the DorleFen service and sign-in server, and the browser. The program runs from
# run/app, in the folder run/, under Xvfb when no DISPLAY is set. With "installed", it runs from
# the installed layout that Velopack looks for (stubs/update-layout.sh) in run/installed. With
# "layout", it stops once run/app is laid out (tests/run.sh runs the tests on that layout).
set -eu
cd "$(dirname "$0")"
dotnet build BirokratSyncAgent.slnx -nologo -v q
stubs/db/start-db.sh >/dev/null
stubs/start-server.sh
rm -rf run/app
mkdir -p run/app
cp -r stubs/run/bin/Debug/net48/. run/app/
[ "${1:-}" = layout ] && exit 0
stubs/browser.sh run
export PATH="$PWD/stubs/bin:$PATH" MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:99
  pgrep -x Xvfb >/dev/null || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 1; }
  echo "No DISPLAY was set: the window is on Xvfb's $DISPLAY (import -display $DISPLAY -window root shot.png)."
fi
echo "SQL server name for the prompt: 127.0.0.1,55432"
cd run
if [ "${1:-}" = installed ]; then
  # The installed layout that Velopack looks for, against the stand-in update feed.
  rm -rf installed
  ../stubs/update-layout.sh installed app
  exec installed/current/mono installed/current/BirokratSyncAgent.exe
fi
exec mono app/BirokratSyncAgent.exe
