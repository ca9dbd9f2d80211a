/*
 * Handler signature for the IHubAccess._vehicleDetailsUpdated event, which receives a
 * HubUpdateEventArgs.
 */
namespace Brinetra.ThreeG.Utilities.Hub
{
	public delegate void VehicleDetailsUpdatedEventHandler(object obj, HubUpdateEventArgs e);
}
