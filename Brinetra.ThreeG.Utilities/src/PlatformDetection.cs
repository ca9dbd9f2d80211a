/*
 * Reports the device kind by comparing PInvoke.GetPlatformType's string with fixed names, using an
 * ordinal, case-sensitive comparison.
 */
namespace Brinetra.ThreeG.Utilities
{
    internal class PlatformDetection
    {
        public static bool IsSmartphone()
        {
            return PInvoke.GetPlatformType() == "SmartPhone";
        }

        public static bool IsPocketPC()
        {
            return PInvoke.GetPlatformType() == "PocketPC";
        }
    }
}
