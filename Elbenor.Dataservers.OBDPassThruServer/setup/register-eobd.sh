#!/bin/sh
# Writes the registry values the OBD pass-thru dataserver reads, as the configuration utility's
# EOBD and language tabs write them, for the J2534 stand-in (bin/libj2534.so, stubs/native/j2534):
# HKLM\SOFTWARE\PassThruSupport.04.04\<id> for the stand-in, under an id that Program maps to a
# J2534 device type, HKLM\SOFTWARE\Elbenor\Platform\EOBD\PassThruRegistry = <id>, and
# HKLM\SOFTWARE\Elbenor\Platform\System\SelectedLanguage = EN. Run after the build (Mono's registry).
BIN=$(cd "$(dirname "$0")/../../bin" && pwd)
csharp -e '
var id = "Continental DAD-C1";
var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PassThruSupport.04.04\" + id);
key.SetValue("Name", "SimPassThru");
key.SetValue("Vendor", "Simulated");
key.SetValue("Version", "DashOne");
key.SetValue("FunctionLibrary", "'"$BIN"'/libj2534.so");
key.SetValue("ConfigApplication", "");
foreach (var p in new[] { "CAN", "ISO15765", "ISO9141", "ISO14230" }) key.SetValue(p, 1);
key.Close();
var eobd = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Elbenor\Platform\EOBD");
eobd.SetValue("PassThruRegistry", id);
eobd.Close();
var system = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Elbenor\Platform\System");
system.SetValue("SelectedLanguage", "EN");
system.Close();
print("registered " + id);'
