#!/usr/bin/env bash
# Installs what the program needs from Debian's packages (run once, as root).
set -euo pipefail
apt-get update -qq
DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel mono-fastcgi-server4 nginx-light postgresql curl >/dev/null
