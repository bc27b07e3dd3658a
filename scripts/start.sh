#!/usr/bin/env bash
# Builds the site, starts PostgreSQL (preparing database zyoa when it is new), the site under
# fastcgi-mono-server4 and nginx, both on 127.0.0.1; the site answers on http://127.0.0.1:8088/.
set -euo pipefail
cd "$(dirname "$0")/.."
top=$PWD
run=$top/.run
mkdir -p "$run/tmp"
dotnet build stubs/SqlServerStandIn.csproj -nologo -v q | grep -E "error|Warn" || true
dotnet build src/ZYOA.csproj -nologo -v q | grep -E " error |rror\(s\)" || true
test -f site/bin/ZYOA.dll

pg_lsclusters -h | grep -q '^15 *main' || pg_createcluster 15 main >/dev/null
pg_ctlcluster 15 main start 2>/dev/null || true
until pg_isready -q -h 127.0.0.1; do sleep 0.5; done
if ! su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'zyoa'\"" | grep -q 1; then
    su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
DO $$ BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'zyoa') THEN CREATE ROLE zyoa LOGIN PASSWORD 'zyoa'; END IF; END $$;
CREATE DATABASE zyoa OWNER zyoa ENCODING 'UTF8' TEMPLATE template0;
SQL
    PGPASSWORD=zyoa psql -q -h 127.0.0.1 -U zyoa -d zyoa -v ON_ERROR_STOP=1 -f stubs/setup.sql -f db/schema.sql -f db/data.sql
fi

if ! { test -f "$run/fastcgi.pid" && kill -0 "$(cat "$run/fastcgi.pid")" 2>/dev/null; }; then
    nohup fastcgi-mono-server4 --applications=/:"$top/site" --socket=tcp:127.0.0.1:9000 \
        --logfile="$run/fastcgi.log" --loglevels=Error >"$run/fastcgi.out" 2>&1 &
    echo $! >"$run/fastcgi.pid"
fi
cat >"$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/tmp/body;
    fastcgi_temp_path $run/tmp/fastcgi;
    proxy_temp_path $run/tmp/proxy;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:8088;
        root $top/site;
        location = / { rewrite ^ /Default.aspx last; }
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
test -f "$run/nginx.pid" && kill -0 "$(cat "$run/nginx.pid")" 2>/dev/null || nginx -c "$run/nginx.conf" -p "$run"
for i in $(seq 1 120); do
    curl -sf -o /dev/null http://127.0.0.1:8088/Default.aspx && { echo "site up: http://127.0.0.1:8088/"; exit 0; }
    sleep 1
done
echo "site did not answer" >&2; tail -20 "$run/fastcgi.out" "$run/fastcgi.log" >&2 || true; exit 1
