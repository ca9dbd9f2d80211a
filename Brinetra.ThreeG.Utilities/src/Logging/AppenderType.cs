/*
 * Bit flags choosing log outputs, combined with OR; File shares RollingFile's bit.
 */
using log4net.Core;

namespace Brinetra.ThreeG.Utilities.Logging
{
    [System.Flags]
    public enum AppenderType
    {
        AppendOff = 0,
        RollingFile = 0x01,
        File = RollingFile,
        OutputDebugStringAppender = 0x02,
        Console = 0x04,
    }
}
