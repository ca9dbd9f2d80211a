using System;

namespace Brinetra.ThreeG.Utilities.Attributes
{
    /// <summary>
    /// Marks a member of the 3G runtime with the kind of information it provides, such as a
    /// service that is included or a transaction of a service.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ThreeGInfoAttribute : Attribute
    {
        /// <summary>
        /// The kinds of information a member is marked with.
        /// </summary>
        public enum ThreeGInfoTypeEnum
        {
            None,
            ServiceIncluded,
            ServicesTransactions,
            ServicesGR,
            SecurityLevel
        }

        public ThreeGInfoAttribute()
            : this(ThreeGInfoTypeEnum.None)
        {
        }

        public ThreeGInfoAttribute(ThreeGInfoTypeEnum infoType)
        {
            InfoType = infoType;
        }

        public ThreeGInfoTypeEnum InfoType { get; private set; }
    }
}
