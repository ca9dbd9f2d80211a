namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// The text a digital live item shows while its value lies in MinValue..MaxValue.
    /// </summary>
    public class LiveDataMapping
    {
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public int DisplayOrder { get; set; }
        public int MapValue { get; set; }
        public bool IsDefault { get; set; }
        public string DisplayTextMnemonic { get; set; }
        public string DisplayText { get; set; }
    }
}
