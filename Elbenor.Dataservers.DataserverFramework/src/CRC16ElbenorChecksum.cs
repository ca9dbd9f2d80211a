/*
 * Supplies a second pair of 16-entry XOR tables to CRC16Checksum, giving a different 16-bit
 * checksum from the same nibble-at-a-time algorithm. CommsGateway uses this class unless
 * GetChecksumGenerator is overridden.
 */
namespace Elbenor.Dataservers.DataserverFramework
{
    /// <summary>
    /// This class has no access modifier, so it is internal to its assembly.
    /// </summary>
    class CRC16ElbenorChecksum : CRC16Checksum
    {
        #region Private Static Members

        private static byte[] lookupHigh =
        {
            0x00, 0x3D, 0x7B, 0x46, 0xF6, 0xCB, 0x8D, 0xB0, 0xD0, 0xED, 0xAB, 0x96, 0x26, 0x1B, 0x5D, 0x60
        };

        private static byte[] lookupLow =
        {
            0x00, 0xBD, 0x7A, 0xC7, 0xF4, 0x49, 0x8E, 0x33, 0x55, 0xE8, 0x2F, 0x92, 0xA1, 0x1C, 0xDB, 0x66
        };

        protected override byte[] LookupHigh
        {
            get
            {
                return lookupHigh;
            }
        }

        protected override byte[] LookupLow
        {
            get
            {
                return lookupLow;
            }
        }

        #endregion
    }
}
