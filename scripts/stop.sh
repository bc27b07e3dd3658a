#!/usr/bin/env bash
# Stops nginx, fastcgi-mono-server4 and PostgreSQL started by start.sh.
cd "$(dirname "$0")/.."
run=$PWD/.run
test -f "$run/nginx.pid" && kill "$(cat "$run/nginx.pid")" 2>/dev/null
test -f "$run/fastcgi.pid" && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null
rm -f "$run/nginx.pid" "$run/fastcgi.pid"
pkill -f "fastcgi-mono-server4.exe.*127.0.0.1:9000" 2>/dev/null
pg_ctlcluster 15 main stop 2>/dev/null
exit 0
