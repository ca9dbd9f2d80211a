namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// How many items of a group are selected (actuator groups) or held (live item groups).
    /// </summary>
    public enum GroupState
    {
        NotSelected,
        Unselected,
        PartiallySelected,
        AllSelected,
        NoItems,
        SomeItems,
        AllItems
    }
}
