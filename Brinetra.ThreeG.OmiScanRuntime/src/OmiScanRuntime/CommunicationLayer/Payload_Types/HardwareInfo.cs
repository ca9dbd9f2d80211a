/*
 * Splits a packed hardware-info integer into a hardware type taken from its lowest four bits and a
 * brand taken from bits 12 to 15. Any value that the matching enum does not define becomes
 * NotSpecified.
 */
using System;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public class HardwareInfo
    {
        #region Constants
        private const int _hardwareTypeMask = 0x000F;
        private const int _brandMask = 0xF000;
        #endregion Constants
        #region Constructor
        public HardwareInfo(int hardwareInfo)
        {
            // For example, 0x2013 gives 3 here. Bits 4 to 11 feed neither field.
            int val = hardwareInfo & _hardwareTypeMask;
            this.HardwareType = (Enum.IsDefined(typeof(OmiscanHardwareType), val)) 
                ? (OmiscanHardwareType)val 
                : OmiscanHardwareType.NotSpecified;

            // The brand bits are not shifted down, so for 0x2013 the enum is checked against
            // 0x2000, not 2.
            val = hardwareInfo & _brandMask;
            this.HardwareBrand = (Enum.IsDefined(typeof(Brand), val))
                ? (Brand)val
                : Brand.NotSpecified;
        }

        #endregion Constructor

        #region Properties

        public Brand HardwareBrand { get; private set; }
        public OmiscanHardwareType HardwareType { get; set; }
        #endregion
    }
}
