namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// Defines a trigger to check for event live data.
    /// </summary>
    public enum TriggerType
    {
        /// <summary>
        /// Event condition is not applicable as there is only one 
        /// criterion for which to capture event data.
        /// </summary>
        None = 0,
        /// <summary>
        /// Event data capture point is when the subject data item equals the value specified.
        /// </summary>
        EqualTo,
        /// <summary>
        /// Event data capture point is when the subject data item is greater than the value specified.
        /// </summary>
        GreaterThan,
        /// <summary>
        /// Event data capture point is when the subject data item is less than the value specified.
        /// </summary>
        LessThan
    }
}
