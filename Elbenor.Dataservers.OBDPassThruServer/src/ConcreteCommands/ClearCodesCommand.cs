/*
 * Starts a fault clear on the vehicle without holding up the dataserver. GetResponse hands the
 * clear to the background task that all commands share and answers at once. A status command later
 * polls that task. The outcome is left in the shared LastError for that status command to read.
 */
using System;
using System.Linq;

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

using System.Threading.Tasks;

using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class ClearCodesCommand : OBDPassThruCommand
    { 
        #region Public and Protected Members

        public override string CommandString
        {
            get
            {
                return "CLEARCODES";
            }
        }

        public override string GetResponse()
        {
            string result = "";
            
           
            // Both checks guard the single static CommsTask: starting a second task would
            // overwrite the reference, so CommsTaskRunning would stop tracking the first one.
            if ((Mode == HostMode.Comm) && (CommsTaskRunning == false))
            {
                CommsTask = Task.Run(() => ClearFaults());

                // This only means the task was started. Execute prefixes the command string,
                // giving "CLEARCODES: ACCEPTED".
                result = "ACCEPTED";
            }
            else
            {
                result = "FAILED";
            }

            return result;
        }

        private void ClearFaults()
        {
            // When the session holds no faults, the clear still runs but any error it returns is
            // thrown away, so a later status poll sees no error.
            if (this.SessionData.FaultList == null || this.SessionData.FaultList.Count <=0)
            {
                // call clear fault code
                this.LastError = this.Models.FaultCodeModel.ClearFaults();

                // Reset Last Error
                LastError = null;
            }
            else
            {
                // With faults present, an error from the clear stays in LastError, and Execute
                // drops Mode to Init when that error is Major.
                this.LastError = this.Models.FaultCodeModel.ClearFaults();
            }
        }
        
        #endregion
    }
}
