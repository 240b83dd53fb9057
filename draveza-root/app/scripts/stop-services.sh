#!/bin/sh
# Stand-in for the kiosk's stop-services.sh, which would stop the service containers (docker compose down).
# It only logs that to stdout and to static/logs/scripts.log under the root, then exits 0.
log="$(dirname "$0")/../../static/logs/scripts.log"
mkdir -p "$(dirname "$log")"
echo "$(date '+%F %T') stop-services.sh: would stop the service containers (docker compose down) $*" | tee -a "$log"
