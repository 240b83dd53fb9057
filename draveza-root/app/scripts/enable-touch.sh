#!/bin/sh
# Stand-in for the kiosk's enable-touch.sh, which would enable the touch screen.
# It only logs that to stdout and to static/logs/scripts.log under the root, then exits 0.
log="$(dirname "$0")/../../static/logs/scripts.log"
mkdir -p "$(dirname "$log")"
echo "$(date '+%F %T') enable-touch.sh: would enable the touch screen $*" | tee -a "$log"
