/*
 * Reads the connection string and reads or writes the backup date.
 */
namespace TestHistoryManager.Utilities
{
    public interface IRegistryManager
    {
        string GetConnectionString();

        void WriteBackupDate();

        string GetBackupDate();
    }
}
