/*
 * Enums for the DTC prefix letters P, C, B and U mapped to 0 to 3, the kinds of device information
 * reported to states, and the two application modes.
 */
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    internal enum CodePrefix : int
    {
        P = 0,
        C = 1,
        B = 2,
        U = 3
    };

    /// <summary>
    /// VehicleSelectionState acts on SerialNumber, SecurityKey and AppVersionNumber and ignores the
    /// rest.
    /// </summary>
    public enum DeviceInfoType
    {
        SerialNumber,
        SecurityKey,
        AppVersionNumber,
        LanguageSupport,
        IdleRead,
        BaudRateChanged,
        SecuritySeedReceived,
        ActivateUnitResponse,
        FlashBank,
        RFIBLocation,
        ReFlashMemMapVersion,
        HardwareType,
        VersionNumbers4All
    }

    public enum OmiScanApplicationMode
    {
        DataSourceMode,
        ScreenMode
    }
}
