#!/bin/sh
# Stand-in for the vendor's setup programs and their base packages on this Linux host, which
# lacks them: stubs/EvneNoSetup.exe and stubs/EvneNoSetupOCR.exe call this script to build the
# package that they would extract.
#
# Usage: make-package.sh SET PACKAGE_NAME /msidir=DIR
#   SET is "base", or a folder under tables/ whose rows are added to the base tables ("ocr").
#   The package is written as DIR/PACKAGE_NAME.
#
# tables/*/*.idt are plain Windows Installer table files (tab-separated: the column names, the
# column types, the table name and its keys, then one row a line), stand-ins for the tables of
# the vendor's base package. cabs/NAME/ holds the files packed into the embedded cabinet
# NAME.cab that a Media row names as "#NAME.cab", each file named after its File key.
# Needs msibuild (msitools) and gcab.
set -e

here=$(CDPATH= cd -- "$(dirname -- "$0")" && pwd)
set_name=$1
package_name=$2
shift 2

msidir=
for arg in "$@"; do
    case $arg in
        /[Mm][Ss][Ii][Dd][Ii][Rr]=*) msidir=${arg#*=} ;;
    esac
done
[ -n "$msidir" ] || { echo "usage: $0 SET PACKAGE_NAME /msidir=DIR" >&2; exit 2; }

work=$(mktemp -d)
trap 'rm -rf "$work"' EXIT

cp "$here"/tables/base/*.idt "$work"/
if [ "$set_name" != base ]; then
    for idt in "$here/tables/$set_name"/*.idt; do
        tail -n +4 "$idt" >> "$work/$(basename "$idt")"
    done
fi

msi="$work/package.msi"
msibuild "$msi" -s "Torrotec" "EvneNo" "x64;1033"
for idt in "$work"/*.idt; do
    msibuild "$msi" -i "$idt"
done

for cabinet in $(tail -n +4 "$work/Media.idt" | cut -f 4); do
    stream=${cabinet#\#}
    gcab -c -n "$work/$stream" "$here/cabs/${stream%.cab}"/*
    msibuild "$msi" -a "$stream" "$work/$stream"
done

mkdir -p "$msidir"
mv -f "$msi" "$msidir/$package_name"
