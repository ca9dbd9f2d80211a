/*
 * Declares icon enums and the tab plug-in contract: write-only custom properties and hub, a
 * control name, and an icon looked up by size and state.
 */
using System.Drawing;
using Brinetra.ThreeG.Utilities.Hub;

namespace Brinetra.ThreeG.Runtime.Portal.PlugIns
{
    public enum IconSize
    {
        px16=16,
        px24 = 24,
        px32 = 32,
        px48 = 48
    }

    public enum IconType
    {
        Enabled=0,
        /// <summary>
        /// Alias of Enabled; both are 0.
        /// </summary>
        DehighlightedNormal = Enabled,
        Disabled=1
    }
    public interface ITabConfig
    {
        string CustomProperties { set; }
        IHubAccess Hub { set; }
        string ControlName { get; set; }
        Image GetIcon(IconSize size, IconType type);


    }
}
