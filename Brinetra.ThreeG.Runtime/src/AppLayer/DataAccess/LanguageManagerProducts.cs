using System;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    /// <summary>
    /// This class represents Products data used by the LanguageManager window
    /// </summary>
    public class LanguageManagerProducts
    {
        /// <summary>
        /// Guid.Empty and null until they are assigned.
        /// </summary>
        public Guid ProductID { get; set; }
        public string ProductName { get; set; }
    }
}
