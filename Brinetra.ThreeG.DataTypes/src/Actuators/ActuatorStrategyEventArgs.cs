/*
 * Progress event data: a text to display and a completion percentage, which nothing here bounds.
 */
using System;

namespace Brinetra.ThreeG.DataTypes.Actuators
{
    public class ActuatorStrategyEventArgs : EventArgs
    {
        public ActuatorStrategyEventArgs()
        : base()
        {
        }

        public string DisplayText { get; set; }

        public int PercentCompleted { get; set; }
    }
}
