namespace Brinetra.ThreeG.Runtime.Annotations
{
    using System;
    /// <summary>
    /// Specify what is considered to be used implicitly when marked with <see cref="MeansImplicitUseAttribute"/>
    /// or <see cref="UsedImplicitlyAttribute"/>.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = Itself,
        /// <summary>
        /// Itself
        /// </summary>
        Itself = 1,
        /// <summary>
        /// Members
        /// </summary>
        Members = 2,
        /// <summary>
        /// with members
        /// </summary>
        WithMembers = Itself | Members,
    }
}
