/*
 * Event data carrying one ECU as a string, set once at construction.
 */
using System;

namespace Brinetra.ThreeG.DataTypes
{
    public class ECUSelectedEventArgs : EventArgs
    {
        public string Ecu { get; private set; }
        public ECUSelectedEventArgs(string ecu)
        {
            Ecu = ecu;
        }
    }
}
