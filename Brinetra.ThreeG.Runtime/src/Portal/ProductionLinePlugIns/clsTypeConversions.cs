using System;

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns
{
    /// <summary>
    /// Type conversions used by the production-line plug-ins.
    /// </summary>
    internal static class clsTypeConversions
    {
        /// <summary>
        /// The underlying number of an enum value, e.g. IconSize.px32 gives 32.
        /// </summary>
        public static int cEnumToInt(Enum value)
        {
            return Convert.ToInt32(value);
        }
    }
}
