# Sourced by start.sh and test.sh: builds the program and starts its stand-ins (see README).
# The modem stand-in serves on 127.0.0.1 port $ACEWATCHER_MODEM_PORT (17011); the vendor site on
# 127.0.0.1 port 443 over HTTPS, reached as www.modemvendor.example through a line in /etc/hosts,
# with a certificate made once for this user and added to Mono's trust store of this user.
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
OUT=$ROOT/AceWatcher/bin/Debug/net48
export LD_LIBRARY_PATH=$OUT${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}
export ALVALIO_SERVER=$OUT/AlvaLioServer.dll
export MONO_IOMAP=all
export VENDORSITE_PEM=$HOME/.config/acewatcher/vendorsite.pem

build() {
    dotnet build "$ROOT/AceWatcher.slnx" -v q -nologo "$@" || return 1
    gcc -shared -fPIC -o "$OUT/libole32.so" "$ROOT/stubs/ole32/ole32.c"
}

# The vendor site's name goes to this machine.
add_hosts_line() {
    grep -q 'www\.modemvendor\.example' /etc/hosts || echo '127.0.0.1 www.modemvendor.example' >> /etc/hosts
}

# The vendor site's certificate and key, made once for this user, and the certificate in Mono's
# trust store of this user (a file named by its subject hash, as Mono reads it).
site_certificate() {
    if [ ! -f "$VENDORSITE_PEM" ]; then
        mkdir -p "$(dirname "$VENDORSITE_PEM")"
        openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=www.modemvendor.example \
            -addext subjectAltName=DNS:www.modemvendor.example -keyout "$VENDORSITE_PEM" -out "$VENDORSITE_PEM.crt" 2>/dev/null || return 1
        cat "$VENDORSITE_PEM.crt" >> "$VENDORSITE_PEM"
    fi
    local trust=$HOME/.config/.mono/new-certs/Trust
    mkdir -p "$trust"
    cp "$VENDORSITE_PEM.crt" "$trust/$(openssl x509 -noout -subject_hash -in "$VENDORSITE_PEM.crt").0"
}

# A display: the one given, or a new Xvfb.
ensure_display() {
    if [ -z "$DISPLAY" ]; then
        local n=97
        while [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done
        export DISPLAY=:$n
        Xvfb :$n -screen 0 1280x800x24 >/dev/null 2>&1 &
        sleep 2
    fi
}

stop_stand_ins() {
    for pid in "$OUT"/run/*.pid; do [ -f "$pid" ] && { kill "$(cat "$pid")" 2>/dev/null || true; }; rm -f "$pid"; done
    return 0
}

# Stand-ins that an earlier start left running are stopped first.
start_stand_ins() {
    stop_stand_ins
    mkdir -p "$OUT/run"
    [ -f "$OUT/run/modem-state.txt" ] || cp "$ROOT/stubs/modem-state.txt" "$OUT/run/modem-state.txt"
    mono "$ROOT/stubs/Modem/bin/Debug/net48/Modem.exe" "$OUT/run/modem-state.txt" > "$OUT/run/modem.log" 2>&1 &
    echo $! > "$OUT/run/modem.pid"
    add_hosts_line
    site_certificate
    python3 "$ROOT/stubs/vendorsite.py" "$ROOT/stubs/vendorsite" "$VENDORSITE_PEM" > "$OUT/run/vendorsite.log" 2>&1 &
    echo $! > "$OUT/run/vendorsite.pid"
    sleep 1
}
