/*
 * Unsigned task-group selectors with implicit values 0 (AllTasks) through 4 (PreAndDownload).
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Downloader
{
    public enum DownloaderTaskStates : uint
    {
        AllTasks,
        PreDownloadTasks,
        DownloadTasks,
        PostDownloadTasks,
        PreAndDownload
    }
}
