#!/usr/bin/env bash
# Builds the native host stand-in: every .c file here into one library, bin/libqbhost.so.
set -e
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -O2 -Wall -o bin/libqbhost.so *.c
