#!/bin/bash
# Builds everything and runs all tests under Mono (inside Xvfb: some tests open forms).
set -e
cd "$(dirname "$0")"
dotnet build Amplifier.slnx -nologo -v q
export MONO_IOMAP=all
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -parallel none
