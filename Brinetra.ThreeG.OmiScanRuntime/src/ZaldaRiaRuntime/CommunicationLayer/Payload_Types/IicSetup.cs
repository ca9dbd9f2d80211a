/*
 * Immutable holder for an IIC_BLOCK together with its device type, serial number and security key;
 * the constructor sets all four values once, and their setters are private.
 */
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class IicSetup
    {
        public IIC_BLOCK IICBlock { get; private set; }
        public uint DeviceType { get; private set; }
        public uint SerialNumber { get; private set; }
        public string SecurityKey { get; private set; }

        public IicSetup(IIC_BLOCK block, uint deviceType, uint serialNumber, string securityKey)
        {
            IICBlock = block;
            DeviceType = deviceType;
            SerialNumber = serialNumber;
            SecurityKey = securityKey;
        }
    }
}
