/*
 * Base class that shares one static AutodetectModel, built at type initialisation, across all
 * subclasses.
 */
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;

namespace Brinetra.ThreeG.Runtime.UIModelLayer.Autodetect
{
    public class AutodetectConsumer:Brinetra.ThreeG.Runtime.AppLayer.AppLayerModelBase
    {
        protected static AutodetectModel _autodetectModel = new AutodetectModel();
    }
}
