namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware
{
    /// <summary>
    /// One device configuration parameter (by name, e.g. "DATA_RATE" or "J1962_PINS") and its value.
    /// </summary>
    public class DeviceConfig
    {
        public DeviceConfig(string parameter, uint value)
        {
            Parameter = parameter;
            Value = value;
        }

        public string Parameter { get; set; }

        public uint Value { get; set; }

        public override string ToString()
        {
            return Parameter + "=" + Value;
        }
    }
}
