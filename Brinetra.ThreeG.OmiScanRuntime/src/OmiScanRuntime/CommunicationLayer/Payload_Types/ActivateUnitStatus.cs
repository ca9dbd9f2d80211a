/*
 * Result codes for activating a unit: no error, invalid key, or no access. They are stored as a
 * byte.
 */
using Brinetra.ThreeG.Runtime.CommsFramework;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public enum ActivateUnitStatus : byte
    {
        NoError = 0x00,
        ErrorInvalidKey = 0x35,
        ErrorNoAccess = 0x37
    };
}
