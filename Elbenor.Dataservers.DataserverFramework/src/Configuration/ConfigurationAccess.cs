/*
 * Reads a server's settings from three keys under HKEY_LOCAL_MACHINE: a per-server key, a shared
 * Bluetooth key and a per-server platform key. The two per-server paths end with the ServerKeyName
 * a subclass supplies. Each property opens its key, reads one value and closes the key again on
 * every access, so registry changes show up without a restart. Missing keys, missing values and
 * values of an unusable kind fall back to the property's default, because the private helpers
 * swallow exceptions. Subclasses supply the key name, the default baud rate and the default TCP
 * port.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Elbenor.Dataservers.DataserverFramework.Configuration
{
    public abstract class ConfigurationAccess : IConfigurationAccess
    {
        private readonly string serverRegistryKeyPath;
        private readonly string bluetoothRegistryKeyPath;
        private readonly string platformRegistryKeyPath;
        private RegistryKey hKeyLocalMachine;

        /// <summary>
        /// ServerKeyName is abstract and is read here, in the base constructor, before any subclass
        /// constructor body has run. A subclass must therefore return it without relying on fields
        /// its own constructor sets.
        /// </summary>
        public ConfigurationAccess()
        {
            this.serverRegistryKeyPath = @"Software\Elbenor\DataServers\" + ServerKeyName;
            this.bluetoothRegistryKeyPath = @"Software\Elbenor\Bluetooth";
            this.platformRegistryKeyPath = @"Software\Elbenor\Platform\" + this.ServerKeyName;
            this.hKeyLocalMachine = Registry.LocalMachine;
        }

        public int CommPort
        {
            // The default is 1 when the key or the value is absent. A string value such as "3" is
            // parsed, and a non-numeric string yields 0.
            get { return GetSubKeyIntValue(platformRegistryKeyPath, "Port", 1); }
        }

        public int BaudRate
        {
            // The value passes through the string helper, so a DWord becomes its decimal text
            // before int.Parse. A stored string that is not a number makes this getter throw
            // FormatException instead of falling back.
            get { return int.Parse(GetSubKeyStringValue(platformRegistryKeyPath, "BaudRate", ServerBaudRate)); }
        }

        public int BluetoothAlarmCount
        {
            get { return int.Parse(GetSubKeyStringValue(bluetoothRegistryKeyPath, "AlarmCount", "0")); }
        }

        public int BluetoothTimeOut
        {
            get { return int.Parse(GetSubKeyStringValue(bluetoothRegistryKeyPath, "BluetoothTimeout", "15")); }
        }

        public string BluetoothAlarmSound
        {
            get { return GetSubKeyStringValue(bluetoothRegistryKeyPath, "AlarmSound", ""); }
        }

        public string BluetoothConnectionLostMessage
        {
            get { return GetSubKeyStringValue(serverRegistryKeyPath, "ConnectionLostMessage", ""); }
        }

        public string BluetoothServiceName
        {
            get { return GetSubKeyStringValue(serverRegistryKeyPath, "Service", ""); }
        }

        public string BluetoothAddress
        {
            get { return GetSubKeyStringValue(serverRegistryKeyPath, "Address", ""); }
        }

        public virtual string LogFile
        {
            get
            {
                // With a ServerKeyName of "Srv" the default is the relative name "SrvData.log".
                return GetSubKeyStringValue(serverRegistryKeyPath, "LogFile", ServerKeyName + "Data.log");
            }
        }

        public virtual bool LogEnable
        {
            get
            {
                // Any non-zero DWord, or a string that parses to a non-zero number, turns logging
                // on; an absent value leaves it off.
                if (GetSubKeyIntValue(serverRegistryKeyPath, "LogEnable", 0) != 0)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        public string LogDuration
        {
            get
            {
                // Lower-cased so that DataLogger's comparisons with "day" and "session" also match
                // values such as "Day".
                return GetSubKeyStringValue(serverRegistryKeyPath, "LogDuration", "day").ToLower();
            }
        }

        public int TcpIpPort
        {
            get { return GetSubKeyIntValue(serverRegistryKeyPath, "TCPPort", ServerTCPPort); }
        }

        public string CommsLibraryPath
        {
            get { return GetSubKeyStringValue(serverRegistryKeyPath, "PortPath", ""); }
        }

        /// <summary>
        /// Produces name=value lines in the order server key, Bluetooth key, platform key. A key
        /// that cannot be opened adds nothing.
        /// </summary>
        public List<string> GetConfigurationParameters()
        {
            List<string> values = new List<string>();
            values.AddRange(GetAllSubKeyValues(serverRegistryKeyPath));
            values.AddRange(GetAllSubKeyValues(bluetoothRegistryKeyPath));
            values.AddRange(GetAllSubKeyValues(platformRegistryKeyPath));

            return values;
        }

        private List<string> GetAllSubKeyValues(string subKey)
        {
            List<string> values = new List<string>();
            RegistryKey hKeyServer = null;
            try
            {
                // OpenSubKey returns null for a missing key, and the GetValueNames call then
                // throws into the empty catch, so the list comes back empty.
                hKeyServer = this.hKeyLocalMachine.OpenSubKey(subKey);

                foreach (string name in hKeyServer.GetValueNames())
                {
                    // Only string and DWord values are listed and other kinds are skipped. A DWord
                    // named BaudRate holding 9600 yields "BaudRate=9600".
                    switch (hKeyServer.GetValueKind(name))
                    {
                        case RegistryValueKind.String:
                            values.Add(name + "=" + hKeyServer.GetValue(name));
                            break;
                        case RegistryValueKind.DWord:
                            values.Add(name + "=" + ((int)hKeyServer.GetValue(name)).ToString());
                            break;
                    }
                }
            }
            catch
            {
                ;
            }
            finally
            {
                if (hKeyServer != null)
                    hKeyServer.Close();
            }
            return values;
        }

        private string GetSubKeyStringValue(string subKey, string value, string defaultValue)
        {
            string rv = defaultValue;
            RegistryKey hKeyServer = null;
            try
            {
                hKeyServer = this.hKeyLocalMachine.OpenSubKey(subKey);
                if (hKeyServer != null)
                {
                    // GetValueKind throws when the named value does not exist, and the catch then
                    // returns defaultValue unchanged.
                    if (hKeyServer.GetValueKind(value) == RegistryValueKind.DWord)
                    {
                        // DWord values are returned as decimal text, so a number gives the same
                        // string whether it was stored as text or as a DWord.
                        rv = ((int)hKeyServer.GetValue(value)).ToString();
                    }
                    else
                        rv = (string)hKeyServer.GetValue(value, defaultValue);
                }
            }
            catch
            {
                ;
            }
            finally
            {
                if (hKeyServer != null)
                    hKeyServer.Close();
            }
            return rv;
        }

        private int GetSubKeyIntValue(string subKey, string value, int defaultValue)
        {
            int rv = defaultValue;
            RegistryKey hKeyServer = null;
            try
            {
                hKeyServer = this.hKeyLocalMachine.OpenSubKey(subKey);
                if (hKeyServer != null)
                {
                    // Any kind other than string is cast to int. If that cast fails it throws into
                    // the catch, and defaultValue is returned because rv was not yet overwritten.
                    if (hKeyServer.GetValueKind(value) == RegistryValueKind.String)
                    {
                        // TryParse writes 0 into rv when the text is not a number, so "abc"
                        // returns 0, not defaultValue.
                        Int32.TryParse((string)hKeyServer.GetValue(value), out rv);
                    }
                    else
                        rv = (int)hKeyServer.GetValue(value, defaultValue);
                }
            }
            catch
            {
                ;
            }
            finally
            {
                if (hKeyServer != null)
                    hKeyServer.Close();
            }
            return rv;
        }

        /// <summary>
        /// Names the per-server subkey under both the DataServers and the Platform paths, and forms
        /// the default log file name.
        /// </summary>
        protected abstract string ServerKeyName { get; }
        /// <summary>
        /// The default baud rate as text; BaudRate parses it, so it has to be a valid integer
        /// string.
        /// </summary>
        protected abstract string ServerBaudRate { get; }
        /// <summary>
        /// The TCP port used when the server key has no TCPPort value.
        /// </summary>
        protected abstract int ServerTCPPort { get; }
    }
}
