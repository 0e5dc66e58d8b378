#!/bin/bash
# Installs what this machine lacks to build, test and run ZaldaTor: Mono and Xvfb (idempotent).
set -e
missing=""
command -v mono > /dev/null || missing="$missing mono-complete"
command -v xvfb-run > /dev/null || missing="$missing xvfb"
command -v xauth > /dev/null || missing="$missing xauth"
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing > /dev/null
fi
