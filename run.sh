#!/usr/bin/env bash
# ./run.sh start: builds the module and the host stand-ins, puts the site together in site/,
# starts PostgreSQL (applying the schema), fastcgi-mono-server4 and nginx, and prints the URL.
# ./run.sh test: does the same on a new site and database, then runs the tests against it.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
SITE=$ROOT/site
MODULE=$SITE/DesktopModules/AnythingSlider
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
export SITE_URL=http://127.0.0.1:$PORT SITE_DIR=$SITE

build() {
    dotnet build src/AnythingSlider.csproj -c Release -o build/bin -nologo -v q
    npm install --no-audit --no-fund --silent
    mkdir -p "$SITE/bin" "$MODULE/JS" "$SITE/Resources/Shared/Scripts/jquery"
    cp -r stubs/site/. "$SITE/"
    cp build/bin/*.dll "$SITE/bin/"
    (cd src && cp -r --parents *.ascx *.dnn *.SqlDataProvider App_LocalResources Themes "$MODULE/")
    cp stubs/js/*.js "$MODULE/JS/"
    cp node_modules/jquery/dist/jquery.min.js "$MODULE/JS/jquery.min.js"
    cp node_modules/jquery/dist/jquery.min.js "$SITE/Resources/Shared/Scripts/jquery/jquery.min.js"
    cp node_modules/jquery.easing/jquery.easing.js "$MODULE/JS/jquery.easing.1.2.js"
    cp node_modules/swfobject/index.js "$MODULE/JS/swfobject.js"
}

database() {
    pg_ctlcluster 15 main start 2>/dev/null || true
    su postgres -c "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname = 'dnn'\"" | grep -q 1 \
        || su postgres -c "psql -qc \"CREATE ROLE dnn LOGIN PASSWORD 'dnn'\""
    [ "${1:-}" = new ] && su postgres -c "dropdb --if-exists --force dnn"
    su postgres -c "psql -qtAc \"SELECT 1 FROM pg_database WHERE datname = 'dnn'\"" | grep -q 1 \
        || su postgres -c "createdb -O dnn dnn"
    # As the host's installer does: the data provider's owner and qualifier go into the script.
    sed 's/{databaseOwner}/dbo./g; s/{objectQualifier}//g' src/*.SqlDataProvider \
        | PGPASSWORD=dnn psql -q -h 127.0.0.1 -U dnn -d dnn -v ON_ERROR_STOP=1 -f stubs/host.sql -f -
}

serve() {
    pkill -f fastcgi-mono-server4 || true
    [ -f build/nginx.pid ] && nginx -c "$ROOT/build/nginx.conf" -s stop 2>/dev/null || true
    MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FASTCGI_PORT \
        > build/fastcgi.log 2>&1 &
    cat > build/nginx.conf <<CONF
pid $ROOT/build/nginx.pid;
error_log $ROOT/build/nginx-error.log;
events {}
http {
    include /etc/nginx/mime.types;
    access_log off;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location = / { return 302 /Default.aspx?tabid=1; }
        location ~ \.(aspx|ascx|asmx|axd)$ {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
        location ~* (\.(dll|cs|config|resx|dnn|txt|SqlDataProvider)$|/bin/|/App_) { return 404; }
    }
}
CONF
    nginx -c "$ROOT/build/nginx.conf"
    for _ in $(seq 120); do
        curl -sf -o /dev/null "$SITE_URL/Default.aspx?ctl=none" && return 0
        sleep 1
    done
    echo "the site did not answer; see build/fastcgi.log" >&2
    return 1
}

case "${1:-}" in
    start)
        build
        database
        serve
        echo "The slider: $SITE_URL/Default.aspx?tabid=1"
        ;;
    test)
        rm -rf "$SITE"
        build
        database new
        serve
        dotnet test tests/Tests.csproj -nologo
        ;;
    *)
        echo "usage: $0 start|test" >&2
        exit 2
        ;;
esac
