#!/bin/sh
# Builds the hall, starts the game-server stand-in on 127.0.0.1 and runs the example host.
set -e
cd "$(dirname "$0")/.."
port=${PORT:-8700}
dotnet build example/Example.csproj -v q -nologo
dotnet build stubs/server/GameServer.csproj -v q -nologo
dotnet stubs/server/bin/Debug/net10.0/GameServer.dll "$port" example/data &
server=$!
trap 'kill $server' EXIT
dotnet example/bin/Debug/net10.0/Example.dll "$port"
