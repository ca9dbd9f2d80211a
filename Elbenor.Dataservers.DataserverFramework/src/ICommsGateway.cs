namespace Elbenor.Dataservers.DataserverFramework
{
    /// <summary>
    /// The interface that the Command classes use to dispatch commands to the comms level
    /// </summary>
    public interface ICommsGateway
    {
        /// <summary>
        /// Sends a command toward the device through the comms layer and reports how the dispatch
        /// went.
        /// </summary>
        CommsGateway.CommandDispatchResult DispatchCommand(Command command);
    }
}
