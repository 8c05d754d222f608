#!/usr/bin/env bash
# Stand-in for the program's installed layout, as Velopack looks for it. Velopack's .NET Framework
# build takes Mono for Windows and uses its Windows locator, which goes by the running process's
# own path: ROOT/current holds the program (the files of APP_FOLDER), the process that runs it (a
# copy of Mono), the shell32 stand-in that Velopack calls (shell32/) and the package manifest sq.version (id BirokratSyncAgent, version 1.0.0, channel
# linux); ROOT/Update.exe is the updater stand-in (updater.sh). Downloads land in ROOT/packages.
# Usage: update-layout.sh ROOT APP_FOLDER, then: ROOT/current/mono ROOT/current/BirokratSyncAgent.exe
set -eu
here=$(cd "$(dirname "$0")" && pwd)
root=$1
mkdir -p "$root/current"
cp -r "$2/." "$root/current/"
cp "$(readlink -f "$(command -v mono)")" "$root/current/mono"
cp "$here/updater.sh" "$root/Update.exe"
cc -shared -fPIC -o "$root/current/libshell32.so" "$here/shell32/shell32.c"
rm -rf "$root/packages" "$root/Update.exe.args"
cat > "$root/current/sq.version" <<'XML'
<?xml version="1.0" encoding="utf-8"?>
<package>
  <metadata>
    <id>BirokratSyncAgent</id>
    <version>1.0.0</version>
    <title>Birokrat sync agent</title>
    <channel>linux</channel>
  </metadata>
</package>
XML
