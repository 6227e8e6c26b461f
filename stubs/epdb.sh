#!/usr/bin/env bash
# Stand-in for the Oracle database: PostgreSQL on this machine, with the login epuser (password
# from src/EPBatchFacility.xml) and a database epdb holding PF_MD_FTFDSRC, created afresh.
set -e
dpkg -s postgresql >/dev/null 2>&1 || { apt-get update && apt-get install -y postgresql; }
service postgresql start
password=$(sed -n 's|.*<Password key="epuser" user="epuser">\(.*\)</Password>.*|\1|p' "$(dirname "$0")/../src/EPBatchFacility.xml")
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -v password="$password" <<'SQL'
DROP DATABASE IF EXISTS epdb WITH (FORCE);
DROP ROLE IF EXISTS epuser;
CREATE ROLE epuser LOGIN PASSWORD :'password';
CREATE DATABASE epdb OWNER epuser;
\c epdb
SET ROLE epuser;
CREATE TABLE PF_MD_FTFDSRC (FTF_NAME VARCHAR(64), DSRC_TABLE_NAME VARCHAR(64), DSRC_NAME VARCHAR(64), WRITEBACK_ENABLED_F CHAR(1));
INSERT INTO PF_MD_FTFDSRC VALUES
  ('SALES', 'PF_SALES_ACTUAL', 'Sales actual', 'N'),
  ('SALES', 'PF_SALES_PLAN', 'Sales plan', 'Y'),
  ('COSTS', 'PF_COSTS', 'Costs', 'N');
SQL
