#!/usr/bin/env bash
# Starts the site at http://127.0.0.1:8080/ and keeps it running until stopped (Ctrl+C):
# the SQL Server stand-in on 127.0.0.1:1433, Mono's FastCGI server on 127.0.0.1:9000 and nginx.
cd "$(dirname "$0")" || exit 1
site=$PWD/src/AppForDynamicControls
[ -f "$site/App_Data/aspnetdb.sqlite" ] || sqlite3 "$site/App_Data/aspnetdb.sqlite" < "$site/App_Data/aspnetdb.sql" || exit 1
trap 'trap - INT TERM EXIT; kill $(jobs -p) 2>/dev/null' INT TERM EXIT
dotnet stubs/SqlServerStandIn/bin/SqlServerStandIn.dll "$site/App_Data/ReferenceData.sql" 127.0.0.1:1433 &
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD" -c nginx.conf -g 'daemon off;' &
wait -n
