/*
 * Describes one production-line tab with the same members as the portal ITabInfo, but as a
 * distinct type that its IConfiguration expects.
 */
namespace Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns
{
    public interface ITabInfo
    {
        string CustomProperties { get; set; }
        string Name { get; set; }
        int Position { get; set; }
        string AssemblyName { get; set; }
        string TypeName { get; set; }
        string TabPhrase { get; set; }
        bool Visible { get; set; }

        bool Enable { get; set; }
    }
}
