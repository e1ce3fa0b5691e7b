#!/usr/bin/env bash
# Starts a throwaway PostgreSQL 15 cluster on 127.0.0.1, creates the databases irlkdb and irlkdb2 with
# db/schema.sql, runs the given command with IRLK_DB_HOST, IRLK_DB_PORT and IRLK_DB_PASSWORD set,
# then stops the cluster and removes it.
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
bin=/usr/lib/postgresql/15/bin
export IRLK_DB_HOST=127.0.0.1
export IRLK_DB_PORT=${IRLK_DB_PORT:-5432}
export IRLK_DB_PASSWORD=${IRLK_DB_PASSWORD:-irlk}
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

dir=$(mktemp -d)
[ "$(id -u)" != 0 ] || chown postgres "$dir"
printf '%s\n' "$IRLK_DB_PASSWORD" > "$dir/pw"
as_pg "$bin/initdb" -D "$dir/data" -U postgres -A scram-sha-256 --pwfile="$dir/pw" -E UTF8 --no-locale >/dev/null
as_pg "$bin/pg_ctl" -D "$dir/data" -l "$dir/log" -w \
  -o "-c listen_addresses=$IRLK_DB_HOST -p $IRLK_DB_PORT -k $dir" start >/dev/null
trap 'as_pg "$bin/pg_ctl" -D "$dir/data" -m fast stop >/dev/null; rm -rf "$dir"' EXIT

export PGPASSWORD=$IRLK_DB_PASSWORD
for db in irlkdb irlkdb2; do
  psql -h "$IRLK_DB_HOST" -p "$IRLK_DB_PORT" -U postgres -q -c "CREATE DATABASE $db"
  psql -h "$IRLK_DB_HOST" -p "$IRLK_DB_PORT" -U postgres -d "$db" -q -v ON_ERROR_STOP=1 -f "$top/db/schema.sql"
done
echo "PostgreSQL on $IRLK_DB_HOST:$IRLK_DB_PORT (user postgres, password $IRLK_DB_PASSWORD): irlkdb, irlkdb2"
"$@"
