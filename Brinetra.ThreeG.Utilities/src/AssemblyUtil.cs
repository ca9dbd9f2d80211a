using System;
using System.Reflection;
namespace Brinetra.ThreeG.Utilities
{
    public static class AssemblyUtil
    {
        private const int MAX_PATH = 260;

        /// <summary>
        /// Gets the entry assembly.
        /// </summary>
        public static System.Reflection.Assembly GetEntryAssembly()
        {
            string fileName;
            // Asks for up to 520 characters of the current module's file name, large enough for a
            // long path on either platform.
            NativeWrapper.GetModuleFileName(out fileName, 520);

            // When debugging using VS2013, the assembly is returned with vshost so the result is incorrect.
            // For this reason, the following lines were added so that the returned assembly if vshost exists, it should be removed.
            if (fileName.Contains("vshost"))
                fileName = fileName.Remove(fileName.IndexOf("vshost", StringComparison.Ordinal),
                    "vshost.".Length);

            // Loads the assembly from the resolved executable path rather than from the calling
            // context.
            return Assembly.LoadFrom(fileName);
        }
    }
}
