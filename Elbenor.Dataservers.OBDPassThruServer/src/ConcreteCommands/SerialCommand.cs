/*
 * Answers SERIAL in Host mode with the pass-thru device's firmware version, read from the device
 * and wrapped in a fixed reply. Outside Host mode it answers "UNKNOWN", and a failed version read
 * gives "FAILED".
 */
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class SerialCommand : OBDPassThruCommand
    {
        #region Constructor
        public SerialCommand()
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
                return "SERIAL";
            }
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            if (Mode != HostMode.Host)
            {
                return "UNKNOWN";
            }

            // Only firmwareVersion appears in the reply; the call returns all three versions
            // through out parameters.
            string firmwareVersion, echoVersion, eobdVersion;
            LastError = Device.ReadPassThruVersion(out firmwareVersion, out echoVersion, out eobdVersion);
            if (LastError != null)
            {
                return "FAILED";
            }

            // Apart from the firmware version the reply is constant text, so the BD, CUST and SN
            // fields never change.
            return @"VER: " + firmwareVersion + @" BD: 2 CUST 1 SN: ?????";
        }
        #endregion Public properties
    }
}
