/*
 * Host configuration contract: name, description, language ID and tabs per row, set up from one
 * string by Initialise, with read-only tab descriptors.
 */
using Brinetra.ThreeG.Runtime.Portal.PlugIns;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{
     public interface IConfiguration
     {
         void Initialise(string init);
         string Description { get; set; }
         int LanguageID { get; set; }
         string Name { get; set; }
         ITabInfo[] Tabs { get; }
         int tabPerRow { get; set; }
     }
}
