/*
 * Same polling scheme as CLEARSTATUS but at a 50 rate. Both check the one static CommsTask, so it
 * reports on whichever comms task was started last, not on work tied to a particular command.
 */
using Elbenor.Dataservers.DataserverFramework;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.EcuIdentification;
using Brinetra.ThreeG.Runtime.AppLayer.EOBD;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Utilities.Configuration;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class CodeStatusCommand : OBDPassThruCommand
    {
        #region Overrides

        public override string CommandString
        {
            get
            {
                return "CODESTATUS";
            }
        }

        public override int AutoRepeatRate
        {
            get
            {
                return 50; // Read this as setting the repeating rate at 50ms.
            }
        }

        public override bool AutoRepeat
        {
            get
            {
                return _autoRepeat;
            }
        }

        public override string GetResponse()
        {
            // Reset on every call so that only the "IN PROGRESS" branch keeps Execute restarting
            // the repeat timer.
            _autoRepeat = false;

            if (Mode != HostMode.Comm)
            {                
                return "FAILED";
            }

            if (CommsTaskRunning)
            {
                _autoRepeat = true;
                return "IN PROGRESS";
            }
            else
            {
                // A finished task with no error recorded in the shared LastError counts as
                // complete.
                return (LastError == null ) ? "COMPLETE" : "FAILED";
            }

        }
        #endregion

        #region Private and Protected Members

        /// <summary>
        /// Overwritten at the start of each GetResponse, so this initial value is seen only if
        /// AutoRepeat is read before the first call.
        /// </summary>
        private bool _autoRepeat = true;
       
        #endregion
    }
}
