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
        None
    }

    public enum MenuListType
    {
        MenuList,
        ECUList
    }
}
