#!/usr/bin/env bash
# Builds and starts AlvaVex with the stand-ins from stubs/: the licence server stand-in runs in the
# background until the program ends, and the SQL Server stand-in gets the instance .\SQLEXPRESS.
# Without a display the program runs under Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build -v q -nologo >/dev/null
mkdir -p "${SQLSERVER_ERSATZ_ORDNER:-$HOME/.sqlserver-ersatz}/SQLEXPRESS"
mono stubs/LizenzServer/bin/Debug/net48/LizenzServer.exe &
lizenzserver=$!
trap 'kill $lizenzserver' EXIT
sleep 1
if [ -n "${DISPLAY:-}" ]; then
  mono src/bin/Debug/net48/AlvaVex.exe
else
  xvfb-run -a mono src/bin/Debug/net48/AlvaVex.exe
fi
