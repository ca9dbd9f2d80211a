using System;
using System.Linq;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Filters
{
    /// <summary>
    /// Kinds of receive filter, numbered as the J2534 filter types.
    /// </summary>
    public enum FilterType
    {
        Pass = 1,
        Block = 2,
        FlowControl = 3
    }

    /// <summary>
    /// A receive filter: a message passes (or is blocked) when its first bytes, masked with
    /// MaskFilter, equal PatternFilter. FlowControl holds the ISO15765 flow-control id.
    /// </summary>
    public class Filter
    {
        public Filter(byte[] maskFilter, byte[] patternFilter, byte[] flowControl, FilterType filterType)
        {
            MaskFilter = maskFilter;
            PatternFilter = patternFilter;
            FlowControl = flowControl;
            FilterType = filterType;
        }

        public byte[] MaskFilter { get; set; }

        public byte[] PatternFilter { get; set; }

        public byte[] FlowControl { get; set; }

        public FilterType FilterType { get; set; }

        /// <summary>
        /// The device's id of the filter once created; null before.
        /// </summary>
        public int? FilterId { get; set; }

        public override bool Equals(object obj)
        {
            Filter other = obj as Filter;
            return other != null && other.FilterType == FilterType && Same(other.MaskFilter, MaskFilter)
                && Same(other.PatternFilter, PatternFilter) && Same(other.FlowControl, FlowControl);
        }

        public override int GetHashCode()
        {
            int hash = (int)FilterType;
            foreach (byte[] bytes in new[] { MaskFilter, PatternFilter, FlowControl })
            {
                if (bytes != null)
                {
                    foreach (byte b in bytes)
                    {
                        hash = (hash * 31) + b;
                    }
                }
            }

            return hash;
        }

        private static bool Same(byte[] a, byte[] b)
        {
            return a == null ? b == null : b != null && a.SequenceEqual(b);
        }
    }
}
