#!/usr/bin/env bash
# Serves the site on 127.0.0.1:$PORT (default 8080) with mono-fastcgi-server4 behind nginx, and an SMTP
# server (aiosmtpd) on 127.0.0.1:$SMTP_PORT whose received mail goes to $RUN/smtp.log.
# Builds what is missing and creates the database $DBFILE if there is none. Ctrl-C stops everything.
set -eu
ROOT=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1000))}
SMTP_PORT=${SMTP_PORT:-$((PORT + 2000))}
RUN=${RUN:-$ROOT/run/$PORT}
DBFILE=${DBFILE:-$RUN/solnerel.fdb}
SRC=$ROOT/Solnerel/src
export LANG=C.UTF-8 MONO_IOMAP=all
mkdir -p "$RUN"
[ -f "$SRC/bin/Solnerel.dll" ] || flock /tmp/solnerel-build.lock dotnet build "$ROOT/Solnerel/Solnerel.csproj" -v q -nologo
flock /tmp/solnerel-build.lock make -s -C "$ROOT/stubs"
# Firebird in SuperClassic mode, so that the site, the tests and isql-fb can open the same file.
export FIREBIRD=$ROOT/stubs/fbroot FIREBIRD_LOCK=${FIREBIRD_LOCK:-$RUN/fblock}
[ -f "$DBFILE" ] || bash "$ROOT/Solnerel/createdb.sh" "$DBFILE"

# The site folder is linked into $RUN/site so that each instance has its own local.config.
SITE=$RUN/site
rm -rf "$SITE"; mkdir -p "$SITE"
for f in "$SRC"/*; do ln -s "$f" "$SITE/"; done
# bin/ is copied, so that a rebuild does not restart a running site.
rm "$SITE/bin"; cp -r "$SRC/bin" "$SITE/bin"
cat > "$SITE/local.config" <<CFG
<appSettings>
  <add key="DB" value="Driver=$ROOT/stubs/libfbodbc.so;Database=$DBFILE" />
  <add key="smtp_port" value="$SMTP_PORT" />
  <add key="DefaultSite" value="127.0.0.1:$PORT" />
  <add key="banner_goto_site" value="http://127.0.0.1:$PORT" />
</appSettings>
CFG

cat > "$RUN/nginx.conf" <<NGX
daemon off;
user root;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/nginx-body;
  fastcgi_temp_path $RUN/nginx-fcgi;
  proxy_temp_path $RUN/nginx-proxy;
  uwsgi_temp_path $RUN/nginx-uwsgi;
  scgi_temp_path $RUN/nginx-scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
NGX

pids=()
# Mono may hang on SIGTERM while it shuts down; what is left after 5 s is killed.
stop() {
  kill "${pids[@]}" 2>/dev/null || true
  for i in 1 2 3 4 5; do kill -0 "${pids[@]}" 2>/dev/null || break; sleep 1; done
  kill -9 "${pids[@]}" 2>/dev/null || true
  wait 2>/dev/null || true
}
trap stop EXIT
trap 'exit 0' INT TERM
/usr/bin/python3 -u -m aiosmtpd -n -l "127.0.0.1:$SMTP_PORT" >> "$RUN/smtp.log" 2>&1 & pids+=($!)
fastcgi-mono-server4 --applications=/:"$SITE" --socket=tcp:127.0.0.1:$FCGI_PORT >> "$RUN/fastcgi.log" 2>&1 & pids+=($!)
nginx -c "$RUN/nginx.conf" & pids+=($!)
echo "Solnerel: http://127.0.0.1:$PORT/Main.aspx  (mail received: $RUN/smtp.log)"
wait -n "${pids[@]}"
