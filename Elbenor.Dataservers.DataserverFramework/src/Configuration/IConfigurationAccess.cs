/*
 * Lists the settings a data server can read: serial port and baud rate, Bluetooth alarm and
 * connection details, logging options, the TCP listening port and the comms library path. It also
 * offers a list of raw name=value entries.
 */
using System.Collections.Generic;

namespace Elbenor.Dataservers.DataserverFramework.Configuration
{
    public interface IConfigurationAccess
    {
        int CommPort { get; }
        int BaudRate { get; }
        int BluetoothAlarmCount { get; }
        int BluetoothTimeOut { get; }
        string BluetoothAlarmSound { get; }
        string BluetoothConnectionLostMessage { get; }
        string BluetoothServiceName { get; }
        string BluetoothAddress { get; }
        string LogFile { get; }
        bool LogEnable { get; }
        string LogDuration { get; }
        int TcpIpPort { get; }
        string CommsLibraryPath { get; }

        List<string> GetConfigurationParameters();
    }
}
