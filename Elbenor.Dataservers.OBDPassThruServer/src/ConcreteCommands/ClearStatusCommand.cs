/*
 * Reports progress of the background comms task that CLEARCODES starts, by polling the shared
 * CommsTask and LastError. While the task runs, it answers "IN PROGRESS" and leaves AutoRepeat
 * true, so Execute restarts the repeat timer at the 1000 rate. Once the task ends, it answers
 * "COMPLETE" or "FAILED" once and the repeating stops.
 */
using Elbenor.Dataservers.DataserverFramework;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.AppLayer.FaultCodes;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Runtime.AppLayer.EOBD;
using Brinetra.ThreeG.Runtime.AppLayer.EcuIdentification;

using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;


using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class ClearStatusCommand : OBDPassThruCommand
    {
        #region Overrides

        public override string CommandString
        {
            get
            {
                return "CLEARSTATUS";
            }
        }

        public override int AutoRepeatRate
        {
            get
            {
                return 1000;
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
            // Execute reads AutoRepeat only after GetResponse returns, so clearing it here makes
            // every answer except "IN PROGRESS" end the repeat.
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

                // LastError is static in the base class, so this reflects the latest error set by
                // any command or by the background task.
                return (LastError == null) ? "COMPLETE" : "FAILED";

        }
        #endregion

        #region Private and Protected Members

        /// <summary>
        /// Only matters if AutoRepeat is read before the first GetResponse, because GetResponse
        /// overwrites it first thing.
        /// </summary>
        private bool _autoRepeat = true;

        #endregion
    }
}
