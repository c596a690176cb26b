#!/usr/bin/env bash
# Builds, starts and tests the suite on this machine (see README.md).
#   ./run.sh listen|rules|load|sales|chat   start that program in run/NAME/
#   ./run.sh test                           build everything and run the tests
set -eu
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN="$ROOT/run"
XUNIT="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all

build() {
	dotnet build "$ROOT/fleet.sln" -v q -nologo
}

# True when an X server answers on $DISPLAY's local socket.
xalive() {
	local n=${DISPLAY#*:}
	python3 -c 'import socket, sys; socket.socket(socket.AF_UNIX).connect(sys.argv[1])' "/tmp/.X11-unix/X${n%%.*}" 2>/dev/null
}

# Uses $DISPLAY when a server answers there, else Xvfb on :99, started (over a stale lock) and waited for.
display() {
	local i
	if [ -n "${DISPLAY:-}" ] && xalive; then return 0; fi
	export DISPLAY=:99
	if ! xalive; then
		rm -f /tmp/.X99-lock /tmp/.X11-unix/X99
		mkdir -p "$RUN"
		Xvfb :99 -screen 0 1280x1024x24 -nolisten tcp >"$RUN/xvfb.log" 2>&1 &
		for i in $(seq 60); do
			xalive && return 0
			sleep 0.5
		done
		cat "$RUN/xvfb.log" >&2
		echo "Xvfb did not start on :99" >&2
		return 1
	fi
}

# Starts the fleet stand-in on the port server.txt names, with the example data, unless it runs.
fleet() {
	local port
	port=$(cut -f2 "$ROOT/listen/server.txt" | head -n 1 | cut -d: -f2)
	if ! (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
		mkdir -p "$RUN"
		nohup mono "$ROOT/stubs/FleetServer/bin/Debug/net48/FleetServer.exe" "$port" >"$RUN/fleet.log" 2>&1 &
		sleep 2
	fi
}

# Starts a local MariaDB on 127.0.0.1:3306 (data in run/mariadb) unless one runs, and makes sure
# it has the database rapoarte with load's tables and the user load (password load).
db() {
	local sock="$RUN/mariadb.sock" i
	if ! (exec 3<>/dev/tcp/127.0.0.1/3306) 2>/dev/null; then
		if [ ! -d "$RUN/mariadb/mysql" ]; then
			mkdir -p "$RUN/mariadb"
			mariadb-install-db --user=root --datadir="$RUN/mariadb" >"$RUN/mariadb.log" 2>&1
		fi
		nohup mariadbd --user=root --datadir="$RUN/mariadb" --socket="$sock" --bind-address=127.0.0.1 --port=3306 >>"$RUN/mariadb.log" 2>&1 &
		for i in $(seq 30); do
			(exec 3<>/dev/tcp/127.0.0.1/3306) 2>/dev/null && break
			sleep 1
		done
	fi
	[ -S "$sock" ] || sock=/run/mysqld/mysqld.sock
	{
		echo "CREATE DATABASE IF NOT EXISTS rapoarte;"
		echo "CREATE USER IF NOT EXISTS 'load'@'localhost' IDENTIFIED BY 'load';"
		echo "CREATE USER IF NOT EXISTS 'load'@'127.0.0.1' IDENTIFIED BY 'load';"
		echo "GRANT ALL PRIVILEGES ON *.* TO 'load'@'localhost', 'load'@'127.0.0.1';"
		echo "USE rapoarte;"
		cat "$ROOT/load/schema.sql"
	} | mariadb --socket="$sock" -u root
}

program() {
	local name=$1 dir
	dir="$ROOT/$name"
	[ -f "$dir/bin/Debug/net48/$name.exe" ] || build
	mkdir -p "$RUN/$name/temp"
	[ ! -f "$dir/server.txt" ] || cp "$dir/server.txt" "$RUN/$name/"
	if [ "$name" = load ]; then
		db
		mkdir -p "$RUN/load/conflicte/temp"
	else
		fleet
	fi
	display
	cd "$RUN/$name"
	exec mono "$dir/bin/Debug/net48/$name.exe"
}

tests() {
	build
	db
	display
	cd "$ROOT/tests/bin/Debug/net48"
	local out rc=0
	out=$(mono "$XUNIT" Tests.dll -noshadow 2>&1) || rc=$?
	echo "$out"
	local line total failed errors skipped
	line=$(echo "$out" | grep -E 'Total: [0-9]+' | tail -n 1)
	total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
	failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
	errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
	skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
	total=${total:-0}; failed=$(( ${failed:-0} + ${errors:-0} )); skipped=${skipped:-0}
	echo "$(( total - failed - skipped )) passed, $failed failed, $skipped skipped"
	[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
}

case "${1:-}" in
	listen|rules|load|sales|chat) program "$1" ;;
	test) tests ;;
	*) echo "usage: $0 listen|rules|load|sales|chat|test" >&2; exit 2 ;;
esac
