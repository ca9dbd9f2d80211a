#!/usr/bin/env bash
# Stand-in for the testing body's MQTT service, set up on this machine for TorveDor:
# makes a CA, a broker certificate for 127.0.0.1 and a client certificate with openssl,
# starts Debian's mosquitto with TLS and client certificates on 127.0.0.1:8883 (sessions and
# their queued messages persist in the state folder, so a running TorveDor keeps its
# subscription when this is run again), starts a plain HTTP server on 127.0.0.1:8088 for the
# internet check (TorveDor.exe.config), and
# writes the IXLAREN values under HKLM\Software\Elbenor\DataServers\Network\IXLAREN in
# Mono's registry. Run as the user that runs TorveDor (root in CI). Safe to run again.
# Needs: mosquitto, openssl, python3, mono (csharp). State: $TORVEDOR_BROKER_DIR.
set -euo pipefail
dir=${TORVEDOR_BROKER_DIR:-/tmp/torvedor-broker}
mkdir -p "$dir/www"
cd "$dir"

if [ ! -f client.key ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=TorveDor Test CA" \
    -keyout ca.key -out ca.pem 2>/dev/null
  openssl req -newkey rsa:2048 -nodes -subj "/CN=127.0.0.1" -keyout server.key -out server.csr 2>/dev/null
  printf 'subjectAltName=IP:127.0.0.1,DNS:localhost\n' > server.ext
  openssl x509 -req -in server.csr -CA ca.pem -CAkey ca.key -CAcreateserial -days 3650 \
    -extfile server.ext -out server.pem 2>/dev/null
  # The client key is a traditional RSA key pair ("RSA PRIVATE KEY"), as X509Helper reads it.
  # Mono 6.8 drops a private key whose private exponent is shorter than the modulus when it
  # reads back its own PKCS#12 export (the way IoTService hands the client certificate on),
  # so a key with a full-length (256-byte) private exponent is kept.
  until [ -f client.tmp ] && [ "$(openssl asn1parse -in client.tmp | awk 'NR==5{print $4}')" -ge 256 ]; do
    openssl genrsa -traditional -out client.tmp 2048 2>/dev/null
  done
  mv client.tmp client.key
  printf 'basicConstraints=CA:FALSE\nextendedKeyUsage=clientAuth\n' > client.ext
  openssl req -new -key client.key -subj "/CN=torvedor" -out client.csr 2>/dev/null
  openssl x509 -req -in client.csr -CA ca.pem -CAkey ca.key -CAcreateserial -days 3650 \
    -extfile client.ext -out client.pem 2>/dev/null
fi

cat > mosquitto.conf <<EOF
user root
pid_file $dir/mosquitto.pid
persistence true
persistence_location $dir/
queue_qos0_messages true
log_dest file $dir/mosquitto.log
listener 8883 127.0.0.1
cafile $dir/ca.pem
certfile $dir/server.pem
keyfile $dir/server.key
require_certificate true
allow_anonymous true
EOF
chmod 644 ./*.key

# Stop what an earlier run of this script started (its own pid files only).
for p in mosquitto.pid http.pid; do
  if [ -f "$p" ]; then kill "$(cat "$p")" 2>/dev/null || true; rm -f "$p"; fi
done
sleep 0.5
mosquitto -c "$dir/mosquitto.conf" -d
nohup python3 -m http.server 8088 --bind 127.0.0.1 --directory "$dir/www" >"$dir/http.log" 2>&1 &
echo $! > http.pid

csharp -e "
var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"Software\Elbenor\DataServers\Network\IXLAREN\");
k.SetValue(\"AmazonCACertificatePath\", \"$dir/ca.pem\");
k.SetValue(\"CertificatePath\", \"$dir/client.pem\");
k.SetValue(\"PrivateKeyPath\", \"$dir/client.key\");
k.SetValue(\"ClientEndPoint\", \"127.0.0.1\");
k.SetValue(\"ClientID\", \"torvedor-1234\");
k.SetValue(\"SiteNumber\", \"1234\");
k.SetValue(\"TopicPrefix\", \"ixlaren\");
k.Close();"

for i in $(seq 1 50); do
  (exec 3<>/dev/tcp/127.0.0.1/8883) 2>/dev/null && (exec 3<>/dev/tcp/127.0.0.1/8088) 2>/dev/null && exit 0
  sleep 0.2
done
echo "broker or HTTP server did not start" >&2
exit 1
