#!/usr/bin/env bash
# Starts the REST server stand-in (stubs/Server) on 127.0.0.1:5080, then the app on the phone stand-in
# (stubs/Host) against it. The phone keeps its data in the folder given as $1 (default .phone), the server's
# output goes to .phone-server.log. Commands come from the console or a file piped in (see README).
set -euo pipefail
cd "$(dirname "$0")"
build() {
    local out
    out=$(dotnet build "$1" -v q -nologo 2>&1) || { echo "$out" | grep ' error ' | sort -u; exit 1; }
}
build stubs/Server/Server.csproj
build stubs/Host/Host.csproj
dotnet stubs/Server/bin/Debug/net10.0/DormeDex.Server.dll --urls http://127.0.0.1:5080 >.phone-server.log 2>&1 &
server=$!
trap 'kill $server' EXIT
until (echo >/dev/tcp/127.0.0.1/5080) 2>/dev/null; do
    kill -0 $server 2>/dev/null || { cat .phone-server.log; exit 1; }
    sleep 0.2
done
DORMEDEX_API_URL=http://127.0.0.1:5080/api/ dotnet stubs/Host/bin/Debug/net10.0/DormeDex.Host.dll "${1:-.phone}"
