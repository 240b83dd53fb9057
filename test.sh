#!/usr/bin/env bash
# Builds the solution and runs every test project. Installs what the tests need itself.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build draveza.sln
# The kiosk tests start the published kiosk (its static web assets are served from its wwwroot).
dotnet publish 007_ServiceUI/ServiceUI.csproj -o out/kiosk
mkdir -p /draveza/simulator
dotnet test draveza.sln --no-build
