/*
 * Carries the data for actuator mapping events. Each constructor sets just one payload (a list of
 * mappings, a single mapping or a number) and leaves the other properties at their defaults.
 * ErrorContainer is set only through its property.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.DataTypes.Actuator
{
    public class ActuatorMappingsEventArgs : EventArgs
    {
        public Error ErrorContainer { get; set; }
        public double NumericalValue { get; set; }
        public ActuatorDataMapping ActuatorMapping { get; set; }
        public List<ActuatorDataMapping> ActuatorDigitalMappingGroups { get; set; }

        public ActuatorMappingsEventArgs(List<ActuatorDataMapping> actuatorDigitalMappingGroups)
        {
            ActuatorDigitalMappingGroups = actuatorDigitalMappingGroups;
        }

        public ActuatorMappingsEventArgs(ActuatorDataMapping mapping)
        {
            ActuatorMapping = mapping;
        }

        public ActuatorMappingsEventArgs(double numericalValue)
        {
            NumericalValue = numericalValue;
        }
    }
}
