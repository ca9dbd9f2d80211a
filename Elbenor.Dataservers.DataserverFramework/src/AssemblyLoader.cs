/*
 * Wraps the static entry-assembly and executing-assembly lookups in overridable instance methods,
 * so callers can substitute them.
 */
using System.Reflection;

public class AssemblyLoader : IAssemblyLoader
{
    public virtual Assembly GetEntryAssembly()
    {
        return Assembly.GetEntryAssembly();
    }

    public virtual Assembly GetExecutingAssembly()
    {
        return Assembly.GetExecutingAssembly();
    }
}
