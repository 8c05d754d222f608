#!/usr/bin/env bash
# Stand-in builder for the System.Threading.Tasks.Extensions facade (see ValueTaskForwarders.cs).
# Usage: build.sh FOLDER...  Each folder's package copy of the assembly is replaced by the facade,
# built once with that copy's version and public key.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
work=$(mktemp -d)
trap 'rm -rf "$work"' EXIT
for dir in "$@"; do
  dll="$dir/System.Threading.Tasks.Extensions.dll"
  [ -f "$dll" ] || continue
  # A facade already in place forwards ValueTask and is left as it is.
  monodis --exported "$dll" 2>/dev/null | grep -q ValueTask && continue
  if [ ! -f "$work/facade.dll" ]; then
    version=$(monodis --assembly "$dll" | awk '/^Version:/ {print $2}')
    sn -q -e "$dll" "$work/key.snk" >/dev/null
    echo "[assembly: System.Reflection.AssemblyVersion(\"$version\")]" > "$work/version.cs"
    mcs -nologo -target:library -delaysign+ -keyfile:"$work/key.snk" -out:"$work/facade.dll" \
      "$here/ValueTaskForwarders.cs" "$work/version.cs"
  fi
  cp "$work/facade.dll" "$dll"
done
