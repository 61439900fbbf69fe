#!/bin/sh
# Stand-in for the vendor's setup programs and their base packages on this Linux host.
# The host lacks the vendor's setup programs, so stubs/EvneNoSetup.exe and
# stubs/EvneNoSetupOCR.exe call this script, which builds the base package they would extract.
#
# Usage: make-package.sh SET PACKAGE_NAME /msidir=DIR
#   SET           "base" for the plain base package, or the name of a folder under tables/
#                 whose tables are added on top of the base tables (e.g. "ocr").
#   PACKAGE_NAME  file name written into DIR (e.g. EvneNoSetup.msi).
#   /msidir=DIR   where to write the package, as the setup programs are called by
#                 Utility.CreateBaseMSI. A relative DIR is taken from the working directory;
#                 DIR is created if missing. The switch name is case-insensitive, and an
#                 unquoted DIR containing spaces (split into several arguments) is rejoined.
#
# Layout of this folder:
#   tables/base/*.idt  the base package's tables, as plain IDT files (tab-separated; line 1 the
#                      column names, line 2 the column types, line 3 the table name and its
#                      primary key columns, then one row per line, an empty field being NULL).
#                      IDT files cannot hold comments, so this header explains them: they are
#                      stand-ins for the vendor's base package on this Linux host.
#   tables/SET/*.idt   extra tables or rows for package SET. Each has the same three header
#                      lines as the base table of the same name (checked here); its rows are
#                      appended to that table. Tables with no base counterpart are added whole.
#   cabs/NAME/*        the files packed, with gcab, into the embedded cabinet NAME.cab that a
#                      Media row names as "#NAME.cab". Each file is named after its File key and
#                      its size must equal that File row's FileSize (checked here).
#
# Needs msibuild (package msitools) and gcab. Exits 0 on success, 2 on bad arguments,
# 1 on any other failure. Works in a temporary folder, which is removed on exit.

set -eu

prog=$(basename -- "$0")
die() { echo "$prog: $*" >&2; exit 1; }
usage() { echo "usage: $prog SET PACKAGE_NAME /msidir=DIR" >&2; exit 2; }

here=$(CDPATH= cd -- "$(dirname -- "$0")" && pwd)

[ $# -ge 2 ] || usage
set_name=$1
package_name=$2
shift 2

# Parse the setup program's own arguments.
msidir=
have_msidir=0
for arg in "$@"; do
    case $arg in
        /[Mm][Ss][Ii][Dd][Ii][Rr]=*)
            msidir=${arg#*=}
            have_msidir=1
            ;;
        /* | -*)
            echo "$prog: unknown switch: $arg" >&2
            usage
            ;;
        *)
            # Piece of an unquoted DIR containing spaces.
            [ "$have_msidir" = 1 ] || { echo "$prog: unexpected argument: $arg" >&2; usage; }
            msidir="$msidir $arg"
            ;;
    esac
done
[ "$have_msidir" = 1 ] && [ -n "$msidir" ] || { echo "$prog: /msidir=DIR is required" >&2; usage; }

command -v msibuild >/dev/null 2>&1 || die "msibuild not found (install the msitools package)"
command -v gcab >/dev/null 2>&1 || die "gcab not found (install the gcab package)"

[ -d "$here/tables/base" ] || die "missing table folder $here/tables/base"
if [ "$set_name" != base ]; then
    [ -d "$here/tables/$set_name" ] || die "unknown table set: $set_name"
fi

work=$(mktemp -d "${TMPDIR:-/tmp}/evneno-setup.XXXXXX")
trap 'rm -rf "$work"' EXIT
trap 'exit 1' HUP INT TERM
mkdir "$work/tables" "$work/cabs"

# 1. Collect the tables: base tables, plus the rows of the extra set.
#    Carriage returns are dropped and a final newline ensured, so appending is safe.
for idt in "$here"/tables/base/*.idt; do
    tr -d '\r' < "$idt" | awk 1 > "$work/tables/$(basename "$idt")"
done
if [ "$set_name" != base ]; then
    for idt in "$here/tables/$set_name"/*.idt; do
        [ -e "$idt" ] || continue
        name=$(basename "$idt")
        tr -d '\r' < "$idt" | awk 1 > "$work/extra.idt"
        if [ -e "$work/tables/$name" ]; then
            head -n 3 "$work/tables/$name" > "$work/head.base"
            head -n 3 "$work/extra.idt" > "$work/head.extra"
            cmp -s "$work/head.base" "$work/head.extra" \
                || die "tables/$set_name/$name: header lines differ from tables/base/$name"
            tail -n +4 "$work/extra.idt" >> "$work/tables/$name"
        else
            mv "$work/extra.idt" "$work/tables/$name"
        fi
    done
fi

# 2. Check every File row against its cabinet file: present, and of the stated size.
if [ -e "$work/tables/File.idt" ]; then
    tail -n +4 "$work/tables/File.idt" | while IFS='	' read -r key _comp _name size _rest; do
        [ -n "$key" ] || continue
        found=
        for f in "$here"/cabs/*/"$key"; do
            [ -f "$f" ] && found=$f
        done
        [ -n "$found" ] || die "File row $key: no file cabs/*/$key"
        actual=$(wc -c < "$found" | tr -d ' ')
        [ "$actual" = "$size" ] || die "File row $key: FileSize $size, but ${found#"$here"/} has $actual bytes"
    done
fi

# 3. Build the package: summary information, then the tables.
msi="$work/package.msi"
msibuild "$msi" -s "Torrotec" "EvneNo" "x64;1033" || die "msibuild could not write the summary information"
for idt in "$work"/tables/*.idt; do
    msibuild "$msi" -i "$idt" || die "msibuild could not import $(basename "$idt")"
done

# 4. Pack and embed one cabinet per Media row that names an embedded cabinet ("#NAME.cab").
tail -n +4 "$work/tables/Media.idt" | cut -f 4 | while read -r cabinet; do
    case $cabinet in
        '#'*) ;;
        *) continue ;;
    esac
    stream=${cabinet#\#}
    src="$here/cabs/${stream%.cab}"
    [ -d "$src" ] || die "Media cabinet $cabinet: no folder cabs/${stream%.cab}"
    gcab -c -n "$work/cabs/$stream" "$src"/* || die "gcab could not pack $stream"
    msibuild "$msi" -a "$stream" "$work/cabs/$stream" || die "msibuild could not add stream $stream"
done

# 5. Hand the package over.
mkdir -p -- "$msidir" || die "cannot create $msidir"
mv -f -- "$msi" "$msidir/$package_name" || die "cannot write $msidir/$package_name"
exit 0
