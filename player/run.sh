#!/usr/bin/env bash
# Starts the stand-in game server (stubs/GameServer) on 127.0.0.1 and the game (player) against it, with a fresh persistent-data folder.
# Arguments go to the game: --frames N or --seconds S (default --seconds 20).
set -e
cd "$(dirname "$0")/.."
for project in stubs/GameServer player; do
    echo "building $project"
    log=$(dotnet build "$project" -nologo -v q -clp:ErrorsOnly 2>&1) || { echo "$log"; exit 1; }
done
server=$(dotnet msbuild stubs/GameServer -nologo -getProperty:TargetPath)
game=$(dotnet msbuild player -nologo -getProperty:TargetPath)

for port in 9933 8080; do
    if (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; then echo "port $port is taken: another server runs"; exit 1; fi
done
dotnet "$server" &
server_pid=$!
trap 'kill $server_pid' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/8080) 2>/dev/null; do
    kill -0 $server_pid
    sleep 0.2
done

export GAME_SERVER_HOST=127.0.0.1
export GAME_PERSISTENT_PATH=$(mktemp -d)
echo "persistent data: $GAME_PERSISTENT_PATH"
if [ $# -eq 0 ]; then set -- --seconds 20; fi
dotnet "$game" "$@"
