#!/bin/sh
# Registers the J2534 04.04 vehicle-interface stand-in (bin/libj2534.so, built from
# stubs/native/j2534) in Mono's registry under HKLM\SOFTWARE\PassThruSupport.04.04, the way
# J2534Information reads installed devices. Run after the build: sh 011_*/setup/register-j2534.sh
BIN=$(cd "$(dirname "$0")/../../bin" && pwd)
csharp -e '
var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PassThruSupport.04.04\Simulated - J2534 VCI");
key.SetValue("Name", "SimPassThru");
key.SetValue("Vendor", "Simulated");
key.SetValue("Version", "DashOne");
key.SetValue("FunctionLibrary", "'"$BIN"'/libj2534.so");
key.SetValue("ConfigApplication", "");
foreach (var p in new[] { "CAN", "ISO15765", "ISO9141", "ISO14230" }) key.SetValue(p, 1);
key.Close();
print("registered " + key.Name);'
