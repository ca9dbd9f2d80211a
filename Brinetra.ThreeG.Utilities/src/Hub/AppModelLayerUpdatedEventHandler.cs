/*
 * Handler signature for the IHubAccess._appModelLayerUpdated event, which receives a
 * HubUpdateEventArgs.
 */
namespace Brinetra.ThreeG.Utilities.Hub
{
    public delegate void AppModelLayerUpdatedEventHandler(object obj, HubUpdateEventArgs e);
}
