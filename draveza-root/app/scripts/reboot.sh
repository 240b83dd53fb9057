#!/bin/sh
# Stand-in for the kiosk's reboot.sh, which would reboot the machine.
# It only logs that to stdout and to static/logs/scripts.log under the root, then exits 0.
log="$(dirname "$0")/../../static/logs/scripts.log"
mkdir -p "$(dirname "$log")"
echo "$(date '+%F %T') reboot.sh: would reboot the machine $*" | tee -a "$log"
