/*
 * Handler signature for the IHubAccess._languageUpdated event, which receives a
 * HubUpdateEventArgs.
 */
namespace Brinetra.ThreeG.Utilities.Hub
{
	public delegate void LanguageUpdatedEventHandler(object obj, HubUpdateEventArgs e);
}
