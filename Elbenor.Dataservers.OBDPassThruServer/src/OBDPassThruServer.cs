namespace Elbenor.Dataservers.OBDPassThruServer
{
    /// <summary>
    /// The EOBD service modes the commands name: $02 freeze frame data (STARTLIVE), $05 oxygen
    /// sensor and $06 on-board monitor test results (RESCONFIG).
    /// </summary>
    public enum OBDPassThruServer : byte
    {
        Mode2 = 0x02,
        Mode5 = 0x05,
        Mode6 = 0x06
    }
}
