#!/bin/sh
# Starts one program from its own output folder: ./run.sh 005_Chapter5 or ./run.sh 004_Chapter5/src/Chapter5
set -e
dir="$(cd "$(dirname "$0")" && pwd)/${1%/}/bin/Debug"
[ -d "$dir" ] || { echo "no build in $dir: run ./test.sh first" >&2; exit 2; }
cd "$dir"
shift
# Windows keep the client size their code gives them (Mono would otherwise rescale forms to its own font).
export MONO_MWF_SCALING=disable
exe=$(ls *.exe | head -n 1)
exec mono --debug "$exe" "$@"
