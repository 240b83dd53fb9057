#!/bin/sh
# Stand-in for the kiosk's start-services.sh, which would start the service containers (docker compose up).
# It only logs that to stdout and to static/logs/scripts.log under the root, then exits 0.
log="$(dirname "$0")/../../static/logs/scripts.log"
mkdir -p "$(dirname "$log")"
echo "$(date '+%F %T') start-services.sh: would start the service containers (docker compose up) $*" | tee -a "$log"
