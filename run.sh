#!/usr/bin/env bash
# Starts the web service stand-in on 127.0.0.1 and the Player with DESIGNHUB_ROOT pointing at it;
# stops the service when the Player ends. Usage: ./run.sh [script]   (without a script, commands come from stdin)
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Player -nologo -v q >/dev/null
dotnet build stubs/DesignHubServer -nologo -v q >/dev/null
port="${DESIGNHUB_PORT:-5080}"
dotnet stubs/DesignHubServer/bin/Debug/net10.0/DesignHubServer.dll --urls "http://127.0.0.1:$port" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
DESIGNHUB_ROOT="http://127.0.0.1:$port" dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
