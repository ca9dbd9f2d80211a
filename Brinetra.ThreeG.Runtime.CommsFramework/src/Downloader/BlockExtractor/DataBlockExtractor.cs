using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Download;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Downloader.BlockExtractor
{
    /// <summary>
    /// Turns a data file's records into data blocks, one block a call.
    /// </summary>
    public abstract class DataBlockExtractor
    {
        protected DataFile _dataFile;

        public DataFile DataFile
        {
            get { return _dataFile; }
            set { _dataFile = value; }
        }

        public abstract Error NextDataBlock(out DataBlock dataBlock);
    }
}
