#!/usr/bin/env bash
# Builds the solution and runs every test project. Installs what the tests need itself.
set -euo pipefail
cd "$(dirname "$0")"
# The launcher (001) runs stop-services.sh through sudo, in its tests too.
command -v sudo >/dev/null || { apt-get update -qq && apt-get install -y -qq sudo; }
# The kiosk's browser tests drive Debian's chromium through chromedriver.
{ command -v chromium && command -v chromedriver; } >/dev/null || { apt-get update -qq && apt-get install -y -qq chromium chromium-driver; }
dotnet build draveza.sln
# The kiosk tests start the published kiosk (its static web assets are served from its wwwroot).
dotnet publish 007_ServiceUI/ServiceUI.csproj -o out/kiosk
mkdir -p /draveza/simulator
# One test project at a time: the kiosk and the launcher tests use the fixed port 80.
dotnet test draveza.sln --no-build -m:1
