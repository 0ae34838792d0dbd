#!/usr/bin/env bash
# Builds the shop, creates its database and picture folder when missing, and serves it on
# http://127.0.0.1:$PORT/ (8080 by default) through fastcgi-mono-server4 and nginx. Ctrl-C stops both.
# WEB names another web root to serve (the tests serve a copy of src/ with a fresh database).
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
WEB=$(realpath "${WEB:-src}")
[ "$WEB" != "$PWD/src" ] || dotnet build src -nologo -v q
mkdir -p "$WEB/Files"
[ -f "$WEB/App_Data/shop.db" ] || sqlite3 "$WEB/App_Data/shop.db" < "$WEB/App_Data/schema.sql"
run=$(mktemp -d)
sed "s|FCGIPORT|$((PORT + 1))|; s|PORT|$PORT|; s|WEBROOT|$WEB|" nginx.conf > "$run/nginx.conf"
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$WEB"/ /socket=tcp:127.0.0.1:$((PORT + 1)) &
nginx -p "$run" -c nginx.conf -g 'daemon off;' &
echo "Serving http://127.0.0.1:$PORT/"
wait -n
