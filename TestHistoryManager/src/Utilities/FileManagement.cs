using System;
using System.IO;

namespace TestHistoryManager.Utilities
{
    internal class FileManagement : IFileManagement
    {
        /// <summary>
        /// Copies a file from one place to another
        /// </summary>
        /// <param name="originPath">Where to copy the file from</param>
        /// <param name="destinationPath">Where to copy the file to</param>
        public void CopyFileWithOverwrite(string originPath, string destinationPath)
        {
            // An empty path, including the empty cached history path, throws
            // ArgumentNullException. That is an ArgumentException, so the caller's filter reports
            // it as FileCopyFail.
            if (string.IsNullOrEmpty(originPath))
            {
                throw new ArgumentNullException(nameof(originPath));
            }

            if (string.IsNullOrEmpty(destinationPath))
            {
                throw new ArgumentNullException(nameof(destinationPath));
            }

            // The final true overwrites an existing destination file, so a new backup replaces the
            // previous TestHistory.bak.
            File.Copy(originPath, destinationPath, true);
        }

        /// <summary>
        /// Deletes a file
        /// </summary>
        /// <param name="filePath">Path to the file to be deleted</param>
        public void DeleteFile(string filePath)
        {
            File.Delete(filePath);
        }

        /// <summary>
        /// Checks if a directory exists
        /// </summary>
        /// <param name="filePath">Path to the directory</param>
        /// <returns>
        /// False if Path.GetDirectoryName(filePath) is a null or empty string or an ArgumentException or PathTooLongException is caught
        /// True if everything else happens
        /// </returns>
        public bool DirectoryExists(string filePath)
        {
            try
            {

                // This checks the path's shape only and never touches the disk. For example,
                // "C:\\a\\b.sdf" gives "C:\\a" and returns true even if that folder is absent.
                return !string.IsNullOrEmpty(Path.GetDirectoryName(filePath));
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (PathTooLongException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if a file exists (at the location provided)
        /// </summary>
        /// <param name="filePath">Path to the file to check</param>
        /// <returns>
        /// True if file exists, false if it does not
        /// </returns>
        public bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }
    }
}
