/*
 * Supplies the two 16-entry XOR tables for CRC16Checksum. The base class does all of the
 * computing, appending, checking and stripping, and picks an entry from each table with a 4-bit
 * index.
 */
namespace Elbenor.Dataservers.DataserverFramework
{
    public class CRC16CCITChecksum : CRC16Checksum
    {
        #region Private Static Members

        /// <summary>
        /// The entry picked by the nibble index is XORed into the high byte of the running CRC, so
        /// this table needs exactly 16 entries.
        /// </summary>
        private static byte[] lookupHigh =
        {
            0x00, 0x10, 0x20, 0x30, 0x40, 0x50, 0x60, 0x70, 0x81, 0x91, 0xA1, 0xB1, 0xC1, 0xD1, 0xE1, 0xF1 
        };

        private static byte[] lookupLow =
        {
            0x00, 0x21, 0x42, 0x63, 0x84, 0xA5, 0xC6, 0xE7, 0x08, 0x29, 0x4A, 0x6B, 0x8C, 0xAD, 0xCE, 0xEF 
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
