using System;
using System.Linq;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.Binary
{
    using IO = System.IO;
    using Xml = System.Xml;

    using DataTypes = Brinetra.ThreeG.DataTypes;
    using Errors    = DataTypes.Errors;
    using Config    = Brinetra.ThreeG.DataTypes.Config;
    using Utilities = Brinetra.ThreeG.Utilities;

    /// <summary>
    /// Handles Binary Files for Download.
    /// </summary>
    public class BinaryFile : DataFile
    {
        /// <summary>
        /// String constructor.
        /// Inherited from DataFile.
        /// Implements a new BinaryDataExtractor.
        /// </summary>
        /// <param name="filePath">Path to the file.</param>
        /// <param name="extractor">The data block extractor.</param>
        public BinaryFile( string filePath, Downloader.BlockExtractor.DataBlockExtractor extractor ) : base( filePath, extractor )
        {
            // The extractor passed to the constructor is replaced here, so this class always reads
            // through a BinaryDataExtractor whatever the caller supplied.
            _extractor = new BinaryDataExtractor();
        }

        /// <summary>
        /// Adds all the contents of the file.
        /// </summary>
        /// <returns>Error status</returns>
        public Errors.Error Read()
        {
            Errors.Error e = null;

            // Must be set before NextDataBlock, which reads the file path from this data file.
            _extractor.DataFile = this;
            DataBlock dataBlock;
            // The whole file arrives as a single block, so one call is enough; the block is only
            // added when extraction reported no error.
            if ( ( e = _extractor.NextDataBlock( out dataBlock ) ) == null )
            {
                e = Add( dataBlock );
            }

            return e;
        }
    }
}
