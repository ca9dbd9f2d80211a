namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// The condition on a live item's value at which event data is captured.
    /// </summary>
    public class Trigger
    {
        public Trigger()
        {
        }

        public Trigger(TriggerType type, double value)
        {
            Type = type;
            Value = value;
        }

        public TriggerType Type { get; set; }
        public double Value { get; set; }
    }
}
