#!/usr/bin/env bash
# Starts the GarteBex server replacement and the app on the Android host together (README, "Start the program").
# The host reads commands from standard input; the server stops when the host ends. An argument is a link to launch
# the app with. GARTEBEX_DATA (default ~/.gartebex) keeps the app's stored data between runs; GARTEBEX_PORT (default
# 5080) is the server's port on 127.0.0.1.
set -e
cd "$(dirname "$0")/../.."
port="${GARTEBEX_PORT:-5080}"
export GARTEBEX_API_URL="http://127.0.0.1:$port"
export GARTEBEX_DATA="${GARTEBEX_DATA:-$HOME/.gartebex}"
for project in stubs/GarteBexServer/GarteBexServer.csproj stubs/AndroidHost/Stubs.AndroidHost.csproj; do
    built=$(dotnet build "$project" -nologo -v q 2>&1) || { echo "$built" >&2; exit 1; }
done
dotnet stubs/GarteBexServer/bin/Debug/net10.0/GarteBexServer.dll --urls "$GARTEBEX_API_URL" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do
    kill -0 $server 2>/dev/null || exit 1
    sleep 0.2
done
dotnet stubs/AndroidHost/bin/Debug/net10.0/Stubs.AndroidHost.dll "$@"
