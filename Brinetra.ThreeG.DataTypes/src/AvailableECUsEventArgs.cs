/*
 * Event data holding a list of integer ECU values, stored as the caller's own list reference.
 */
using System;
using System.Collections.Generic;
namespace Brinetra.ThreeG.DataTypes
{
    public class AvailableECUsEventArgs : EventArgs
    {
        public List<int> Ecus { get; private set; }
        public AvailableECUsEventArgs(List<int> ecus)
        {
            Ecus = ecus;
        }
    }
}
