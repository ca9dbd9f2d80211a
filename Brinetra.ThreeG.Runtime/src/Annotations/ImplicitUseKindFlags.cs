namespace Brinetra.ThreeG.Runtime.Annotations
{
    using System;
    /// <summary>
    /// Defines which usages of an entity should be considered as implicitly used (full set - all usages are implicitly used)
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Accessed Entity (types, methods, fields, properties, etc...)
        /// </summary>
        Access = 1,
        /// <summary>
        /// Assigned only Entity (fields, properties)
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Instantiated with fixed constructor signature (implicitly used types).
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>
        ///  Instantiated with unknown constructor signature (implicitly used types).
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }
}
