using Brinetra.ThreeG.DataTypes;
namespace Brinetra.ThreeG.Runtime.AppLayer.Scalings
{
    /// <summary>
    /// Text-mapped scaling. The raw value is first matched against the display mappings, and only
    /// when none matches is the linear scaling used.
    /// </summary>
    public class Multiplex : SC_Linear
    {
        private readonly LiveDataItem _liveItem;
        public Multiplex(LiveDataItem liveItem)
            : base(liveItem)
        {
            _liveItem = liveItem;
        }
        /// <summary>
        /// Override scaling as this needs to process the selector and then select the correct text
        /// It is essentially a linear to start with!
        /// </summary>
        /// <param name="rawData"></param>
        /// <returns></returns>
        public override double scale(byte[] rawData)
        {
           //for this we need to selector the scaled value before doing anything else
           double result = loadData(rawData);
           // The first mapping whose inclusive MinValue..MaxValue range holds the unscaled raw
           // value wins. Ranges are compared before any multiplier or offset is applied.
           foreach (LiveDataMapping mapping in _liveItem.DisplayMappings)
            {
                if (mapping.MinValue <= result && mapping.MaxValue >= result)
                {
                    _liveItem.StringValue = mapping.DisplayText;
                    _liveItem.IsString = true;
                    // normal scaling dosent apply to this type
                    result = 0;
                    // The result is 0 whenever text is chosen; callers must read StringValue when
                    // IsString is true.
                    return result;                   
                }
            }
            _liveItem.IsString = false;//put value into double value if nothing else
            // IsString is cleared so a text match from an earlier sample does not stick. The base
            // call reads rawData again and applies the multiplier and offset.
            return base.scale(rawData);
        }
    }
}
