#!/usr/bin/env bash
# Builds the site and serves it on http://127.0.0.1:8080/: fastcgi-mono-server4 behind nginx (nginx.conf). Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
dotnet build src/Selriren/Selriren.csproj
fastcgi-mono-server4 /applications=/:"$PWD/src/Selriren" /socket=tcp:127.0.0.1:9000 &
trap 'kill $!' EXIT
nginx -p "$PWD" -c nginx.conf
