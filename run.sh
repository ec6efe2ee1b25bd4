#!/bin/bash
# Packs the WebGPU stand-in package, starts the holiday service stand-in on this machine and points
# the program at it, then runs the tests ("./run.sh test") or the program ("./run.sh").
set -e
cd "$(dirname "$0")"
dotnet pack stubs/WGPU -o stubs/packages -v q
dotnet build stubs/HolidayApi -v q
dotnet stubs/HolidayApi/bin/Debug/net10.0/HolidayApi.dll --urls http://127.0.0.1:5080 --Logging:LogLevel:Default=Warning &
trap "kill $!" EXIT
export HOLIDAY_API=http://127.0.0.1:5080/api/v3/
until (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; do sleep 1; done
if [ "$1" = test ]; then dotnet test tests; else dotnet run --project src; fi
