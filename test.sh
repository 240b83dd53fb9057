#!/usr/bin/env bash
# Builds the solution and runs every test project. Installs what the tests need itself.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build draveza.sln
dotnet test draveza.sln --no-build
