namespace Brinetra.ThreeG.DataTypes
{
    public enum EcuSystemType
    {
        Manual = 0x00,
        Autodetect = 0x01,
        GuidedRoutine = 0x02,
        Unknown = 0x03,
        // Names the callers use: new values first, then names for values above.
        EOBD = 0x04
    }
}
