/*
 * Handles STOPCOMMS by first writing "STOPCOMMS: ACCEPTED" to the client and only then closing
 * vehicle communications, after which the host drops to Init mode. Execute is overridden so that
 * the reply goes out before the close call, while GetResponse itself only logs and returns
 * "ACCEPTED". No mode is checked first, and the drop to Init and the completion event happen
 * whether or not an ECU system is attached.
 */
using System.Text;

using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class StopCommsCommand : OBDPassThruCommand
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
                return "STOPCOMMS";
            }
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        public override void Execute()
        {
            _complete = false;
            _inProgress = true;
            if (ParameterError)
            {
                ReportParameterError();
                return;
            }
            if (MissingParameters)
            {
                ReportMissingParameters();
                return;
            }

            // Cleared so that an error left by an earlier command does not carry into this one.
            LastError = null;
            StringBuilder sb = new StringBuilder();
            sb.Append(CommandString);
            sb.Append(@": ");
            sb.Append(GetResponse());
            // The reply is sent before StopComms runs, so the client has its answer even if
            // closing fails.
            this._dataserverClient.WriteLine(sb.ToString());

            byte[] responseData = default(byte[]);
            if (HasECUSystem)
            {
                if (_log != null)
                {
                    _log.Debug("In Dataserver StopComms Command : Calling System.Services.Close");
                }
                // The error returned by StopComms is not stored in LastError, so its result
                // changes neither the reply nor the switch to Init.
                Services.StopComms(out responseData);
            }
            // Init is the mode STARTCOMMS also falls back to when comms report as already
            // initialised.
            Mode = HostMode.Init;
            FireCompleteEvent();
        }


        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            if (_log != null)
            {
                _log.Debug("In Dataserver StopComms Command : GetResponse");
            }
            return "ACCEPTED";
        }
        #endregion Public properties
    }
}
