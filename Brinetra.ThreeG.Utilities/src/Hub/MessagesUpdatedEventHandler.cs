/*
 * Handler signature for the IHubAccess._messagesUpdated event, which receives a
 * HubUpdateEventArgs.
 */
namespace Brinetra.ThreeG.Utilities.Hub
{
	public delegate void MessagesUpdatedEventHandler(object obj, HubUpdateEventArgs e);
}
