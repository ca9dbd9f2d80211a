/*
 * Answers the CONNECTAPI command with a fixed connected reply; it reads no parameters and touches
 * no work order.
 */
namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class ConnectAPICommand : IXLARENCommand
    {
        #region Overrides of IXLARENCommand

        public override string CommandString
        {
            get { return "CONNECTAPI"; }
        }
        public override string GetResponse()
        {
            return "DATA: CONNECTED";
        }

        #endregion
    }
}
