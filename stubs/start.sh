#!/usr/bin/env bash
# Starts the server replacement and the app in the device host on this machine.
# The server's console lines (the SMS it sends, its calls) show in the same terminal.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Project9.sln -v q -nologo >/dev/null
PORT=${PORT:-5080}
dotnet stubs/CommunityServer/bin/Debug/net10.0/CommunityServer.dll --port "$PORT" &
trap 'kill $!' EXIT
sleep 2
COMMUNITY_SERVER=127.0.0.1:$PORT dotnet stubs/AndroidHost/bin/Debug/net10.0/AndroidHost.dll "$@"
