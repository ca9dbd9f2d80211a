namespace Elbenor.Dataservers.DataserverFramework
{
    /// <summary>
    /// Interface implmented by the command scheduler from the perspective of the command clients
    /// that want the scheduler to execute commands.
    /// </summary>
    public interface ICommandScheduler
    {
        /// <summary>
        /// Called when the client wants the scheduler to create a command and execute it 
        /// </summary>
        /// <param name="commandClient">The client the command came from</param>
        /// <param name="commandString">The command to execute</param>
        ICommand ScheduleCommand(IDataserverClient commandClient, string commandString);
    }
}
