#!/usr/bin/env bash
# Starts the stand-in server (stubs/Server) and two clients signed in as alice and bob, each with its own HOME
# (settings file, registry, history). Run from the repository root after a build, with DISPLAY set.
# Ports/folder: XMPP_PORT SIP_PORT WEB_PORT RUN (defaults 5222 5060 8080 /tmp/daltalor-run).
# The clients run from their own folder (a restart starts Daltalor.exe there) with the browser stand-in on PATH.
set -e
export PATH="$PWD/stubs/browser:$PATH"
X=${XMPP_PORT:-5222} S=${SIP_PORT:-5060} W=${WEB_PORT:-8080} run=${RUN:-/tmp/daltalor-run}
mkdir -p "$run/server"
mono stubs/Server/bin/Release/net48/StandInServer.exe "$X" "$S" "$W" "$run/server" &
sleep 1
for u in alice bob; do
  users="$run/$u/.config/Daltalor/Logs/Users" reg="$run/$u/.mono/registry/CurrentUser/software/fabrikam soft/daltalor"
  mkdir -p "$users" "$reg"
  # the device key of the scheduled-SMS web methods, known to the server through devices.txt
  [ -f "$reg/values.xml" ] || echo "<values><value name=\"DeviceKey\" type=\"string\">$(od -An -N4 -tx1 /dev/urandom | tr -d ' \n')</value></values>" > "$reg/values.xml"
  echo "$(tr -d '\n' < "$reg/values.xml" | sed -n 's/.*"DeviceKey"[^>]*>\([0-9a-f]*\)<.*/\1/p')" >> "$run/server/devices.txt"
  # the user's settings, and those the login window reads before anyone has signed in on this machine
  for f in "$u" _noone@daltalor; do
    [ -f "$users/$f.dat" ] || echo "<?xml version=\"1.0\"?><boSettings><XmppIp>127.0.0.1</XmppIp><XmppDomain>127.0.0.1</XmppDomain><XmppPort>$X</XmppPort><SipIP>127.0.0.1</SipIP><PSTNIP>127.0.0.1</PSTNIP><SipPort>$S</SipPort><AfwdIP>127.0.0.1</AfwdIP><AfwdIPBackup>127.0.0.1</AfwdIPBackup><ProxyServerIP>127.0.0.1</ProxyServerIP><WebServiceUrl>http://127.0.0.1:$W/</WebServiceUrl><Language>EN</Language></boSettings>" > "$users/$f.dat"
  done
  (cd 002_Daltalor/bin/Release/net48 && HOME="$run/$u" MONO_IOMAP=all exec mono Daltalor.exe -user "$u" pw) &
done
wait
