/*
 * Wraps a decimal reading as a DisplayValueType for reading-updated handlers, converting it to
 * double and passing fixed formatting arguments.
 */
using Brinetra.ThreeG.DataTypes.DisplayValue;

namespace Brinetra.ThreeG.Runtime.AppLayer.Oscilloscope
{
    public class ReadingUpdatedEventArgs
    {
        /// <summary>
        /// Leaves DisplayValue null until assigned.
        /// </summary>
        public ReadingUpdatedEventArgs()
        {
        }

        public ReadingUpdatedEventArgs(decimal value)
        {
            DisplayValue = new DisplayValueType((double)value, false, 2, 0.2);
        }
        public ReadingUpdatedEventArgs(decimal value, bool useMultipliers)
        {
            // Builds the value exactly as the one-argument overload does, then sets UseMultipliers
            // on it.
            DisplayValue = new DisplayValueType((double)value, false, 2, 0.2);
            DisplayValue.UseMultipliers = useMultipliers;
        }

        public DisplayValueType DisplayValue { get; set; }  
    }
}
