#!/bin/bash
# Starts ZaldaTor with the given options, under Xvfb when no display is set. With a data source other than
# local (productive is the default) and outside batch mode, the Watchdog24 stand-in of stubs/wds24 is started
# beside the program (user and password from WDS24_USER / WDS24_PASSWORD, transactions in WDS24_DATA).
set -e
here="$(cd "$(dirname "$0")" && pwd)"
"$here/scripts/setup.sh"
[ -f "$here/bin/ZaldaTor.exe" ] || dotnet build "$here/ZaldaTor.csproj" -nologo -v q -clp:ErrorsOnly

source="productive"
batch=""
args=("$@")
for ((i = 0; i < ${#args[@]}; i++)); do
    case "${args[$i]}" in
        -s|--data-source) source="${args[$((i + 1))]}" ;;
        -b|--batch-mode) batch=1 ;;
    esac
done
if [ "$source" != "local" ] && [ -z "$batch" ]; then
    python3 "$here/stubs/wds24/wds24_server.py" --port 8024 --user "${WDS24_USER:-demo}" \
        --password "${WDS24_PASSWORD:-demo}" --data "${WDS24_DATA:-$HOME/.zaldator-wds24}" &
    server=$!
    trap 'kill $server 2> /dev/null' EXIT
fi

if [ -n "$DISPLAY" ]; then
    mono "$here/bin/ZaldaTor.exe" "$@"
else
    xvfb-run -a -s "-screen 0 2400x1400x24" mono "$here/bin/ZaldaTor.exe" "$@"
fi
