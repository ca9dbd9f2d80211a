/*
 * Answers how many faults the session holds, taken from the fault list in the SessionData that all
 * commands share. It answers "FAILED" outside Comm mode or while LastError holds an error. A null
 * list counts as zero faults, so after SessionData.Clear, or before any read, it answers "DATA: 0"
 * rather than failing.
 */
using Elbenor.Dataservers.DataserverFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.DataTypes;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class CodeCountCommand : OBDPassThruCommand
    {
        #region Commands Implementation

        /// <summary>
        /// The textual description of the command that is returned 
        /// by the Dataserver.
        /// </summary>
        public override string CommandString
        {
            get
            {
                return "CODECOUNT";
            }
        }

        /// <summary>
        /// This callback is invoked when any Dataserver requests are received.
        /// </summary>
        /// <returns>The number of Faults previously stored</returns>
        public override string GetResponse()
        {
            string result;

            if (Mode == HostMode.Comm)
            {
                if (LastError == null)
                {
                    if (this.SessionData.FaultList != null)
                    {
                        // With three faults in the list this yields "DATA: 3", sent by Execute as
                        // "CODECOUNT: DATA: 3". The number is the list size;
                        // SessionData.FaultCount is not consulted.
                        result = "DATA: " + this.SessionData.FaultList.Count;
                    }
                    else
                    {
                        result = "DATA: 0";
                    }
                }
                else
                {
                    result = "FAILED";
                }
            }
            else
            {
                result = "FAILED";
            }

            return result;
        }

        #endregion
    }
}
