#!/usr/bin/env bash
# Starts the PDF service stand-in and the app on the phone stand-in; the app takes commands (README) until
# the input ends.
set -e
cd "$(dirname "$0")"
export WEB2PDF_SERVICE=${WEB2PDF_SERVICE:-http://127.0.0.1:5080}
dotnet build Web2Pdf.slnx -nologo -v q -clp:ErrorsOnly >&2
dotnet stubs/PdfService/bin/Debug/net10.0/Web2Pdf.PdfService.dll "$WEB2PDF_SERVICE" >&2 &
trap "kill $! 2>/dev/null" EXIT
address=${WEB2PDF_SERVICE#*://}
address=${address%%/*}
for i in $(seq 100); do (exec 3<>"/dev/tcp/${address%:*}/${address##*:}") 2>/dev/null && break; sleep 0.1; done
dotnet stubs/Device/bin/Debug/net10.0/Web2Pdf.Device.dll
