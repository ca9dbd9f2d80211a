namespace Brinetra.ThreeG.Runtime.AppLayer.FreezeFrame
{
    /// <summary>
    /// The EOBD service mode the freeze frame model reads: $02, freeze frame data.
    /// </summary>
    public enum EOBD : byte
    {
        Mode02 = 0x02
    }
}
