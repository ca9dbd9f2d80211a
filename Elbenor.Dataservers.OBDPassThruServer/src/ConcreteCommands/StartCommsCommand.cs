using System.Threading.Tasks;

using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    /// <summary>
    /// Answers STARTCOMMS by starting engine controller communication on a background task and
    /// replying at once.
    /// </summary>
    public class StartCommsCommand : OBDPassThruCommand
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
                return "STARTCOMMS";
            }
        }

        /// <summary>
        /// Session data is cleared first so cached items from an earlier connection are not reused.
        /// </summary>
        protected void StartComms()
        {
            SessionData.Clear();
            // Initiate the comms
            byte[][] response;
            LastError = Services.StartComms(out response);
            if (LastError == null)
            {
                // RESCONFIG's test catalogue follows the channel's layer (OBDMIDs on ISO15765).
                Models.SystemTestModel.ObtainLocalEOBDSystemTestsByPhysicalLayer(Channel.PhysicalLayer);
                Mode = HostMode.Comm;
            }
            else if ((long)LastError.ErrorNumber == 0x10041008 || (long)LastError.ErrorNumber == 0x1007000F)
            {
                // If the comms setup returns initialised then comms could be open.
                Mode = HostMode.Init;
            }
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            string result;
            if (Mode != HostMode.Vapp)
            {
                result = "FAILED";

            }
            else if (CommsTaskRunning)
            {
                result = "FAILED";
            }
            else
            {
                CommsTask = Task.Run(() =>
                {
                    StartComms();
                }

                );
                // ACCEPTED means only that the task started; the client must check the mode later
                // to learn whether comms opened.
                result = "ACCEPTED";
            }

            return result;
        }
        #endregion Public properties
    }
}
