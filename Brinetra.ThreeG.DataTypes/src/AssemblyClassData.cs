using System;
using System.IO;
using System.Reflection;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// Names a class held in an assembly, as the database gives it, so the class can be created
    /// when it is needed.
    /// </summary>
    public class AssemblyClassData
    {
        public AssemblyClassData(string dllName, string nameSpace, string className)
        {
            DLLName = dllName;
            NameSpace = nameSpace;
            ClassName = className;
        }

        public string DLLName { get; set; }
        public string NameSpace { get; set; }
        public string ClassName { get; set; }

        /// <summary>
        /// Loads the assembly from the file when it exists, else by its name, and creates the
        /// class with its parameterless constructor.
        /// </summary>
        public object Create()
        {
            Assembly assembly = File.Exists(DLLName) ? Assembly.LoadFrom(DLLName) : Assembly.Load(DLLName);
            return assembly.CreateInstance(NameSpace + "." + ClassName, false);
        }
    }
}
