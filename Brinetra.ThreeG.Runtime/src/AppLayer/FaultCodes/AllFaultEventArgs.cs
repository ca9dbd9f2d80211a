#region Namespace Directives
using System;
using Brinetra.ThreeG.DataTypes;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// Event that wraps up the all fault event responses.
    /// </summary>
    public class AllFaultEventArgs:EventArgs
    {
        /// <summary>
        /// Gets and Sets the Mnemonic based on Ecu Being Read.
        /// </summary>
        public string EcuMnemonic
        {
            // The setters are private, so the values are fixed once the constructor runs.
            get;
            private set;
        }

        /// <summary>
        /// Gets and sets the Faults based on the Ecu Read.
        /// </summary>
        public Fault[] EcuFaults
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets and Sets whether the comms was a success.
        /// </summary>
        public bool CommsSuccess
        {
            get;
            private set;
        }

        /// <summary>
        /// Argumented contructor.
        /// </summary>
        /// <param name="ecuMnemonic">Mnemonic for used ecu.</param>
        /// <param name="ecuFaults">Faults read from ecu.</param>
        /// <param name="commsSuccess">whether the comms was a success.</param>
        public AllFaultEventArgs(string ecuMnemonic, Fault[] ecuFaults, bool commsSuccess)
        {
            // The fault array is stored by reference, so changes made by the producer after
            // raising the event are visible to handlers.
            EcuFaults = ecuFaults;
            EcuMnemonic = ecuMnemonic;
            // When CommsSuccess is false, the faults do not reflect a successful read of that ECU.
            CommsSuccess = commsSuccess;
        }
    }
}
