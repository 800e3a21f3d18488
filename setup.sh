#!/usr/bin/env bash
# One-time setup: Debian packages, PostgreSQL started, database "selriren" and its schema. Safe to run twice.
set -e
cd "$(dirname "$0")"
for tool in mono fastcgi-mono-server4 nginx pg_ctlcluster; do
  command -v $tool >/dev/null || missing=1
done
if [ -n "$missing" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel mono-fastcgi-server4 nginx-light postgresql
fi
service postgresql start
as_postgres() { su postgres -c "psql -tAc \"$1\""; }
[ "$(as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'selriren'")" = 1 ] || as_postgres "CREATE ROLE selriren LOGIN PASSWORD 'selriren'"
[ "$(as_postgres "SELECT 1 FROM pg_database WHERE datname = 'selriren'")" = 1 ] || as_postgres "CREATE DATABASE selriren OWNER selriren"
PGPASSWORD=selriren psql -q -h localhost -U selriren -d selriren -f src/Selriren/App_Data/schema.sql
