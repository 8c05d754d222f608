#!/usr/bin/env bash
# Starts the DorleFen service and sign-in stand-in (stubs/DorleFenServer) on 127.0.0.1, port
# SERVICE_PORT (55480 unless set), unless it already answers there; the build must be done.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
port=${SERVICE_PORT:-55480}
up() { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
up && exit 0
mkdir -p "$here/../.data"
nohup dotnet "$here/DorleFenServer/bin/Debug/net10.0/DorleFenServer.dll" "$port" > "$here/../.data/server.log" 2>&1 &
for _ in $(seq 50); do up && exit 0; sleep 0.2; done
echo "the service stand-in did not start: see .data/server.log" >&2
exit 1
