#!/usr/bin/env bash
# Builds everything, starts MariaDB, the directory and mail stand-ins and a fresh test site (folder site-test, database
# zendedex_test) as the start command does, and runs the xunit tests under Mono; the installer's test
# installs the site that the later page tests share.
# Closing line: "N passed, N failed"; the exit code is non-zero on any failure.
set -eo pipefail
export SITE=${SITE:-site-test}
. "$(dirname "$0")/scripts/common.sh"
install_packages
build
start_mariadb
start_ldap
export TEST_DB_NAME=${TEST_DB_NAME:-zendedex_test} TEST_DB_USER=${TEST_DB_USER:-zendedex_test} TEST_DB_PASSWORD=${TEST_DB_PASSWORD:-zendedex_test_password}
mysql -e "DROP DATABASE IF EXISTS \`$TEST_DB_NAME\`; DROP USER IF EXISTS '$TEST_DB_USER'@'localhost', '$TEST_DB_USER'@'127.0.0.1'"
create_database "$TEST_DB_NAME" "$TEST_DB_USER" "$TEST_DB_PASSWORD"
start_mail
stop_host
rm -rf "$SITE_DIR" "$RUN_DIR"
prepare_site
start_host
export TEST_SITE_URL="http://127.0.0.1:$HTTP_PORT/" TEST_SITE_DIR="$SITE_DIR" TEST_RUN_DIR="$RUN_DIR" TEST_MAIL_LOG="$MAIL_LOG"
RESULTS="$RUN_DIR/results.xml"
set +e
mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
	"$ROOT/tests/bin/Debug/net48/Zendedex.Tests.dll" -noshadow -parallel none -xml "$RESULTS" "$@"
set -e
python3 - "$RESULTS" <<'PY'
import sys, xml.etree.ElementTree as ET
tests = ET.parse(sys.argv[1]).getroot().iter("test")
results = [t.get("result") for t in tests]
passed, failed = results.count("Pass"), len(results) - results.count("Pass") - results.count("Skip")
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed or not results else 0)
PY
