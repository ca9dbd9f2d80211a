/*
 * Describes one portal tab: name, phrase, position, visibility, enabled flag, custom properties,
 * and the assembly and type names behind it.
 */
namespace Brinetra.ThreeG.Runtime.Portal.PlugIns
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
