using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elbenor.Dataservers.OBDPassThruServer.Models;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    /// <summary>
    /// Represents the Read Codes Command.
    /// </summary>
    public class ReadCodesCommand : OBDPassThruCommand
    {
        /// <summary>
        /// The parameter to request mode 03.
        /// </summary>
        private readonly byte[] _mode3 = { 0x03 };

        /// <summary>
        /// The parameter to request mode 07.
        /// </summary>
        private readonly byte[] _mode7 = { 0x07 };

        /// <summary>
        /// The parameter to request mode 0A.
        /// </summary>
        private readonly byte[] _mode10 = { 0x0A };

        #region Abstract Command Members Implementation
        /// <summary>
        /// Gets the command string.
        /// </summary>
        /// <value>
        /// The command string.
        /// </value>
        public override string CommandString => "READCODES";
        #endregion

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            // Only one background read may run at a time. The reply "ACCEPTED" means the task
            // started, not that codes were read, and the outcome appears later in LastError and
            // the session lists.
            if (Mode != HostMode.Comm || CommsTaskRunning)
            {
                return "FAILED";
            }
            CommsTask = Task.Run(() =>
            {
                ReadCodes();
            });
            return "ACCEPTED";
        }

        /// <summary>
        /// Reads the codes.
        /// </summary>
        private void ReadCodes()
        {
            // All three modes are always read in turn, since each call runs to completion before
            // the next starts. The result of mode 0A never affects LastError.
            Error error3 = CheckMode3();
            Error error7 = CheckMode7();
            Error error10 = CheckMode10();
            // The non-short-circuit & still evaluates both operands. The read counts as failed
            // only when modes 03 and 07 both fail, and then the mode 03 error is reported.
            if (error3 != null & error7 != null)
            {
                LastError = error3;
                return;
            }
            // A mode that fails has its list emptied, so that no value from an earlier run
            // is merged in again.
            if (error3 != null)
            {
                SessionData.FaultListMode3 = new List<Fault>();
            }
            if (error7 != null)
            {
                SessionData.FaultListMode7 = new List<Fault>();
            }
            if (error10 != null)
            {
                SessionData.FaultListMode10 = new List<Fault>();
            }
            LastError = null;
            ConcatenateFaultLists();
            // The count is set after the merge, so it matches the merged list, duplicates
            // included.
            SessionData.FaultCount = SessionData.FaultList.Count;
        }

        /// <summary>
        /// Reads the mode 03 faults.
        /// </summary>
        /// <returns></returns>
        private Error CheckMode3()
        {
            var error = FaultCodeModel.ReadFaults(_mode3);
            if (error != null)
            {
                return error;
            }
            // ToList copies the model's current faults, so the next ReadFaults call cannot change
            // this mode's list.
            SessionData.FaultListMode3 = FaultCodeModel.Faults.ToList();
            return null;
        }

        /// <summary>
        /// Reads the mode 07 faults.
        /// </summary>
        /// <returns></returns>
        private Error CheckMode7()
        {
            var error = FaultCodeModel.ReadFaults(_mode7);
            if (error != null)
            {
                return error;
            }
            SessionData.FaultListMode7 = FaultCodeModel.Faults.ToList();
            return null;
        }

        /// <summary>
        /// Reads the mode 0A faults.
        /// </summary>
        /// <returns></returns>
        private Error CheckMode10()
        {
            var error = FaultCodeModel.ReadFaults(_mode10);
            if (error != null)
            {
                return error;
            }
            SessionData.FaultListMode10 = FaultCodeModel.Faults.ToList();
            return null;
        }

        /// <summary>
        /// Concatenates the fault lists.
        /// </summary>
        private void ConcatenateFaultLists()
        {
            // A new list is built each time, so repeated reads do not accumulate. Codes present in
            // several modes appear once per mode, in the order 03, 07, 0A, with no removal of
            // duplicates.
            SessionData.FaultList = new List<Fault>();
            if (SessionData.FaultListMode3 != null && SessionData.FaultListMode3.Count > 0)
            {
                SessionData.FaultList.AddRange(SessionData.FaultListMode3);
            }
            if (SessionData.FaultListMode7 != null && SessionData.FaultListMode7.Count > 0)
            {
                SessionData.FaultList.AddRange(SessionData.FaultListMode7);
            }
            if (SessionData.FaultListMode10 != null && SessionData.FaultListMode10.Count > 0)
            {
                SessionData.FaultList.AddRange(SessionData.FaultListMode10);
            }
        }

    }
}
