#!/usr/bin/env bash
# Builds the library, the tests, the example and the stand-ins under stubs/, starts the stand-ins on
# 127.0.0.1 in the background, runs the tests under Mono, stops the stand-ins it started.
# The last line it prints is "N passed, N failed"; it exits non-zero when the build or a test fails.
set -u
cd "$(dirname "$0")"
export DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1
# The tests write dates into their own SQL as DateTime.ToString(): runs use the invariant culture (month/day/year).
export LANG=C.UTF-8 LC_ALL=C.UTF-8

work=$(mktemp -d)
pids=()
stop() {
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null; done
    wait 2>/dev/null
    rm -rf "$work"
}
trap stop EXIT

setting() { sed -n "s/.*key=\"$1\" value=\"\([^\"]*\)\".*/\1/p" src/web.config; }
wait_for() { # log file, text
    for _ in $(seq 1 60); do grep -q "$2" "$1" 2>/dev/null && return 0; sleep 0.5; done
    cat "$1"; return 1
}
fail() { echo "$1"; echo "0 passed, 0 failed"; exit 1; }

for project in stubs/SqlServer tests/GardeTro.Tests examples/GardeTro.Example; do
    [ -d "$project" ] || continue
    dotnet build "$project" -v quiet -nologo || fail "build failed: $project"
done

if [ -d stubs/SqlServer ]; then
    dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 14330 "$work/GardeTro.db" src/App_Data/GardeTro.sql > "$work/sql.log" 2>&1 &
    pids+=($!)
    wait_for "$work/sql.log" listening || fail "the SQL Server stand-in did not start"
fi

if [ -d stubs/smtp ]; then
    key=/usr/local/share/gardetro-smtp/localhost.key
    cert=/usr/local/share/ca-certificates/gardetro-smtp-localhost.crt
    if [ ! -f "$key" ] || [ ! -f "$cert" ]; then
        mkdir -p "$(dirname "$key")"
        openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost \
            -addext subjectAltName=DNS:localhost -keyout "$key" -out "$cert" 2>/dev/null || fail "no certificate for the SMTP stand-in"
        update-ca-certificates > /dev/null 2>&1 || fail "the SMTP stand-in's certificate could not be trusted"
    fi
    export GARDETRO_MAILDIR="$work/maildir"
    /usr/bin/python3 stubs/smtp/smtp_server.py "$GARDETRO_MAILDIR" "$(setting smtpEmail)" "$(setting smtpPass)" "$cert" "$key" > "$work/smtp.log" 2>&1 &
    pids+=($!)
    wait_for "$work/smtp.log" listening || fail "the SMTP stand-in did not start"
fi

dotnet test tests/GardeTro.Tests --no-build 2>&1 | tee "$work/test.log"
status=${PIPESTATUS[0]}
summary=$(grep -E "(Passed|Failed)! +- " "$work/test.log" | tail -n 1)
passed=$(echo "$summary" | sed -n 's/.*Passed: *\([0-9]*\).*/\1/p')
failed=$(echo "$summary" | sed -n 's/.*Failed: *\([0-9]*\).*/\1/p')
echo "${passed:-0} passed, ${failed:-0} failed"
[ "$status" -eq 0 ] && [ -n "$summary" ] && [ "${failed:-1}" -eq 0 ]
