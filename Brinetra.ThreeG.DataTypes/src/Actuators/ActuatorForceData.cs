/*
 * Carries one force request for an ActuatorItem, either an analogue value or digital mappings. The
 * constructor chosen sets IsDigital and fills only its own data: a double, one ActuatorDataMapping
 * or a list of them. The other data properties stay at their defaults.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.DataTypes.Actuators
{
    public class ActuatorForceData
    {
        /// <summary>
        /// Type of the force data
        /// </summary>
        public bool IsDigital { get; set; }

        /// <summary>
        /// Force data if force data is analogue
        /// </summary>
        public double AnalogueData { get; set; }

        /// <summary>
        /// Actuator item on which the force is being applied
        /// </summary>
        public ActuatorItem TargetItem { get; set; }

        public ActuatorDataMapping ActuatorMap { get; set; }

        public List<ActuatorDataMapping> ActuatorDigitalMappingGroup { get; set; }


        /// <summary>
        /// Both obsolete constructors chain with a null TargetItem.
        /// </summary>
        [Obsolete("Supply the target ActuatorItem")]
        public ActuatorForceData(double analogueData)
            : this(null, analogueData)
        { }

        [Obsolete("Supply the target ActuatorItem")]
        public ActuatorForceData(ActuatorDataMapping actuatorMap)
            : this(null, actuatorMap)
        { }

        public ActuatorForceData(ActuatorItem targetItem, double analogueData)
        {
            IsDigital = false;
            TargetItem = targetItem;
            AnalogueData = analogueData;
        }

        /// <summary>
        /// The single-mapping constructor and the group constructor both set IsDigital. A reader
        /// has to check which of ActuatorMap and ActuatorDigitalMappingGroup is non-null.
        /// </summary>
        public ActuatorForceData(ActuatorItem targetItem, ActuatorDataMapping actuatorMap)
        {
            IsDigital = true;
            TargetItem = targetItem;
            ActuatorMap = actuatorMap;
        }

        public ActuatorForceData(ActuatorItem targetItem, List<ActuatorDataMapping> actuatorDigitalMappingGroup)
        {
            IsDigital = true;
            TargetItem = targetItem;
            ActuatorDigitalMappingGroup = actuatorDigitalMappingGroup;
        }
    }

}
