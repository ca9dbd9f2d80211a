/*
 * Turns a non-negative integer into one byte per decimal digit, most significant first: 305
 * becomes {3, 0, 5}. Invariant-culture formatting keeps the digits culture-independent. A negative
 * int makes byte.Parse throw on the '-' sign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Brinetra.ThreeG.BravitecScanRuntime.CommunicationLayer
{
    public static class BCD
    {
        public static List<byte> Encode(int num)
        {
            return Encode(num.ToString("D", CultureInfo.InvariantCulture));
        }

        public static List<byte> Encode(uint num)
        {
            return Encode(num.ToString("D", CultureInfo.InvariantCulture));
        }

        public static List<byte> Encode(UInt64 num)
        {
            return Encode(num.ToString("D", CultureInfo.InvariantCulture));
        }

        private static List<byte> Encode(string str)
        {
            return str.Select((ch) => { byte b = byte.Parse(ch.ToString(CultureInfo.InvariantCulture)); return b; }).ToList();
        }
    }
}
