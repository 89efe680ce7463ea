#!/bin/bash
# Starts the project's OpenLDAP directory on 127.0.0.1:3890 from slapd.conf and directory.ldif.
# Its data lives under the temp folder; it does nothing when its slapd is already running.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
data="${TMPDIR:-/tmp}/welvarix-ldap"
answers() { ldapsearch -x -H ldap://127.0.0.1:3890 -b "dc=welvarix,dc=com" -s base >/dev/null 2>&1; }
if answers; then
    exit 0
fi
rm -rf "$data"
mkdir -p "$data/db"
sed "s|@DATA@|$data|g" "$here/slapd.conf" > "$data/slapd.conf"
/usr/sbin/slapadd -q -f "$data/slapd.conf" -l "$here/directory.ldif"
/usr/sbin/slapd -f "$data/slapd.conf" -h "ldap://127.0.0.1:3890/"
for i in $(seq 50); do
    answers && exit 0
    sleep 0.1
done
echo "slapd did not answer on 127.0.0.1:3890" >&2
exit 1
