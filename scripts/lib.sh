# Shared by scripts/test.sh and scripts/start.sh (sourced, not run).
# Installs what is missing, starts a private PostgreSQL cluster and Xvfb,
# and stops what it started when the calling script exits.

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
export DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1

_cleanup_steps=()

cleanup() {
    set +e
    local i
    for ((i = ${#_cleanup_steps[@]} - 1; i >= 0; i--)); do
        eval "${_cleanup_steps[$i]}"
    done
    _cleanup_steps=()
}
trap cleanup EXIT
trap 'exit 130' INT
trap 'exit 143' TERM

as_root() {
    if [ "$(id -u)" = 0 ]; then "$@"
    elif command -v sudo >/dev/null; then sudo "$@"
    else echo "error: need root for: $*" >&2; return 1
    fi
}

# PostgreSQL refuses to run as root: run its tools as the postgres user then.
as_pg() {
    if [ "$(id -u)" = 0 ]; then (cd / && runuser -u postgres -- "$@")
    else "$@"
    fi
}

# hand a folder to the postgres user (when we are root)
pg_own() {
    [ "$(id -u)" != 0 ] || chown -R postgres:postgres "$@"
}

pg_bindir() {
    ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1
}

ensure_packages() {
    local bin
    bin="$(pg_bindir)"
    if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null \
        || [ -z "$bin" ] || [ ! -x "$bin/initdb" ]; then
        as_root apt-get update
        as_root env DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb postgresql
    fi
    if ! command -v dotnet >/dev/null; then
        echo "error: the .NET SDK (dotnet) is not on PATH" >&2
        return 1
    fi
}

port_busy() {
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null
}

start_db() {
    local bin port pgdata sockdir pid i
    bin="$(pg_bindir)"
    port="${EXAM_PGPORT:-55432}"

    pgdata="$ROOT/.pgdata"
    mkdir -p "$pgdata" && chmod 700 "$pgdata" && pg_own "$pgdata"
    if ! as_pg test -w "$pgdata"; then
        # the postgres user cannot reach the checkout: use a throw-away folder
        rmdir "$pgdata" 2>/dev/null || true
        pgdata="$(mktemp -d /tmp/exam-pgdata.XXXXXX)" && pg_own "$pgdata"
        _cleanup_steps+=("rm -rf '$pgdata'")
    fi
    sockdir="$(mktemp -d /tmp/exam-pgsock.XXXXXX)" && pg_own "$sockdir"
    _cleanup_steps+=("rm -rf '$sockdir'")

    if [ ! -f "$pgdata/PG_VERSION" ]; then
        as_pg "$bin/initdb" -D "$pgdata" -U postgres --encoding=UTF8 --locale=C.UTF-8 \
            --auth-local=trust --auth-host=scram-sha-256 >/dev/null
    fi
    # a server left running from our own data folder is stopped; others are left alone
    if as_pg "$bin/pg_ctl" -D "$pgdata" status >/dev/null 2>&1; then
        local oldsock
        oldsock="$(sed -n 5p "$pgdata/postmaster.pid")"
        as_pg "$bin/pg_ctl" -D "$pgdata" stop -m fast -w >/dev/null
        case "$oldsock" in /tmp/exam-pgsock.*) rm -rf "$oldsock" ;; esac
    fi
    while port_busy "$port"; do port=$((port + 1)); done

    # postgres runs as a child of this shell (not daemonized by pg_ctl), so it is reaped
    as_pg "$bin/postgres" -D "$pgdata" -p "$port" -k "$sockdir" \
        -c listen_addresses=127.0.0.1 >>"$pgdata/server.log" 2>&1 &
    pid=$!
    _cleanup_steps+=("as_pg '$bin/pg_ctl' -D '$pgdata' stop -m fast -w >/dev/null; wait $pid")
    for i in $(seq 600); do
        "$bin/pg_isready" -q -h 127.0.0.1 -p "$port" && break
        kill -0 "$pid" 2>/dev/null || { tail "$pgdata/server.log" >&2; echo "error: PostgreSQL did not start" >&2; return 1; }
        sleep 0.1
    done

    as_pg "$bin/psql" -h "$sockdir" -p "$port" -U postgres -d postgres -q -v ON_ERROR_STOP=1 <<'SQL'
SET client_min_messages = warning;
DO $$ BEGIN
  IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'exam') THEN
    CREATE ROLE exam LOGIN SUPERUSER PASSWORD 'exam';
  ELSE
    ALTER ROLE exam LOGIN SUPERUSER PASSWORD 'exam';
  END IF;
END $$;
DROP DATABASE IF EXISTS exam WITH (FORCE);
CREATE DATABASE exam OWNER exam;
SQL
    local f
    for f in "$ROOT/db/schema.sql" "$ROOT/db/seed.sql"; do
        PGPASSWORD=exam "$bin/psql" -h 127.0.0.1 -p "$port" -U exam -d exam -q -v ON_ERROR_STOP=1 -f "$f"
    done

    export EXAM_PGPORT="$port"
    export EXAM_CONNECTION="Host=127.0.0.1;Port=$port;Database=exam;Username=exam;Password=exam"
    echo "PostgreSQL: 127.0.0.1:$port (data $pgdata)"
}

display_usable() {
    [ -n "${DISPLAY:-}" ] || return 1
    if command -v xdpyinfo >/dev/null; then
        xdpyinfo >/dev/null 2>&1
    else
        local n="${DISPLAY#*:}"
        [ -S "/tmp/.X11-unix/X${n%%.*}" ]
    fi
}

start_xvfb() {
    display_usable && return 0
    local n=99 pid i
    while [ -e "/tmp/.X$n-lock" ] || [ -e "/tmp/.X11-unix/X$n" ]; do n=$((n + 1)); done
    Xvfb ":$n" -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
    pid=$!
    _cleanup_steps+=("kill $pid 2>/dev/null; wait $pid 2>/dev/null")
    for i in $(seq 100); do
        [ -S "/tmp/.X11-unix/X$n" ] && break
        kill -0 "$pid" 2>/dev/null || { echo "error: Xvfb :$n did not start" >&2; return 1; }
        sleep 0.1
    done
    export DISPLAY=":$n"
    echo "Xvfb: DISPLAY=$DISPLAY"
}
