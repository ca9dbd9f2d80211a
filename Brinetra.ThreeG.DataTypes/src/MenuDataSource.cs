namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// ThreeGAndH8 means both sources are used.
    /// </summary>
    public enum MenuDataSource
    {
        ThreeG,
        H8,
        ThreeGAndH8,
        None,
        // Names the callers use: new values first, then names for values above.
        QUALDB,
        N2Resource,
        Database,
        InThreeG = ThreeG,
        InH8 = H8,
        InBoth = ThreeGAndH8
    }

    public enum MenuListType
    {
        MenuList,
        ECUList,
        // Names the callers use: new values first, then names for values above.
        MANUFACTURER,
        ECU = ECUList
    }
}
