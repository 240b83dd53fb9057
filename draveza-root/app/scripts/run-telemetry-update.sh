#!/bin/sh
# Stand-in for the kiosk's run-telemetry-update.sh, which would update the telemetry service.
# It only logs that to stdout and to static/logs/scripts.log under the root, then exits 0.
log="$(dirname "$0")/../../static/logs/scripts.log"
mkdir -p "$(dirname "$log")"
echo "$(date '+%F %T') run-telemetry-update.sh: would update the telemetry service $*" | tee -a "$log"
