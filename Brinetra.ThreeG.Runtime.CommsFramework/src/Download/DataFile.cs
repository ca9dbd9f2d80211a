/*
 * Holds a download data file's text reader, the extractor that parses it and the blocks read from
 * it. ReadBlocks hands the file to its extractor and keeps each block it returns, and Dispose
 * releases the reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader.BlockExtractor;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download
{
    /// <summary>
    /// A file of download data (Intel HEX, S-record, binary), read into data blocks by its
    /// extractor.
    /// </summary>
    public abstract class DataFile : IDisposable
    {
        protected readonly string _filePath;
        protected StreamReader _reader;
        protected DataBlockExtractor _extractor;
        private readonly List<DataBlock> _blocks = new List<DataBlock>();

        protected DataFile(string filePath, DataBlockExtractor extractor)
        {
            _filePath = filePath;
            _extractor = extractor;
            // A missing file leaves _reader null, so the constructor does not throw and ReadBlocks
            // reports the file as not existing.
            if (File.Exists(filePath))
            {
                _reader = new StreamReader(filePath);
            }
        }

        protected DataFile(Stream dataStream, DataBlockExtractor extractor)
        {
            _reader = new StreamReader(dataStream);
            _extractor = extractor;
        }

        public string FilePath
        {
            get { return _filePath; }
        }

        public List<DataBlock> Blocks
        {
            get { return _blocks; }
        }

        public Error Add(DataBlock dataBlock)
        {
            if (dataBlock == null)
            {
                return new Error(null, ErrorLevel.Fatal, ErrorNumberType.DownloadDataBlockError, "DataBlock is null");
            }

            _blocks.Add(dataBlock);
            return null;
        }

        /// <summary>
        /// Reads every block of the file through the extractor; a file with no block is an error.
        /// </summary>
        public virtual Error ReadBlocks()
        {
            if (_reader == null)
            {
                return new Error(null, ErrorLevel.Fatal, ErrorNumberType.E_DATASET_FILE_NOT_EXIST, "Dataset file does not exist", _filePath ?? string.Empty);
            }

            // The extractor reads through the DataFile it is given, so it must point at this file
            // before the first NextDataBlock call.
            _extractor.DataFile = this;
            Error error;
            DataBlock block;
            // The loop stops on the first error, a null block or an empty block, so an empty block
            // ends reading just as the end of the data does.
            while ((error = _extractor.NextDataBlock(out block)) == null && block != null && block.Length > 0)
            {
                _blocks.Add(block);
            }

            // Once any block has been read, an error from a later call is dropped and null is
            // returned; with no blocks, the last call's result is returned.
            return _blocks.Count > 0 ? null : error;
        }

        public void Dispose()
        {
            if (_reader != null)
            {
                _reader.Dispose();
                // Nulling the reader makes a second Dispose do nothing and makes a later
                // ReadBlocks report the file as missing.
                _reader = null;
            }
        }
    }
}
