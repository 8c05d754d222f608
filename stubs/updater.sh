#!/usr/bin/env bash
# Stand-in for Velopack's updater program, which UpdateManager.ApplyUpdatesAndRestart starts; the
# installed layout (update-layout.sh) holds it as ROOT/Update.exe. It writes down the arguments it
# was started with, one a line, in ROOT/Update.exe.args, and ends. It installs nothing.
printf '%s\n' "$@" > "$0.args"
