#!/usr/bin/env bash
# Builds the installer and runs it as a user does, on certificates made here with openssl.
repo=$(cd "$(dirname "$0")/.." && pwd)
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
dotnet build "$repo/src" -o "$tmp/bin" -v q -nologo || exit 1
export PATH="$repo/stubs:$PATH" CERTSTORE="$tmp/store"
pass=0
fail=0

check()
{
    if eval "$2"
    then
        pass=$((pass + 1))
    else
        fail=$((fail + 1))
        echo "FAIL: $1"
    fi
}

run()
{
    out=$(cd "$tmp/$1" && "$tmp/bin/SSLCertificatesInstaller")
    code=$?
}

mkdir -p "$tmp/job/certs" "$tmp/empty/certs" "$tmp/none"
cd "$tmp/job/certs"
openssl req -x509 -newkey rsa:2048 -nodes -keyout "$tmp/key" -subj /CN=test -days 1 -out a.crt 2>/dev/null
openssl x509 -in a.crt -outform DER -out "b c.cer"
echo text > d.txt
echo "not a certificate" > e.pem

run job
check "certificates imported and in the store" '[[ $out == *"a.crt imported"* && $out == *"b c.cer imported"* ]] && openssl x509 -in "$CERTSTORE/root/a.crt" -noout && openssl x509 -in "$CERTSTORE/root/b c.cer" -noout'
check "text file passed over" '[[ $out != *d.txt* ]]'
check "bad .pem prints certutil's error and is not stored" '[[ $out == *"certutil: certs/e.pem is not a certificate"* ]] && [ ! -e "$CERTSTORE/root/e.pem" ] && [ $code = 0 ]'
run none
check "no certs/ folder" '[ "$out" = "certs folder is not found" ] && [ $code = 255 ]'
run empty
check "empty certs/ folder" '[ "$out" = $'"'"'\ncerts folder is empty'"'"' ] && [ $code = 0 ]'

echo "$pass passed, $fail failed"
[ $fail = 0 ]
