/*
 * Scales a live-data value linearly: the raw number from loadData is multiplied by the item's
 * scaler and then the item's offset is added. The second scale overload packs that double into
 * bytes.
 */
using Brinetra.ThreeG.DataTypes;
using System;
namespace Brinetra.ThreeG.Runtime.AppLayer.Scalings
{
    public class SC_Linear : Scaling
    {
        private double _offset;
        private double _multiplier = 1;
        private bool _inverse;
        public SC_Linear(LiveDataItem liveItem)
            : base(liveItem)
        {
            _multiplier = liveItem.Scaler;
            _offset = liveItem.Offset;
        }

        public override double scale(byte[] rawData)
        {
            double unscaled = loadData(rawData);
            if (_inverse && unscaled != 0)
            {
                unscaled = 1 / unscaled;
            }
            // Example: with scaler 0.5 and offset −40, raw 100 gives 100 × 0.5 − 40 = 10.
            unscaled = (unscaled * _multiplier) + _offset;
            return unscaled;
        }

        public override int scale(byte[] rawData, out byte[] outData)
        {
            // convert result of normal scale into a data stream - that will eventually get passed onto a datatype conversion
            double tempData = scale(rawData);
            // BitConverter writes the 8 bytes of the double in the machine's byte order, and the
            // method always returns 0.
            outData = BitConverter.GetBytes(tempData);
            return 0;
        }
    }
}
