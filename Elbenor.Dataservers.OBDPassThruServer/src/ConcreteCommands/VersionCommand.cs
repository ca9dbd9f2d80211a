/*
 * Answers VERSION with the pass-thru device's firmware and echo versions, read fresh from the
 * device on every call. It answers in Host, Vapp, Comm and Live modes, returns "UNKNOWN" in any
 * other, and returns "FAILED" when the read fails. Execute is overridden: it reports parameter
 * problems, resets LastError, writes the reply only when a client is attached, and then fires the
 * completion event.
 */
using System.Text;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class VersionCommand : OBDPassThruCommand
    {
        #region Constructor
        public VersionCommand()
        {
            _isCommsCommand = false;
        }
        #endregion Constructor

        #region Public properties

        /// <summary>
        /// get the string which references the command
        /// </summary>
        public override string CommandString
        {
            get
            {
                return "VERSION";
            }
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            // In Init mode, which STOPCOMMS leaves behind, the reply is "UNKNOWN".
            if ((Mode != HostMode.Vapp) && (Mode != HostMode.Comm) &&
                (Mode != HostMode.Live) && (Mode != HostMode.Host))
            {
                return "UNKNOWN";
            }

            string firmwareVersion, echoVersion, eobdVersion;
            LastError = Device.ReadPassThruVersion(out firmwareVersion, out echoVersion, out eobdVersion);
            if (LastError != null)
            {
                return "FAILED";
            }

            // Firmware "1.2" and echo "A" give "DATA: ID: 027 VER: 1.2 USER: A"; all other text in
            // the reply is constant.
            return @"DATA: ID: 027 VER: " + firmwareVersion + @" USER: " + echoVersion;
        }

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

            // Reset before GetResponse so the reply reflects only this command's own device read.
            LastError = null;
            StringBuilder sb = new StringBuilder();
            sb.Append(CommandString);
            sb.Append(@": ");
            sb.Append(GetResponse());

            // Without a client the reply is dropped, but the completion event still fires.
            if (_dataserverClient != null)
            {
                this._dataserverClient.WriteLine(sb.ToString());
            }
            FireCompleteEvent();
        }
        #endregion Public properties
    }
}
