#!/bin/bash
# Installs and starts a local MariaDB, loads the schema and gives root the password
# that conString in src/Connection.cs holds. Safe to run twice.
set -e
cd "$(dirname "$0")"

if ! command -v mariadbd >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi

if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start
fi

mariadb < src/phonebook.sql
mariadb -e "ALTER USER root@localhost IDENTIFIED VIA mysql_native_password USING PASSWORD('<password>') OR unix_socket;"
