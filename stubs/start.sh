#!/usr/bin/env bash
# Starts what the tests and the example need, for tries and tests only (not part of the product):
# MariaDB from Debian's packages with a fresh meet database (src/schema.sql), and the SQL Server
# stand-in in stubs/SqlServerStandIn, which listens on 127.0.0.1:1433 and hands each statement to
# MariaDB. Running it again recreates the database and leaves running servers as they are.
set -euo pipefail
cd "$(dirname "$0")/.."

DATA_DIR=${NANSDB_DATA_DIR:-/tmp/nansdb-mariadb}
SOCKET=$DATA_DIR/mariadb.sock
SUDO=$([ "$(id -u)" = 0 ] || echo sudo)
mariadb_up() { mariadb-admin --no-defaults --socket="$SOCKET" -u "$(id -un)" ping > /dev/null 2>&1; }
standin_up() { (exec 3<> /dev/tcp/127.0.0.1/1433) 2> /dev/null; }

if [ ! -x /usr/sbin/mariadbd ]; then
    $SUDO apt-get update
    $SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi

if [ ! -d "$DATA_DIR/mysql" ]; then
    mkdir -p "$DATA_DIR"
    mariadb-install-db --no-defaults --datadir="$DATA_DIR" --user="$(id -un)" --lower-case-table-names=1 > "$DATA_DIR/install.log"
fi

if ! mariadb_up; then
    /usr/sbin/mariadbd --no-defaults --datadir="$DATA_DIR" --socket="$SOCKET" --pid-file="$DATA_DIR/mariadb.pid" \
        --bind-address=127.0.0.1 --port=3306 --skip-name-resolve --lower-case-table-names=1 \
        --character-set-server=utf8mb4 --user="$(id -un)" --log-error="$DATA_DIR/error.log" < /dev/null > "$DATA_DIR/mariadbd.out" 2>&1 &
    for _ in $(seq 60); do
        mariadb_up && break
        sleep 1
    done
fi

# The login that README names: user nans, password nanspass, database nansdb.
mariadb --no-defaults --socket="$SOCKET" -u "$(id -un)" <<'SQL'
DROP DATABASE IF EXISTS nansdb;
CREATE DATABASE nansdb CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'nans'@'127.0.0.1' IDENTIFIED BY 'nanspass';
GRANT ALL PRIVILEGES ON nansdb.* TO 'nans'@'127.0.0.1';
SQL
mariadb --no-defaults --socket="$SOCKET" -u "$(id -un)" nansdb < src/schema.sql

if ! standin_up; then
    dotnet build stubs/SqlServerStandIn -c Release -o "$DATA_DIR/standin" > "$DATA_DIR/standin-build.log" || { cat "$DATA_DIR/standin-build.log"; exit 1; }
    nohup dotnet "$DATA_DIR/standin/SqlServerStandIn.dll" < /dev/null > "$DATA_DIR/standin.log" 2>&1 &
    for _ in $(seq 60); do
        standin_up && break
        sleep 1
    done
fi
standin_up || { cat "$DATA_DIR/standin.log"; exit 1; }
echo "MariaDB on 127.0.0.1:3306 and the SQL Server stand-in on 127.0.0.1:1433 are running."
