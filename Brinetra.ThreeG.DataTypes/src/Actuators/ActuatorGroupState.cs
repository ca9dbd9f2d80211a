/*
 * Selection state of a group; Selected is zero, so it is the default.
 */
namespace Brinetra.ThreeG.DataTypes.Actuators
{
    public enum ActuatorGroupState
    {
        Selected = 0,
        NotSelected = 1,
        PartiallySelected = 2
    }
}
