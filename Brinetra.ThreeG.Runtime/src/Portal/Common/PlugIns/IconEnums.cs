/*
 * Icon pixel sizes, each valued at its pixel count, and enabled/disabled icon states.
 */
namespace Brinetra.ThreeG.Runtime.Portal.Common.PlugIns
{
    public enum IconSize
    {
        px16 = 16,
        px24 = 24,
        px32 = 32,
        px48 = 48
    }

    public enum IconType
    {
        Enabled = 0,
        Disabled = 1
    }
}
