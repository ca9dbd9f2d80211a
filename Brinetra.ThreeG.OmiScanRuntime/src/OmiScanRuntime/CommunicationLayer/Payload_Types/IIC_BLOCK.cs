/*
 * Flags that select IIC blocks: device type, serial number and security key. Each is a distinct
 * bit, so they can be combined with bitwise OR.
 */
using System;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    [Flags]
    public enum IIC_BLOCK
    {
        DEVICE_TYPE = 0x01,
        SERIAL_NUMBER = 0x02,
        SECUTRITY_KEY = 0x04
    }
}
