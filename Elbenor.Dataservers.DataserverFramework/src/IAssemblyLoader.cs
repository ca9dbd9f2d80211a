/*
 * Supplies the entry and executing assemblies to callers that need them.
 */
using System.Reflection;

public interface IAssemblyLoader
{
    Assembly GetEntryAssembly();
    Assembly GetExecutingAssembly();
}
