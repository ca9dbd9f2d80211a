/*
 * Handler signature for the IHubAccess._partsListUpdated event, which receives a
 * HubUpdateEventArgs.
 */
namespace Brinetra.ThreeG.Utilities.Hub
{
	public delegate void PartsListUpdatedEventHandler(object obj, HubUpdateEventArgs e);
}
