namespace Brinetra.ThreeG.DataTypes
{
    public enum EcuSystemType
    {
        Manual = 0x00,
        Autodetect = 0x01,
        GuidedRoutine = 0x02,
        Unknown = 0x03
    }
}
