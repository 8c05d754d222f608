#!/usr/bin/env bash
# Puts the browser stand-in (stubs/bin/xdg-open) where Debian's Mono looks for the sign-in
# stand-in's verification address: in FOLDER (the program's working folder), under the address
# itself. Usage: browser.sh FOLDER [PORT]
set -eu
here=$(cd "$(dirname "$0")" && pwd)
dir="$1/http:/127.0.0.1:${2:-${SERVICE_PORT:-55480}}/realms/users"
mkdir -p "$dir"
ln -sf "$here/bin/xdg-open" "$dir/device?user_code=BIROKRAT"
