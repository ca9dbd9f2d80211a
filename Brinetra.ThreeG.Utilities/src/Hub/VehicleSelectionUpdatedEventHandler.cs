/*
 * Handler signature for the IHubAccess._vehicleSelectionUpdated event, which receives a
 * HubUpdateEventArgs.
 */
namespace Brinetra.ThreeG.Utilities.Hub
{
	public delegate void VehicleSelectionUpdatedEventHandler(object obj, HubUpdateEventArgs e);
}
