#!/bin/bash
# Builds everything and runs all tests under Mono (inside Xvfb: some tests open forms), with the
# device stand-in (stubs/EmcAmplifier) running; it is stopped afterwards, also on failure.
set -e
cd "$(dirname "$0")"
dotnet build Amplifier.slnx -nologo -v q
export MONO_IOMAP=all
# The stand-in's serial port (EMC_TTY) and TCP port (EMC_PORT): free ones unless given.
if [ -z "$EMC_TTY" ]; then n=0; while [ -e /dev/ttyUSB$n ]; do n=$((n + 1)); done; export EMC_TTY=/dev/ttyUSB$n; fi
export EMC_PORT=${EMC_PORT:-$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')}
export EMC_RUN=$(mktemp -d /tmp/emcAmplifier.XXXXXX)
trap 'stubs/EmcAmplifier/start.sh --stop; rm -rf "$EMC_RUN"' EXIT
stubs/EmcAmplifier/start.sh --background
xvfb-run -a env LD_PRELOAD="$PWD/stubs/EmcAmplifier/bin/ptyshim.so" \
  mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll -parallel none
