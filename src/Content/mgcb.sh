#!/bin/sh
# Runs the dotnet-mgcb local tool (.config/dotnet-tools.json) for the content build.
# MGCB converts audio with programs named mgcb-ffmpeg and mgcb-ffprobe: Debian's ffmpeg
# under those names, as links in obj/, comes first on PATH.
set -e
dir=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$dir/obj/ffmpeg"
ln -sf "$(command -v ffmpeg)" "$dir/obj/ffmpeg/mgcb-ffmpeg"
ln -sf "$(command -v ffprobe)" "$dir/obj/ffmpeg/mgcb-ffprobe"
cd "$dir"
dotnet tool restore >/dev/null
PATH="$dir/obj/ffmpeg:$PATH" exec dotnet mgcb "$@"
