#!/usr/bin/env bash
# 启动本地 PostgreSQL（localhost，端口默认 5433），建库 security（示例用）和 security_test（测试用）并载入 schema.sql；已做的跳过。
set -eu
here=$(cd "$(dirname "$0")" && pwd)
port=${PGPORT:-5433}
data=${PGDATA_DIR:-/tmp/security-pgdata}
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
as() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
[ "$(id -u)" = 0 ] && { mkdir -p "$data"; chown -R postgres "$data"; chmod 700 "$data"; }
[ -f "$data/PG_VERSION" ] || as "$bin/initdb" -D "$data" -U postgres --auth=trust -E UTF8 >/dev/null
# 端口无应答时，上次留下的 postmaster.pid 已作废（其中的进程号可能已被别的进程占用），删去再启动。
if ! "$bin/pg_isready" -q -h localhost -p "$port"; then
  rm -f "$data/postmaster.pid"
  as "$bin/pg_ctl" start -w -D "$data" -l "$data/server.log" -o "-p $port -k '' -c listen_addresses=localhost" >/dev/null
fi
export PGOPTIONS="-c client_min_messages=warning"
for db in security security_test; do
  psql -h localhost -p "$port" -U postgres -tAc "select 1 from pg_database where datname='$db'" | grep -q 1 ||
    psql -h localhost -p "$port" -U postgres -qc "create database $db"
  psql -h localhost -p "$port" -U postgres -d "$db" -q -v ON_ERROR_STOP=1 -f "$here/schema.sql"
done
