using System;
using System.Linq;

namespace Brinetra.ThreeG.Utilities
{
    public static class StringUtil
    {
        /// <summary>
        /// Stands in for the Split overload with options, which is missing on .NET CF.
        /// Whitespace-only items are kept.
        /// </summary>
        public static string[] SplitCE(this string s, char[] separator, StringSplitOptionsCE options)
        {
            string[] result = s.Split(separator);

            if (options == StringSplitOptionsCE.None)
                return result;

            return result.Where(item => item != string.Empty).ToArray();
        }
    }

    public enum StringSplitOptionsCE
    {
        /// <summary>
        /// Include empty array elements in the array that Split returns.
        /// Equivalent to StringSplitOptions.None which is not available in .NET CF
        /// </summary>
        None = 0,

        /// <summary>
        /// Omit empty array elements from the array that Split returns.
        /// Equivalent to StringSplitOptions.RemoveEmptyEntries which is not available in .NET CF. 
        /// </summary>
        RemoveEmptyEntries = 1
    }
}
