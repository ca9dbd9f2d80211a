/*
 * Three metadata kinds; DTC is zero and so the default value.
 */
namespace Brinetra.ThreeG.DataTypes
{
    public enum PinPointMetaDataType
    {
        DTC,
        System,
        Symptom
    }
}
