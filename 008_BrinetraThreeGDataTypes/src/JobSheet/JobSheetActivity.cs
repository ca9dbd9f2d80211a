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
        EcuIdents
    };
}
