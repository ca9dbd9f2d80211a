/*
 * Exposes file copy, existence checks and delete behind an interface.
 */
namespace TestHistoryManager.Utilities
{
    public interface IFileManagement
    {
        void CopyFileWithOverwrite(string originPath, string destinationPath);

        bool DirectoryExists(string filePath);

        bool FileExists(string filePath);

        void DeleteFile(string filePath);
    }
}
