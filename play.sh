#!/usr/bin/env bash
# Starts the cross-promotion server replacement and the game together; the game reads its
# commands from standard input. Settings (see Player/Program.cs) pass through the environment.
set -e
cd "$(dirname "$0")"
dotnet build Player/Player.csproj -nologo -v q >/dev/null
dotnet build stubs/CrosspromoServer/CrosspromoServer.csproj -nologo -v q >/dev/null
port=${CROSSPROMO_PORT:-8765}
dotnet stubs/CrosspromoServer/bin/Debug/net10.0/CrosspromoServer.dll "$port" &
trap "kill $! 2>/dev/null" EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
CROSSPROMO_URL=${CROSSPROMO_URL:-http://127.0.0.1:$port/} dotnet Player/bin/Debug/net10.0/Player.dll "$@"
