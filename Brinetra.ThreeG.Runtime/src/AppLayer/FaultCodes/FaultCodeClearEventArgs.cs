#region Namespace Declarations
using System;
using Brinetra.ThreeG.DataTypes.Errors;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// Class to hold data for the FaultCodeClear 
    /// </summary>
    public class FaultCodeClearEventArgs : EventArgs
    {
        #region Declarations & Constructors
        /// <summary>
        /// Diagnostic error data held within the event
        /// </summary>
        private Error _faultClearResult;

        /// <summary>
        /// The amount of faults that remain after a clear event has finished.
        /// </summary>
        private int _faultsRemaining;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public FaultCodeClearEventArgs()
            : base()
        {

        }

        /// <summary>
        /// Contructor taking Error as parameter
        /// </summary>
        /// <param name="result"> error as diagnostic error</param>
        public FaultCodeClearEventArgs(Error result)
        {
            this._faultClearResult = result;
        }
        
        /// <summary>
        /// Constructor taking error and count.
        /// </summary>
        /// <param name="result">Error result from the event.</param>
        /// <param name="remainingCount">Amount of faults remaining.</param>
        public FaultCodeClearEventArgs(Error result, int remainingCount)
        {
            this._faultClearResult = result;
            // The remaining count is set only by this constructor; the other constructors leave it
            // at 0.
            this._faultsRemaining= remainingCount;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the result of the fault event
        /// </summary>
        public Error FaultClearResult
        {
            get
            {
                return this._faultClearResult;
            }
            set
            {
                // The result can be replaced after construction, so a handler can alter what later
                // subscribers see.
                this._faultClearResult = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount of faults remaining. 
        /// </summary>
        public int FaultsRemaining
        {
            // A count of 0 can mean either that nothing remains or that the count was never
            // supplied.
            get { return _faultsRemaining; }
            set { _faultsRemaining = value; }
        }
        #endregion
    }
}
