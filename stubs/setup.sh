#!/usr/bin/env bash
# MS-SQL 스탠드인 준비 (stubs/): PostgreSQL을 띄우고, 폼의 기본 접속정보가 가리키는 롤과 데이터베이스,
# 스탠드인용 데이터베이스(SQL Server 데이터베이스 = 스키마)와 sys 카탈로그 뷰를 만든 뒤
# SQL Server 대신 TDS를 받는 스탠드인(stubs/MssqlStandIn)을 백그라운드로 띄웁니다.
# 설정: MSSQL_STANDIN_PORT (기본 3433), MSSQL_STANDIN_PGDB (기본 mssql_standin)
set -eu
here=$(cd "$(dirname "$0")" && pwd)
export MSSQL_STANDIN_PORT=${MSSQL_STANDIN_PORT:-3433}
export MSSQL_STANDIN_PGDB=${MSSQL_STANDIN_PGDB:-mssql_standin}

pg_lsclusters -h | grep -q online || service postgresql start
psql_su() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtA $*"; }

psql_su <<'SQL'
DO $$ BEGIN
  IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'dzicube') THEN CREATE ROLE dzicube LOGIN PASSWORD '<dzicube-password>'; END IF;
  IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'insuser') THEN CREATE ROLE insuser LOGIN PASSWORD '<insuser-password>'; END IF;
END $$;
SQL
[ "$(psql_su -c "\"SELECT 1 FROM pg_database WHERE datname = 'insidebankdb'\"")" = 1 ] || psql_su -c '"CREATE DATABASE insidebankdb OWNER insuser"'
[ "$(psql_su -c "\"SELECT 1 FROM pg_database WHERE datname = '$MSSQL_STANDIN_PGDB'\"")" = 1 ] || psql_su -c "\"CREATE DATABASE $MSSQL_STANDIN_PGDB\""

psql_su -d "$MSSQL_STANDIN_PGDB" <<'SQL'
CREATE SCHEMA IF NOT EXISTS dzicube AUTHORIZATION dzicube;
CREATE SCHEMA IF NOT EXISTS insidebankdb AUTHORIZATION insuser;
-- insert ... select * from [dzicube].[dbo].[t] (데이터베이스 간 이관)
GRANT USAGE ON SCHEMA dzicube TO insuser;
GRANT SELECT ON ALL TABLES IN SCHEMA dzicube TO insuser;
ALTER DEFAULT PRIVILEGES FOR ROLE dzicube IN SCHEMA dzicube GRANT SELECT ON TABLES TO insuser;
-- sys.tables / sys.partitions: 현재 스키마(= 데이터베이스)의 테이블과 정확한 건수
CREATE SCHEMA IF NOT EXISTS sys;
CREATE OR REPLACE VIEW sys.tables AS
  SELECT c.relname::text AS name, c.oid::bigint AS object_id
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE c.relkind = 'r' AND n.nspname = current_schema();
CREATE OR REPLACE VIEW sys.partitions AS
  SELECT c.oid::bigint AS object_id, 0 AS index_id,
    (xpath('/row/cnt/text()', query_to_xml(format('select count(*) as cnt from %I.%I', n.nspname, c.relname), false, true, '')))[1]::text::bigint AS rows
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE c.relkind = 'r' AND n.nspname = current_schema();
GRANT USAGE ON SCHEMA sys TO PUBLIC;
GRANT SELECT ON ALL TABLES IN SCHEMA sys TO PUBLIC;
SQL

exe="$here/MssqlStandIn/bin/Debug/net48/MssqlStandIn.exe"
[ -f "$exe" ] || dotnet build "$here/MssqlStandIn" -nologo -v q
if ! (echo > "/dev/tcp/127.0.0.1/$MSSQL_STANDIN_PORT") 2>/dev/null; then
  nohup mono "$exe" > "${TMPDIR:-/tmp}/mssql-standin.log" 2>&1 &
  for _ in $(seq 50); do (echo > "/dev/tcp/127.0.0.1/$MSSQL_STANDIN_PORT") 2>/dev/null && break; sleep 0.2; done
fi
echo "MS-SQL stand-in on 127.0.0.1:$MSSQL_STANDIN_PORT (PostgreSQL database $MSSQL_STANDIN_PGDB)"
