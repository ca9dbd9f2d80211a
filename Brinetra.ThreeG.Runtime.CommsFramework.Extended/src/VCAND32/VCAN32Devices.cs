namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.VCAND32
{
    using System;
    using Brinetra.ThreeG.DataTypes.Errors;
    using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
    using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
    using Brinetra.ThreeG.Utilities;    
    using Brinetra.ThreeG.Utilities.Logging;

    /// <summary>
    /// Internal device types, numbers defined by the manufacturer in the VCI chip set
    /// </summary>
    internal enum VCAN32Devices : uint
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Virtual device
        /// </summary>
        Virtual = 1,

        /// <summary>
        /// Type == 2
        /// </summary>
        CANcardX = 2,

        /// <summary>
        /// Type == 12
        /// </summary>
        CANcardY = 12,

        /// <summary>
        /// Type == 15
        /// </summary>
        CANcardXL = 15,

        /// <summary>
        /// Type == 21
        /// </summary>
        CANcaseXL = 21,

        /// <summary>
        /// Type == 23
        /// </summary>
        CANcaseXL_LOG = 23,

        /// <summary>
        /// Type == 25
        /// </summary>
        CANboardXL = 25,

        /// <summary>
        /// Type == 27
        /// </summary>
        CANboardXL_PXI = 27,

        /// <summary>
        /// Type == 43
        /// </summary>
        CANcardXLe = 43,
    }
}
