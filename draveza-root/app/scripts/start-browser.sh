#!/bin/sh
# Stand-in for the kiosk's start-browser.sh, which would start the kiosk browser on the UI.
# It only logs that to stdout and to static/logs/scripts.log under the root, then exits 0.
log="$(dirname "$0")/../../static/logs/scripts.log"
mkdir -p "$(dirname "$log")"
echo "$(date '+%F %T') start-browser.sh: would start the kiosk browser on the UI $*" | tee -a "$log"
