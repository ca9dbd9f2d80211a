namespace Brinetra.ThreeG.Runtime.AppLayer.TechDataLink
{
    /// <summary>
    /// Specification of a Tech Data Field
    /// </summary>
    public enum TechDataFieldType
    {
        /// <summary>
        /// Contains the Vehicle Description
        /// </summary>
        Description = 0,
        /// <summary>
        /// Contains the Model-Type Number
        /// </summary>
        Model = 1,
        /// <summary>
        /// Contains the Engine Capacity
        /// </summary>
        Capacity = 2,
        /// <summary>
        /// Contains the Build-Dates 
        /// </summary>
        Build = 3,
        /// <summary>
        /// Contains the Engine Codes
        /// </summary>
        EngineCode = 4,
        /// <summary>
        /// Contains the Power information for database representation
        /// </summary>
        Power_Autodata = 5,
        /// <summary>
        /// Contains the Power Information for VIVID
        /// </summary>
        Power_Vivid = 6,
        /// <summary>
        /// Contains the Fuel type
        /// </summary>
        FuelType = 7,
    }
}
