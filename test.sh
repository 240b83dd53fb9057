#!/usr/bin/env bash
# Builds the solution and runs every test project. Installs what the tests need itself.
set -euo pipefail
cd "$(dirname "$0")"
# The launcher (001) runs stop-services.sh through sudo, in its tests too.
command -v sudo >/dev/null || { apt-get update -qq && apt-get install -y -qq sudo; }
dotnet build draveza.sln
dotnet test draveza.sln --no-build
