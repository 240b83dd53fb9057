#!/bin/sh
# Stand-in for the kiosk's start_queue.sh, which would start the counter device queue server at.
# It only logs that to stdout and to static/logs/scripts.log under the root, then exits 0.
log="$(dirname "$0")/../../static/logs/scripts.log"
mkdir -p "$(dirname "$log")"
echo "$(date '+%F %T') start_queue.sh: would start the counter device queue server at $*" | tee -a "$log"
