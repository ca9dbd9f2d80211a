/*
 * Finds the concrete configuration class in the server executable and forwards every
 * IConfigurationAccess member to it. The constructor scans the entry assembly by reflection and
 * creates each non-abstract class that implements the interface, keeping the last one created. It
 * throws when none is found. Nothing is cached here, so each property read goes to the wrapped
 * object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Elbenor.Dataservers.DataserverFramework.Configuration
{
    public class DataserverConfiguration : IConfigurationAccess
    {
        private IConfigurationAccess _configurationAccess;

        public DataserverConfiguration()
        {
            this._configurationAccess = null;
            // Runs in the constructor, so a DataserverConfiguration either holds a configuration
            // object or is never constructed at all.
            this.InitialiseConfiguration();
        }

        private void InitialiseConfiguration()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && type.GetInterface("IConfigurationAccess") != null)
                {
                    // Created with no constructor arguments. When several classes qualify, each is
                    // created in turn, and the one visited last in GetTypes order replaces the
                    // earlier ones.
                    object obj = assembly.CreateInstance(type.FullName, true, BindingFlags.CreateInstance, null, null, null, null);
                    if (obj != null)
                    {
                        _configurationAccess = (IConfigurationAccess)obj;
                    }
                }
            }
            // Thrown when the entry assembly defines no usable class, which makes Dataserver.Start
            // fail before any connection is accepted.
            if (null == _configurationAccess)
                throw new NotImplementedException("Concrete server configuration class not implemented in the executing assembly.");
        }

        public int CommPort
        {
            get { return _configurationAccess.CommPort; }
        }

        public int BaudRate
        {
            get { return _configurationAccess.BaudRate; }
        }

        public int BluetoothAlarmCount
        {
            get { return _configurationAccess.BluetoothAlarmCount; }
        }

        public int BluetoothTimeOut
        {
            get { return _configurationAccess.BluetoothTimeOut; }
        }

        public string BluetoothAlarmSound
        {
            get { return _configurationAccess.BluetoothAlarmSound; }
        }

        public string BluetoothConnectionLostMessage
        {
            get { return _configurationAccess.BluetoothConnectionLostMessage; }
        }

        public string BluetoothServiceName
        {
            get { return _configurationAccess.BluetoothServiceName; }
        }

        public string BluetoothAddress
        {
            get { return _configurationAccess.BluetoothAddress; }
        }

        public string LogFile
        {
            get { return _configurationAccess.LogFile; }
        }

        public bool LogEnable
        {
            get { return _configurationAccess.LogEnable; }
        }

        public string LogDuration
        {
            get { return _configurationAccess.LogDuration; }
        }

        public int TcpIpPort
        {
            get { return _configurationAccess.TcpIpPort; }
        }

        public string CommsLibraryPath
        {
            get { return _configurationAccess.CommsLibraryPath; }
        }

        public List<string> GetConfigurationParameters()
        {
            // Returns the wrapped object's list as is.
            return _configurationAccess.GetConfigurationParameters();
        }
    }
}
