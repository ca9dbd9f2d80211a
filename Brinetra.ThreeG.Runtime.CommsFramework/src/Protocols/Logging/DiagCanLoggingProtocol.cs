/*
 * Declares an internal class with no members, fields or behaviour, inside the logging protocols
 * namespace.
 */
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations.DataTypes.Protocols;
using Brinetra.ThreeG.Runtime.CommsFramework.Formatting.Messages;


namespace Brinetra.ThreeG.Runtime.CommsFramework.Protocols.Logging
{
    internal class DiagCanLoggingProtocol
    {
        
    }
}
