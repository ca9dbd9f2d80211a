/*
 * Wraps the uint returnValue of a WMI method call so it can be compared against either int or uint
 * constants.
 */
using System;

namespace Brinetra.Tools.NetworkInterfaceConfiguration
{
    /// <summary>
    /// This class is used to preformat return codes from WMI methods.
    /// </summary>
    internal class ReturnCodes
    {
        public uint Code { get; set; }

        /// <summary>
        /// The cast unboxes, so code must be a boxed uint; a boxed value of any other type throws
        /// InvalidCastException.
        /// </summary>
        public ReturnCodes(object code) { Code = (uint)code; }
        
        public override bool Equals(object obj)
        {
            if ((obj != null) && (obj.GetType() == typeof(UInt32)))
            {
                var type = (uint)obj;
                return (type == Code);
            }
            // Negative ints never match, so -1 cannot equal 4294967295 through the unsigned cast.
            if ((obj != null) && (obj.GetType() == typeof(Int32)))
            {
                var value = (int)obj;
                return (value >= 0) && ((uint)value == Code);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Code.GetHashCode();
        }
    }
}
