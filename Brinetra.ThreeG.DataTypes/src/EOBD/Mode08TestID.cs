namespace Brinetra.ThreeG.DataTypes.EOBD
{
    /// <summary>
    /// Mode $08 : Test ID; 
    /// </summary>
    public enum Mode08TestID : byte
    {
        EvaporativeSystemLeakTest_0x01 = 0x01,
    }
}
