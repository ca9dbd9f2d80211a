/*
 * Supplies the base configuration class with the key name "Network", a baud rate of 57600 and TCP
 * port 1663.
 */
using Elbenor.Dataservers.DataserverFramework.Configuration;

namespace TorveDor
{
    public class TorveDorConfigurationAccess : ConfigurationAccess
    {
        protected override string ServerKeyName => "Network";

        protected override string ServerBaudRate => "57600";

        protected override int ServerTCPPort => 1663;
    }
}
