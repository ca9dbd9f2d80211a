/*
 * Declares marker attributes with no runtime behaviour. Only BaseTypeRequiredAttribute keeps a
 * value, a single Type. The location-format constructors take a format string but do not store it.
 * Each AttributeUsage decides where a marker may be placed: the six location formats go on the
 * assembly and may repeat, and the other markers go on classes, methods, parameters or properties.
 * Nothing in these types reads the attributes back; any meaning comes from code that inspects the
 * metadata.
 */
namespace Brinetra.ThreeG.Runtime.Annotations
{
    /// <summary>
    /// Repeatable and inherited, so a derived attribute class is marked by every instance its bases
    /// carry.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [BaseTypeRequired(typeof(System.Attribute))]
    public sealed class BaseTypeRequiredAttribute : System.Attribute
    {
        /// <summary>
        /// Stores baseType as given; NotNull is only metadata here, and no null check runs.
        /// </summary>
        public BaseTypeRequiredAttribute([NotNull] System.Type baseType)
        {
            BaseType = baseType;
        }

        /// <summary>
        /// The private setter means the value comes only from the constructor.
        /// </summary>
        [NotNull]
        public System.Type BaseType { get; private set; }
    }

    /// <summary>
    /// Applies to parameters only; Inherited has no effect on the parameter target.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : System.Attribute { }

    /// <summary>
    /// Applies to methods; it carries no state, so it only marks the method.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : System.Attribute
    {
    }

    #region ASP.NET MVC related attributes

    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : System.Attribute
    {
        /// <summary>
        /// The format is not kept in a field, so it stays readable only as a constructor argument
        /// in the attribute's metadata.
        /// </summary>
        public AspMvcAreaMasterLocationFormatAttribute(string format) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : System.Attribute
    {
        public AspMvcAreaPartialViewLocationFormatAttribute(string format) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : System.Attribute
    {
        public AspMvcAreaViewLocationFormatAttribute(string format) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : System.Attribute
    {
        public AspMvcMasterLocationFormatAttribute(string format) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : System.Attribute
    {
        public AspMvcPartialViewLocationFormatAttribute(string format) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : System.Attribute
    {
        public AspMvcViewLocationFormatAttribute(string format) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : System.Attribute { }

    /// <summary>
    /// Inherits from PathReferenceAttribute rather than Attribute, so it also counts as that
    /// marker, and sealed stops further derivation.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute { }

    /// <summary>
    /// Unlike its neighbours, it can mark a whole class as well as a single method.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method)]
    public sealed class AspMvcSupressViewErrorAttribute : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute { }

    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : System.Attribute { }

    #endregion

    /// <summary>
    /// Inherited only matters for methods; parameters are not inherited through overrides by
    /// attribute lookup.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : System.Attribute { }
}
