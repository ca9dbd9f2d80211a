using System;
using System.Collections.Generic;

using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework;


namespace Brinetra.ThreeG.Runtime.AppLayer.SessionManagement
{
	/// <summary>
	/// Autodetect tools and management infrastructure
	/// </summary>
	class AutodetectInventory
	{
		#region Private Fields
		/// <summary>
		/// Keyed by an Int32 whose meaning is set by the callers; each control holds one open ECU
		/// system.
		/// </summary>
		private Dictionary<Int32, AutodetectControl> _inventory;
		#endregion

        #region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public AutodetectInventory()
		{
			_inventory = new Dictionary<Int32, AutodetectControl>();
		}
		#endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the inventory.
        /// </summary>
        /// <value>The inventory.</value>
        public Dictionary<Int32, AutodetectControl> Inventory
        {
            get { return _inventory; }
            set { _inventory = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Clears down system inventory (closing down any open connections).
        /// </summary>
        /// <returns> Error, if fails otherwise null</returns>
        public Error ClearDownSystemInventory()
        {
            // Only the last exception is returned; earlier ones are overwritten.
            Error ThreeGError = null;
            string errorMessage;

            // Clearing/closing the connection
            foreach (AutodetectControl autodetectControl in _inventory.Values)
            {
                try
                {
                    // A connection that is not running is skipped, and the control is not disposed
                    // here.
                    if (autodetectControl.System.IsCommsRunning)
                    {
                        Byte[] registerData;
                        // stop command closes the device connection 
                        if (autodetectControl.System.Services.StopComms(out registerData) != null)
                        {
                            // A failed StopComms only builds a message; no Error is returned for
                            // it.
                            errorMessage = string.Format("Error, unable to stop communications on autodetect step ({0})", autodetectControl.AutodetectWakeupStepID);
                        }
                    }
                }
                catch (Exception e)
                {
                    errorMessage = string.Format("Error clearing down autodetect step ({0})", autodetectControl.AutodetectWakeupStepID);
                    ThreeGError = new Error(e, ErrorLevel.Error, ErrorNumberType.ThreeGApplication, errorMessage, string.Empty);
                }

            }

            // finally clear down the inventory
            _inventory.Clear();

            // The inventory is always emptied, even when stopping fails, so failed connections are
            // no longer tracked.
            return ThreeGError;
        }
        #endregion
    }
}
