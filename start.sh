#!/usr/bin/env bash
# Starts the Product Prepaid Setting page: MariaDB with the database, user and tables that Web.config names,
# the site built into its bin/, and fastcgi-mono-server4 behind nginx on 127.0.0.1. Run as root.
# PORT (default 8080) and SITE (default the site folder of this repository) may be set; a running copy on PORT is restarted.
set -e
root=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-8080}
SITE=$(cd "${SITE:-$root/src/beltarel3.5.0/POSATMMMenu}" && pwd)
DB=$(grep -o 'Database=[^;]*' "$SITE/Web.config" | cut -d= -f2)
run=$root/.run/$PORT
fastcgi_port=$((PORT + 1000))
mkdir -p "$run"

service mariadb start > /dev/null
mysql -e "CREATE DATABASE IF NOT EXISTS \`$DB\` CHARACTER SET utf8mb4;
          CREATE USER IF NOT EXISTS 'posatmm'@'127.0.0.1' IDENTIFIED BY 'posatmm';
          GRANT ALL ON \`$DB\`.* TO 'posatmm'@'127.0.0.1';"
mysql "$DB" < "$root/src/beltarel3.5.0/db/schema.sql"

dotnet build "$root/src/beltarel3.5.0/POSATMMMenu/POSATMMMenu.csproj" -o "$SITE/bin" -nologo -v quiet

cat "$run"/*.pid 2> /dev/null | xargs -r kill 2> /dev/null || true
sleep 1
setsid fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$fastcgi_port > "$run/fastcgi.log" 2>&1 < /dev/null &
echo $! > "$run/fastcgi.pid"
sed -e "s|@PORT@|$PORT|; s|@SITE@|$SITE|; s|@FASTCGI_PORT@|$fastcgi_port|" "$root/conf/nginx.conf" > "$run/nginx.conf"
nginx -p "$run/" -c "$run/nginx.conf"

url=http://127.0.0.1:$PORT/Preferences/SettingPrepaid.aspx
for try in $(seq 60); do curl -sf -o /dev/null "$url" && break; sleep 1; done
echo "$url"
