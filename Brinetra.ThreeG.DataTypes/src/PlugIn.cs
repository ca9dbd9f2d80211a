/*
 * Members are numbered implicitly from 0 in listed order, so Actuators is the default value and
 * None is 11, not 0. Reordering members changes stored values.
 */
namespace Brinetra.ThreeG.DataTypes
{
    public enum PlugIn
    {
        Actuators,
        ECUIdentification,
        FaultCodes,
        FlashProgramming,
        ForceOutput,
        GuidedRoutines,
        HealthCheck,
        Help,
        JobSheet,
        LiveData,
        MemoryAccess,
        None,
        Oscilloscope,
        PerformanceHistory,
        Settings,
        SystemTest,
        TechInfo,
        VehicleConfiguration,
        VehicleSelection,
    }
}
