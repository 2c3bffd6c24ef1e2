# Shared steps of start.sh and test.sh: packages, build, MariaDB and the host (nginx + Mono FastCGI).
# Settings (environment): SITE (folder the web root is copied to), HTTP_PORT, HTTPS_PORT, FASTCGI_PORT.
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
SITE=${SITE:-site}
SITE_DIR="$ROOT/$SITE"
RUN_DIR="$ROOT/$SITE.run"
HTTP_PORT=${HTTP_PORT:-80}
HTTPS_PORT=${HTTPS_PORT:-443}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
export MONO_IOMAP=all
PACKAGES="mono-devel mono-fastcgi-server4 nginx-light libnginx-mod-http-perl ssl-cert mariadb-server slapd ldap-utils"

install_packages() {
	local missing=""
	for p in $PACKAGES; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
	if [ -n "$missing" ]; then
		echo "Installing:$missing"
		apt-get update -qq
		DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
		# Debian's own slapd service, if the install started it, would hold the stand-in's port.
		case "$missing" in *slapd*) service slapd stop >/dev/null 2>&1 || true;; esac
	fi
}

build() {
	dotnet build "$ROOT/Zendedex.slnx" -nologo -v q -clp:ErrorsOnly
}

start_mariadb() {
	if ! mysqladmin ping >/dev/null 2>&1; then
		service mariadb start >/dev/null || service mysql start >/dev/null
	fi
	for i in $(seq 1 30); do mysqladmin ping >/dev/null 2>&1 && return 0; sleep 1; done
	echo "MariaDB did not start" >&2; return 1
}

# create_database NAME USER PASSWORD: an empty database and a local user that owns it.
create_database() {
	mysql -e "CREATE DATABASE IF NOT EXISTS \`$1\`;
		CREATE USER IF NOT EXISTS '$2'@'localhost' IDENTIFIED BY '$3';
		CREATE USER IF NOT EXISTS '$2'@'127.0.0.1' IDENTIFIED BY '$3';
		GRANT ALL ON \`$1\`.* TO '$2'@'localhost';
		GRANT ALL ON \`$1\`.* TO '$2'@'127.0.0.1';"
}

# Copies the web root (without sources) to $SITE_DIR and adds a lower-case link for every name with capitals.
prepare_site() {
	mkdir -p "$SITE_DIR"
	(cd "$ROOT/Zendedex.ihawu.Web/src" && tar --exclude='*.cs' --exclude='./obj' -cf - .) | (cd "$SITE_DIR" && tar -xf -)
	find "$SITE_DIR" -depth -name '*[A-Z]*' ! -type l ! -path '*/Database/*' | while read -r path; do
		local lower
		lower="$(dirname "$path")/$(basename "$path" | tr 'A-Z' 'a-z')"
		[ -e "$lower" ] || ln -s "$(basename "$path")" "$lower"
	done
	# The update server stand-in is served by this host on its own port.
	[ "$HTTP_PORT" = 80 ] || sed -i "s|http://127.0.0.1/updates/|http://127.0.0.1:$HTTP_PORT/updates/|" "$SITE_DIR/web.config"
}

# The mail server stand-in: Python's SMTP debugging server on 127.0.0.1:25, printing each mail to $MAIL_LOG.
MAIL_LOG=/tmp/zendedex-mail.log
start_mail() {
	pgrep -f "smtpd -n -c DebuggingServer 127.0.0.1:25" >/dev/null && return 0
	(exec setsid python3 -u -W ignore -m smtpd -n -c DebuggingServer 127.0.0.1:25 >> "$MAIL_LOG" 2>&1 < /dev/null) &
	sleep 1
}

# The Active Directory stand-in: slapd on 127.0.0.1:389 with the schema and entries of stubs/ldap,
# loaded afresh whenever it starts; data and configuration in $LDAP_DIR.
LDAP_DIR=/tmp/zendedex-ldap
start_ldap() {
	pgrep -f "slapd -f $LDAP_DIR/slapd.conf" >/dev/null && return 0
	rm -rf "$LDAP_DIR" && mkdir -p "$LDAP_DIR"
	cp "$ROOT/stubs/ldap/directory.schema" "$LDAP_DIR/"
	sed "s|@DATA@|$LDAP_DIR|g" "$ROOT/stubs/ldap/slapd.conf" > "$LDAP_DIR/slapd.conf"
	slapadd -q -f "$LDAP_DIR/slapd.conf" -l "$ROOT/stubs/ldap/directory.ldif"
	slapd -f "$LDAP_DIR/slapd.conf" -h "ldap://127.0.0.1:389/"
}

stop_host() {
	# Any instance of this project on the same port gives way (its nginx.conf names the port).
	pgrep -af "nginx -c .*\.run/nginx.conf" | while read -r pid _ _ _ _ _ conf _; do
		grep -q "listen 127.0.0.1:$HTTP_PORT;" "$conf" 2>/dev/null && kill "$pid"
	done || true
	pkill -f "fastcgi-mono-server4.exe.*127.0.0.1:$FASTCGI_PORT" || true
	for i in $(seq 1 20); do
		pgrep -f "fastcgi-mono-server4.exe.*127.0.0.1:$FASTCGI_PORT" >/dev/null || (echo > "/dev/tcp/127.0.0.1/$HTTP_PORT") 2>/dev/null || (echo > "/dev/tcp/127.0.0.1/$FASTCGI_PORT") 2>/dev/null || break
		sleep 0.5
	done
	rm -f "$RUN_DIR/nginx.pid"
	return 0
}

start_host() {
	stop_host
	mkdir -p "$RUN_DIR"
	rm -rf "$RUN_DIR/updates" && cp -r "$ROOT/stubs/updates" "$RUN_DIR/updates"
	sed -e "s|@RUN@|$RUN_DIR|g" -e "s|@SITE@|$SITE_DIR|g" -e "s|@ROOT@|$ROOT|g" \
		-e "s|@HTTP_PORT@|$HTTP_PORT|g" -e "s|@HTTPS_PORT@|$HTTPS_PORT|g" -e "s|@FASTCGI_PORT@|$FASTCGI_PORT|g" \
		"$ROOT/scripts/nginx.conf" > "$RUN_DIR/nginx.conf"
	(cd "$SITE_DIR"; exec setsid fastcgi-mono-server4 --applications=/:"$SITE_DIR" \
		--socket=tcp:127.0.0.1:"$FASTCGI_PORT" > "$RUN_DIR/fastcgi.log" 2>&1 < /dev/null) &
	nginx -c "$RUN_DIR/nginx.conf" -p "$RUN_DIR"
	for i in $(seq 1 60); do
		[ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$HTTP_PORT/")" != 502 ] && return 0; sleep 1
	done
	echo "The site did not answer; see $RUN_DIR" >&2; return 1
}
