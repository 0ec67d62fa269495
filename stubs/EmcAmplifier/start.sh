#!/bin/bash
# Starts the stand-in for the EMC RF benchtop amplifier (a device): a socat pty pair whose program
# side is ${EMC_TTY:-/dev/ttyUSB0} (stands in for the FT232 USB-serial port) and the stand-in program
# (mono EmcAmplifier.exe) on TCP 127.0.0.1:${EMC_PORT:-5100} and on the device side of the pair.
#   start.sh               foreground; Ctrl-C stops everything
#   start.sh --background  returns once it answers; pids in ${EMC_RUN:-/tmp/emcAmplifier}/pids
#   start.sh --stop        stops what --background started
# Programs that open the serial port under Mono need LD_PRELOAD=<this folder>/bin/ptyshim.so (printed).
set -e
here="$(cd "$(dirname "$0")" && pwd)"
port=${EMC_PORT:-5100}
tty=${EMC_TTY:-/dev/ttyUSB0}
run=${EMC_RUN:-/tmp/emcAmplifier}
dev=${EMC_DEV:-$run/device-side}
shim="$here/bin/ptyshim.so"
exe="$here/bin/Debug/net48/EmcAmplifier.exe"
mkdir -p "$run"

alive() { local s; s=$(ps -o stat= -p "$1") && [ "${s#Z}" = "$s" ]; }  # a zombie counts as gone
stop() {
  [ -f "$run/pids" ] || return 0
  for p in $(cat "$run/pids"); do kill "$p" 2>/dev/null || true; done
  for p in $(cat "$run/pids"); do for i in $(seq 50); do alive "$p" || break; sleep 0.1; done; done
  rm -f "$run/pids"
}
if [ "$1" = "--stop" ]; then stop; exit 0; fi

[ "$shim" -nt "$here/ptyshim.c" ] || { mkdir -p "$here/bin"; gcc -shared -fPIC -o "$shim" "$here/ptyshim.c" -ldl; }
[ -f "$exe" ] || dotnet build "$here/EmcAmplifier.csproj" -nologo -v q
for l in "$tty" "$dev"; do  # a link to a live pty is another stand-in's; a dangling one is stale
  if [ -e "$l" ]; then echo "$l exists (a device or a running stand-in); set EMC_TTY/EMC_RUN" >&2; exit 1; fi
  rm -f "$l"
done

socat pty,raw,echo=0,link="$tty" pty,raw,echo=0,link="$dev" >"$run/socat.log" 2>&1 &
socat_pid=$!
for i in $(seq 50); do [ -e "$tty" ] && [ -e "$dev" ] && break; sleep 0.1; done
[ -e "$tty" ] && [ -e "$dev" ] || { echo "socat did not make $tty and $dev" >&2; kill $socat_pid; exit 1; }
mono "$exe" "$port" "$dev" >"$run/amplifier.log" 2>&1 &
mono_pid=$!
echo "$socat_pid $mono_pid" > "$run/pids"
for i in $(seq 100); do grep -q "^EmcAmplifier stand-in" "$run/amplifier.log" && break; alive $mono_pid || break; sleep 0.1; done
grep -q "^EmcAmplifier stand-in" "$run/amplifier.log" || { cat "$run/amplifier.log" >&2; stop; exit 1; }
echo "EMC amplifier stand-in: TCP 127.0.0.1:$port, serial $tty (device side $dev)"
echo "LD_PRELOAD=$shim"
[ "$1" = "--background" ] && exit 0
trap 'stop' EXIT INT TERM
tail -n +2 -f "$run/amplifier.log" --pid=$mono_pid &
wait $mono_pid
