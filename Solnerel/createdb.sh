#!/bin/bash
# Creates a Solnerel Firebird 3 database from src/App_Data/schema.sql.
#
#   bash Solnerel/createdb.sh [-f] /path/to/file.fdb
#
#   -f   delete the file first if it exists (without -f an existing file is an error)
#
# schema.sql is kept in UTF-8. It is converted to CP1251 for isql, which runs with -ch WIN1251.
# Exits non-zero on any error (isql -bail), and then removes the half-built file.
set -euo pipefail

force=0
if [ "${1:-}" = "-f" ]; then force=1; shift; fi
if [ $# -ne 1 ] || [ -z "$1" ]; then
  echo "usage: $0 [-f] /path/to/file.fdb" >&2
  exit 2
fi

db=$1
case "$db" in
  *"'"*) echo "createdb: the path must not contain a quote: $db" >&2; exit 2 ;;
esac
schema="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)/src/App_Data/schema.sql"
isql=$(command -v isql-fb || true)
if [ -z "$isql" ]; then
  echo "createdb: isql-fb not found (apt-get install firebird3.0-utils firebird3.0-server-core)" >&2
  exit 1
fi

if [ -e "$db" ]; then
  if [ $force -eq 1 ]; then
    rm -f -- "$db"
  else
    echo "createdb: $db exists (use -f to replace it)" >&2
    exit 1
  fi
fi

tmp=$(mktemp "${TMPDIR:-/tmp}/solnerel-createdb.XXXXXX.sql")
# Embedded Firebird locks a machine-wide directory (/tmp/firebird) while it starts, so a hung engine in
# another process would block this script. The new file is opened by nobody else, so use a lock
# directory of our own unless one is given.
lockdir=
if [ -z "${FIREBIRD_LOCK:-}" ]; then
  lockdir=$(mktemp -d "${TMPDIR:-/tmp}/solnerel-createdb-lock.XXXXXX")
  export FIREBIRD_LOCK=$lockdir
fi
trap 'rm -f -- "$tmp"; if [ -n "$lockdir" ]; then rm -rf -- "$lockdir"; fi' EXIT

{
  printf "SET SQL DIALECT 3;\n"
  printf "CREATE DATABASE '%s' USER 'SYSDBA' DEFAULT CHARACTER SET WIN1251;\n" "$db"
  iconv -f UTF-8 -t CP1251 "$schema"
} > "$tmp"

if ! "$isql" -q -bail -ch WIN1251 -i "$tmp"; then
  rm -f -- "$db"   # do not leave a half-built database behind
  echo "createdb: failed; $db not created" >&2
  exit 1
fi
