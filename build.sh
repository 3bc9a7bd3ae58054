#!/usr/bin/env bash
# Builds everything (the native host stand-in with gcc, then Enterprise.sln); `./build.sh test` also runs all tests.
set -e
cd "$(dirname "$0")"
if [ -f stubs/native/build.sh ]; then bash stubs/native/build.sh; fi
dotnet build Enterprise.sln -nologo -clp:ErrorsOnly
if [ "$1" = "test" ]; then
  MONO_IOMAP=all xvfb-run -a dotnet test Enterprise.sln --no-build -nologo
fi
