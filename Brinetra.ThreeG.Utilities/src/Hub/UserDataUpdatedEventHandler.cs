/*
 * Handler signature for the IHubAccess._userDataUpdated event, which receives a
 * HubUpdateEventArgs.
 */
namespace Brinetra.ThreeG.Utilities.Hub
{
	public delegate void UserDataUpdatedEventHandler(object obj, HubUpdateEventArgs e);
}
