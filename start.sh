#!/usr/bin/env bash
# Starts the game server stand-in and the game together. The player's commands come on standard
# input, one a line: click PATH, wait SECONDS, show [PATH], quit.
set -e
cd "$(dirname "$0")"
dotnet build -v q --nologo -clp:ErrorsOnly >&2
PORT=${PORT:-19930}
# A server already listening on PORT is used as it is, so a game started again meets its players.
if ! (echo > /dev/tcp/127.0.0.1/$PORT) 2>/dev/null; then
  dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$PORT" "${GROW_SECONDS:-60}" >&2 &
  SERVER=$!
  trap 'kill $SERVER 2>/dev/null' EXIT
  until (echo > /dev/tcp/127.0.0.1/$PORT) 2>/dev/null; do sleep 0.2; done
fi
export GAME_SERVER_URL=${GAME_SERVER_URL:-http://127.0.0.1:$PORT/}
export PLAYERPREFS_PATH=${PLAYERPREFS_PATH:-PlayerPrefs.json}
dotnet example/bin/Debug/net10.0/Example.dll
