/*
 * Production-line host configuration, same shape as the portal host's, but its Tabs use the
 * production-line ITabInfo type.
 */
namespace Brinetra.ThreeG.Runtime.Portal.ProductionLineHost
{
     public interface IConfiguration
     {
         void Initialise(string init);
         string Description { get; set; }
         int LanguageID { get; set; }
         string Name { get; set; }
        Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns.ITabInfo[] Tabs { get; }
         int tabPerRow { get; set; }
     }
}
