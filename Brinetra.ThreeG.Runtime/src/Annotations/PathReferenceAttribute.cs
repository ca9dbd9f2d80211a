using System;

namespace Brinetra.ThreeG.Runtime.Annotations
{
    /// <summary>
    /// Base of the attributes that mark a method result or parameter as a path to a file or view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
    }
}
