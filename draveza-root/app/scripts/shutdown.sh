#!/bin/sh
# Stand-in for the kiosk's shutdown.sh, which would power the machine off.
# It only logs that to stdout and to static/logs/scripts.log under the root, then exits 0.
log="$(dirname "$0")/../../static/logs/scripts.log"
mkdir -p "$(dirname "$log")"
echo "$(date '+%F %T') shutdown.sh: would power the machine off $*" | tee -a "$log"
