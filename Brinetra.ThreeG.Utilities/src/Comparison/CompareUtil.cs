/*
 * Compares byte arrays element by element. The two shorter overloads check lengths first and then
 * pass to the offset overload, which runs the loop and stops at the first byte that differs.
 */
namespace Brinetra.ThreeG.Utilities.Comparison
{
    public static class CompareUtil
    {
        public static bool ByteArray(byte[] ary1, byte[] ary2)
        {
            // Arrays of different length never match. Two empty arrays do match, because a count
            // of 0 skips the loop.
            return ary1.Length == ary2.Length && 
                   ByteArray(ary1, ary2, ary1.Length, 0, 0);
        }

        public static bool ByteArray(byte[] ary1, byte[] ary2, int count)
        {
            // Only the first count bytes of each array are compared, and any bytes past count are
            // ignored.
            return ary1.Length >= count && 
                   ary2.Length >= count && 
                   ByteArray(ary1, ary2, count, 0, 0);
        }

        public static bool ByteArray(byte[] ary1, byte[] ary2, int count, int ary1Offset, int ary2Offset)
        {
            bool match = false;

            // A range that runs past either array returns false instead of throwing. For example,
            // length 10, offset 8 and count 3 give 11 > 10, so the result is false.
            if (ary1.Length >= ary1Offset + count && ary2.Length >= ary2Offset + count)
            {
                match = true;

                for (int i = 0; i < count; i++)
                {
                    if (ary1[i + ary1Offset] != ary2[i + ary2Offset])
                    {
                        match = false;
                        break;
                    }
                }
            }
            return match;
        }
    }
}
