/*
 * Computes a 16-bit CRC over a byte list four bits at a time, starting from 0xFFFF, with the XOR
 * tables supplied by a subclass. AppendChecksum adds the result high byte first. Check reruns the
 * calculation over a received list with those two bytes still on it. RemoveChecksum strips them
 * once the list has passed.
 */
using System;
using System.Collections.Generic;

namespace Elbenor.Dataservers.DataserverFramework
{
    public abstract class CRC16Checksum : IChecksumGenerator
    {
        #region Public Methods

        public void AppendChecksum(ref List<Byte> data)
        {
            Byte high, low;

            Calculate(data, out high, out low);

            data.Add(high);
            data.Add(low);
        }

        public Boolean Check(List<Byte> data)
        {
            Byte high, low;
            Calculate(data, out high, out low);

            // Passes only when the register ends at zero. An empty list leaves it at 0xFF, 0xFF
            // and so fails.
            return ((high == 0) && (low == 0));
        }

        public void RemoveChecksum(ref List<Byte> data)
        {
            // Assumes at least two bytes. With fewer, the start index is negative and RemoveRange
            // throws.
            data.RemoveRange(data.Count - 2, 2);
        }

        #endregion

        #region Properties

        public Byte Length
        {
            get { return 2; }
        }

        protected abstract Byte[] LookupHigh { get; }

        protected abstract Byte[] LookupLow { get; }

        #endregion

        #region Private Methods

        public void Calculate(List<Byte> data, out Byte crcHigh, out Byte crcLow)
        {
            crcHigh = 0xFF;
            crcLow = 0xFF;

            foreach (Byte value in data)
            {
                Update(ref crcLow, ref crcHigh, value);
            }
        }

        private void Update4Bits(ref Byte crcLow, ref Byte crcHigh, Byte val)
        {
            // ptr is the register's top nibble XORed with the 4-bit input, so it lies in 0 to 15.
            // For example, high 0xFF and input 0x3 give 0x0F ^ 0x3 = 0x0C.
            Byte ptr = (byte)((int)crcHigh >> 4);

            ptr ^= val;

            crcHigh = (Byte)((crcHigh << 4) | (crcLow >> 4));
            crcLow = (Byte)(crcLow << 4);

            crcHigh = (Byte)(crcHigh ^ LookupHigh[ptr]);
            crcLow = (Byte)(crcLow ^ LookupLow[ptr]);
        }

        private void Update(ref Byte crcLow, ref Byte crcHigh, Byte val)
        {
            // The high nibble is fed first; swapping these calls gives a different checksum.
            Update4Bits(ref crcLow, ref crcHigh, (Byte)(val >> 4));
            Update4Bits(ref crcLow, ref crcHigh, (Byte)(val & 0x0f));
        }

        #endregion
    }
}
