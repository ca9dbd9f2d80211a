using System.IO;

namespace Brinetra.ThreeG.Utilities
{
    public static class FileUtil
    {
        /// <summary>
        /// Writes the contents to file.
        /// Destroys the original file.
        /// Should be faster than File.WriteAllText()
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="contents">The contents.</param>
        public static void WriteAllText(string path, string contents)
        {
            // false truncates any existing file instead of appending to it.
            using (var sw = new StreamWriter(path, false))
            {
                sw.Write(contents);
            }
        }
    }
}
