#!/usr/bin/env bash
# Stand-in for the SQL Server that holds Birokrat's databases: starts Debian's PostgreSQL on
# 127.0.0.1 (port PGPORT, 55432 unless set) on its own data folder (.data/pg at the repository's
# top), then creates BIRO<code>1, BIRO<code>3 and BIRO<code>5 for each year code given (26 when
# none is), each anew, with stubs/db's schema and sample data. It can be run again.
set -eu
export PGOPTIONS="-c client_min_messages=warning"
here=$(cd "$(dirname "$0")" && pwd)
top=$(cd "$here/../.." && pwd)
port=${PGPORT:-55432}
data="$top/.data/pg"
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
me=$(id -un)
as_pg() { if [ "$me" = root ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
owner=$([ "$me" = root ] && echo postgres || echo "$me")

mkdir -p "$data"
chown "$owner" "$top/.data" "$data"
if [ ! -f "$data/PG_VERSION" ]; then
  as_pg "$bin/initdb" -D "$data" -A trust -U "$owner" >/dev/null
fi
if ! as_pg "$bin/pg_ctl" -D "$data" status >/dev/null 2>&1; then
  as_pg "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w start \
    -o "-h 127.0.0.1 -p $port -k /tmp -c max_prepared_transactions=20" >/dev/null
fi

psql_() { as_pg psql -X -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "$port" -U "$owner" "$@"; }
psql_ -d postgres -tc "SELECT 1 FROM pg_roles WHERE rolname = '$me'" | grep -q 1 \
  || psql_ -d postgres -c "CREATE ROLE \"$me\" SUPERUSER LOGIN"
for code in "${@:-26}"; do
  for n in 1 3 5; do
    db="BIRO${code}${n}"
    psql_ -d postgres -c "DROP DATABASE IF EXISTS \"$db\" WITH (FORCE)" -c "CREATE DATABASE \"$db\""
    psql_ -d "$db" -f "$here/schema-$n.sql"
    [ -f "$here/sample-$n.sql" ] && psql_ -d "$db" -f "$here/sample-$n.sql"
  done
done
echo "PostgreSQL on 127.0.0.1:$port; SQL server name: 127.0.0.1,$port"
