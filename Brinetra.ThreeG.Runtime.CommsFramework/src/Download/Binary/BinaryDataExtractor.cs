/*
 * Reads the whole dataset file named by the inherited _dataFile into one DataBlock and reports
 * failures as an Error instead of throwing. NextDataBlock opens the file read-only while still
 * letting others read it, reads every byte with one Read call, and adds the bytes to the block
 * only when the full length came back. A missing file, a short read or any exception gives a
 * critical error, and no bytes are added to the block. _dataFile must already be set, as
 * BinaryFile.Read does before calling it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.Binary
{
    using IO = System.IO;
    using Xml = System.Xml;

    using DataTypes   = Brinetra.ThreeG.DataTypes;
    using Errors      = DataTypes.Errors;
    using Config      = Brinetra.ThreeG.DataTypes.Config;
    using Queue       = Brinetra.ThreeG.DataTypes.Queue;
    using Extractor   = Brinetra.ThreeG.Runtime.CommsFramework.Downloader.BlockExtractor;
    using Utilities   = Brinetra.ThreeG.Utilities;

    public class BinaryDataExtractor : Extractor.DataBlockExtractor
    {
        public BinaryDataExtractor() : base()
        {
        }

        public override Errors.Error NextDataBlock( out DataBlock dataBlock )
        {
            Errors.Error e = null;

            IO.FileStream file = null;
            // The block is created before the try so the out parameter is assigned on every path,
            // including when an exception is caught.
            dataBlock = new DataBlock();
            try
            {
                // Confirm file existance.
                if ( IO.File.Exists( _dataFile.FilePath ) )
                {
                    // Open the file.
                    file = IO.File.Open( _dataFile.FilePath, IO.FileMode.Open, IO.FileAccess.Read, IO.FileShare.Read );

                    // Read the data.
                    byte[] data = new byte[file.Length];
                    // One Read call can return fewer bytes than asked for; that case is not
                    // retried but reported as an error.
                    if ( file.Read( data, 0, ( int )file.Length ) == ( int )file.Length )
                    {
                        // Copy the data to block.
                        dataBlock.Add( data );
                    }
                    else
                    {
                        e = new Errors.Error( null,
                                              Errors.ErrorLevel.ERR_CRITICAL,
                                              Errors.ErrorNumberType.E_UNABLE_TO_PROCESS_DATASET_FILE,
                                              "Failed to exctract all bytes from dataset file" );
                    }

                    // Close the file.
                    file.Close();
                }
                else
                {
                    e = new Errors.Error( null,
                                          Errors.ErrorLevel.ERR_CRITICAL,
                                          Errors.ErrorNumberType.E_DATASET_FILE_NOT_EXIST,
                                          "Dataset file does not exist",
                                          _dataFile.FilePath );
                }
            }
            catch ( Exception ex )
            {
                e = new Errors.Error( ex,
                                      Errors.ErrorLevel.ERR_CRITICAL,
                                      Errors.ErrorNumberType.E_EXCEPTION_OCCURRED_DATA_DOWNLOADER,
                                      "Exception in NextDataBlock" );
            }
            finally
            {
                // Closing again here releases the file when an exception is thrown after it was
                // opened; a second Close on a FileStream does nothing.
                if ( file != null )
                {
                    file.Close();
                }
            }

            // Null means the block holds the whole file.
            return e;
        }
    }
}
