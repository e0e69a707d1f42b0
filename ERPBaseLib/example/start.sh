#!/bin/sh
# Builds a copy of this example site in $SITE (default /tmp/erp-example), creates its SQLite database
# from ../sql/schema.sql and demo.sql, and serves it under fastcgi-mono-server4 behind nginx on
# 127.0.0.1:$PORT (default 8090). "start.sh stop" stops both. Run `dotnet build` first.
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
LIB=$HERE/..
SITE=${SITE:-/tmp/erp-example}
PORT=${PORT:-8090}
FCGI=${FCGI:-9090}
if [ -f "$SITE/fcgi.pid" ]; then kill "$(cat "$SITE/fcgi.pid")" 2>/dev/null || true; fi
if [ -f "$SITE/nginx.pid" ]; then kill "$(cat "$SITE/nginx.pid")" 2>/dev/null || true; fi
[ "$1" = stop ] && exit 0
rm -rf "$SITE"
mkdir -p "$SITE/bin" "$SITE/App_Data" "$SITE/logs"
cp -r "$HERE/web.config" "$HERE/erp.ashx" "$HERE/XmlConfig" "$HERE/System" "$SITE/"
cp "$LIB"/bin/Debug/net48/*.dll "$SITE/bin/"
sqlite3 "$SITE/App_Data/erp.db" < "$LIB/sql/schema.sql"
sqlite3 "$SITE/App_Data/erp.db" < "$HERE/demo.sql"
cat > "$SITE/nginx.conf" <<CONF
pid $SITE/nginx.pid;
error_log $SITE/logs/error.log;
events {}
http {
  access_log $SITE/logs/access.log;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
# The library joins paths with backslashes (BillFunction): MONO_IOMAP=all lets Mono find them.
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI > "$SITE/logs/fcgi.log" 2>&1 &
echo $! > "$SITE/fcgi.pid"
nginx -c "$SITE/nginx.conf" -p "$SITE"
echo "http://127.0.0.1:$PORT/erp.ashx  (database $SITE/App_Data/erp.db)"
