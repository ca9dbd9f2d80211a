/*
 * Handles the EXIT command, replying with an empty string and reading no parameters or work order
 * state.
 */
namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class ExitCommand : IXLARENCommand
    {
        #region Overrides of IXLARENCommand

        public override string CommandString
        {
            get { return "EXIT"; }
        }

        public override string GetResponse()
        {
            return string.Empty;
        }

        #endregion
    }
}
