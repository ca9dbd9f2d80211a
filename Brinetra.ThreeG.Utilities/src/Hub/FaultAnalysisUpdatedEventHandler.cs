/*
 * Handler signature for the IHubAccess._faultAnalysisDetailsUpdated event, which receives a
 * HubUpdateEventArgs.
 */
namespace Brinetra.ThreeG.Utilities.Hub
{
	public delegate void FaultAnalysisUpdatedEventHandler(object obj, HubUpdateEventArgs e);
}
