namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    /// <summary>
    /// Activities recorded on a job sheet; values follow declaration order.
    /// </summary>
    public enum JobSheetActivity
    {
        DTCRead,
        DTCClear,
        LiveData,
        Actuator,
        Data,
        LiveDataStream,
        EcuIdents,
        // Names the callers use: new values first, then names for values above.
        RAW,
        HARDCODED_MEASSAGE,
        LIVEDATA = LiveData,
        ECUINFORMATION = EcuIdents,
        READFAULTCODES = DTCRead,
        CLEARFAULTCODES = DTCClear,
        ACTUATION = Actuator
    };
}
