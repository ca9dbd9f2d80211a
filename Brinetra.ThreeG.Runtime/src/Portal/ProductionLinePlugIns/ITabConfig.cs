/*
 * Production-line copy of the tab plug-in contract and its icon enums, separate types from the
 * portal versions; here Normal is the alias of Enabled.
 */
using Brinetra.ThreeG.Utilities.Hub;
using System.Drawing;

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns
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
        Normal = Enabled,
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
