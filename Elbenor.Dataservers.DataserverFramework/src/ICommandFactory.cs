/*
 * Creates a command from its text and reports whether a command text is known.
 */
namespace Elbenor.Dataservers.DataserverFramework
{
    public interface ICommandFactory
    {
        ICommand CreateCommand(string commandString);
        bool CommandAvailable(string commandString);

        IAssemblyLoader GetAssemblyLoader();
    }
}
