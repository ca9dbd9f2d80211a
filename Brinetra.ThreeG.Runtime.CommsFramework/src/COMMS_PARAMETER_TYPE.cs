/*
 * Numeric codes for comms parameter kinds; value 2 is unassigned, so FORCE_VALUE is 4.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework
{
    public enum COMMS_PARAMETER_TYPE
    {
        NONE = 0,
        REAL_TIME,
        FORCE_PARAMETER = 3,
        FORCE_VALUE
    }
}
