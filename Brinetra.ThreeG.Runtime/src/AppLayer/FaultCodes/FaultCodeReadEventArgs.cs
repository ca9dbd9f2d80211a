/*
 * Event arguments holding a Fault array and a status string, both settable after construction.
 */
using System;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    public class FaultCodeReadEventArgs : EventArgs
    {
        private Fault[] _faultList;
	    public Fault[] FaultList
	    {
		    get {return _faultList;}
		    set {_faultList = value;}
	    }
        /// <summary>
        /// The status text lives in the private Status field and is reached through the _status
        /// property.
        /// </summary>
        private string Status;

        public string _status
        {
            get { return Status; }
            set { Status = value; }
        }
        /// <summary>
        /// Leaves both the fault list and the status null.
        /// </summary>
        public FaultCodeReadEventArgs()
        { }

        public FaultCodeReadEventArgs(Fault[] faultList, string status)
        {
            this._faultList = faultList;
            this._status = status;
        }
    }
}
