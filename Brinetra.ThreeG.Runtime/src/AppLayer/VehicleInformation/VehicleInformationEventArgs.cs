/*
 * Carries a list of VInfoItem values as event data, stored and returned through the DataItems
 * property.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleInformation
{
    public class VehicleInformationEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor leaves this null, so DataItems returns null until a list is assigned.
        /// </summary>
        List<VInfoItem> _dataItems;
        public VehicleInformationEventArgs()
            : base()
        {

        }

        public List<VInfoItem> DataItems
        {
            get
            {
                return _dataItems;
            }
            set
            {
                // Stores the caller's list reference itself, so the caller's later changes to the
                // list show through DataItems.
                _dataItems = value;
            }
        }

    }
}
