#!/usr/bin/env bash
# Starts the web app: MariaDB, the directory (slapd) and mail stand-ins, Mono FastCGI and nginx on http://127.0.0.1/ and https://127.0.0.1/.
# Installs what is missing and builds first. Safe to run again: it restarts the host and keeps the site.
set -eo pipefail
. "$(dirname "$0")/scripts/common.sh"
install_packages
build
start_mariadb
start_ldap
start_mail
create_database "${DB_NAME:-zendedex}" "${DB_USER:-zendedex}" "${DB_PASSWORD:-zendedex}"
prepare_site
start_host
echo "Zendedex runs at http://127.0.0.1:$HTTP_PORT/ and https://127.0.0.1:$HTTPS_PORT/"
echo "Database for the installer: host 127.0.0.1, database ${DB_NAME:-zendedex}, user ${DB_USER:-zendedex}, password ${DB_PASSWORD:-zendedex}"
echo "Mails (SMTP server 127.0.0.1) are written to $MAIL_LOG"
