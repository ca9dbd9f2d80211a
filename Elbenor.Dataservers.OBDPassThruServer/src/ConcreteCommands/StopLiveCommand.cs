/*
 * Answers STOPLIVE by asking the services to stop reading live data items. On success it returns
 * the host from Live to Comm mode, so Comm-only commands such as RESULTS and RESCONFIG work again.
 * In any other mode, or on a stop error, it answers "FAILED" and leaves the mode unchanged.
 */
using Brinetra.ThreeG.DataTypes.Errors;
using Elbenor.Dataservers.OBDPassThruServer;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class StopLiveCommand : OBDPassThruCommand
    {
        #region Constructor
        #endregion Constructor

        #region Public properties

        /// <summary>
        /// get the string which references the command
        /// </summary>
        public override string CommandString
        {
            get
            {
                return "STOPLIVE";
            }
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            string returnValue;
            if (Mode != HostMode.Live)
            {
                returnValue = "FAILED";
            }
            else
            {
                // The mode changes only when this call reports no error, so after a failure the
                // host stays in Live.
                LastError = Services.StopReadDataItems();
                if (LastError != null)
                {
                    returnValue = "FAILED";
                }
                else
                {
                    Mode = HostMode.Comm;
                    returnValue = "ACCEPTED";
                }
            }
            return returnValue;
        }
        #endregion Public properties
    }
}
