#!/usr/bin/env bash
# Builds everything and runs all tests.
set -eu
cd "$(dirname "$0")"
export LANG=C.UTF-8
dotnet build 001_MyButton/MyButton.csproj -v q -nologo
dotnet build 002_Solnerel/Solnerel.csproj -v q -nologo
dotnet test tests/Solnerel.Tests/Solnerel.Tests.csproj -nologo
