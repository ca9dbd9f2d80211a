/*
 * Resolves paths relative to the folder of the executing assembly, taken from its CodeBase URL.
 * GetFullPath also requires the file to exist and throws otherwise, while GetFullDirPath returns
 * the combined path unchecked.
 */
using System;
using System.IO;
using System.Reflection;

namespace Brinetra.ThreeG.Utilities
{
    public static class FilePath
    {
        #region Variables
        private static string PcFilePathIndicator = @"file://";
        /// <summary>
        /// Holds a file URL until the first getPath call strips its prefix and stores the result
        /// back here.
        /// </summary>
        private static string ExePath =
            Assembly.GetExecutingAssembly().GetName().CodeBase;
        #endregion

        /// <summary>
        /// Gets the full path.
        /// </summary>
        /// <param name="relativePath">The relative path.</param>
        public static string GetFullPath(string relativePath)
        {
            var fullPath = getPath(relativePath);
            if (!File.Exists(fullPath))
                throw new Exception(string.Format("Can't find file: {0}", fullPath));

            return fullPath;
        }

        /// <summary>
        /// Gets the full path.
        /// </summary>
        /// <param name="relativePath">The relative path.</param>
        public static string GetFullDirPath(string relativePath)
        {
            var fullPath = getPath(relativePath);
            return fullPath;
        }

        #region helper functions

        private static string getPath(string relativePath)
        {
            // remove indicator for PC files (not CE files)
            if (String.Compare(ExePath, 0, PcFilePathIndicator, 
                0, PcFilePathIndicator.Length) == 0)
                ExePath = ExePath.Substring(PcFilePathIndicator.Length + 1);

            return Path.Combine(Path.GetDirectoryName(ExePath), relativePath);
        }
        #endregion
    }
}
