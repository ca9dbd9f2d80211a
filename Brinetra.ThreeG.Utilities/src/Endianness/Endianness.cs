namespace Brinetra.ThreeG.Utilities.Endianness
{
    /// <summary>
    /// The byte order of a converter.
    /// </summary>
    public enum Endianness
    {
        /// <summary>Least significant byte first.</summary>
        LittleEndian,

        /// <summary>Most significant byte first.</summary>
        BigEndian
    }
}
