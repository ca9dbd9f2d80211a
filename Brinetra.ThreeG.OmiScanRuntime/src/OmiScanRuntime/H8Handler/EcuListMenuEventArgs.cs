using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// Carries the ECU menu list to the upper layer.
    /// </summary>
    public class EcuListMenuEventArgs : EventArgs
    {
        public List<EcuItem> EcuMenu { get; set; }

        /// <summary>
        /// Passes the list of ECU menu items up to the upper layer.
        /// </summary>
        /// <param name="ecuMenu">The ECU menu items</param>
        public EcuListMenuEventArgs(List<EcuItem> ecuMenu)
        {
            // Stores the given list as it is, so any later change to the list can be seen through
            // EcuMenu.
            EcuMenu = ecuMenu;
        }
    }
}
