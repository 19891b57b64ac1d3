#!/usr/bin/env bash
# Starts one of the programs from bin/ under Mono: ./run.sh NAME [args...]
# Starts the shop server stand-in on 127.0.0.1:$SHOP_PORT first when nothing listens there.
set -u
here="$(cd "$(dirname "$0")" && pwd)"
name="$1"; shift
port="${SHOP_PORT:-18080}"
if [ -z "${NO_SHOP:-}" ] && ! (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
  nohup mono "$here/bin/ShopServer.exe" "$port" "$here/stubs/ShopServer/data" > "${TMPDIR:-/tmp}/shopserver.log" 2>&1 &
  for i in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
fi
cd "$here/bin"
export MONO_IOMAP=all
mono "$name.exe" "$@"
code=$?
echo "$name exit code: $code" >&2
exit $code
