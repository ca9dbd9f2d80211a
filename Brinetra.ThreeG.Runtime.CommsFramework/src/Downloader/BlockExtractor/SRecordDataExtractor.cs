/*
 * Reads S-records from the file in _dataFile and joins their data into one DataBlock per call. The
 * block takes its address from the first S1, S2 or S3 record, and later data bytes are appended in
 * file order. Reading stops at a termination record or when the file returns no more records.
 * NextDataBlock casts _dataFile to SRecordFile, which the file-taking constructor supplies.
 */
using System;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Download;
using Brinetra.ThreeG.Runtime.CommsFramework.Download.SRecord;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Downloader.BlockExtractor
{
    /// <summary>
    /// SRecordDataExtractor
    /// </summary>
    public class SRecordDataExtractor : DataBlockExtractor
    {
        /// <summary>
        /// Empty constructor
        /// </summary>
        public SRecordDataExtractor()
        {
        }

        /// <summary>
        /// Construct a SRecodDataExtractor and set the data file to be the one supplied.
        /// </summary>
        /// <param name="file">DataFile</param>
        public SRecordDataExtractor(SRecordFile file)
        {
            _dataFile = file as DataFile;
        }

        /// <summary>
        /// NextDataBlock
        /// </summary>
        /// <param name="dataBlock">dataBlock</param>
        /// <returns>err</returns>
        public override Error NextDataBlock(out DataBlock dataBlock)
        {
            Error err = null;
            SRecord record;
            bool newBlock = true;
            bool blockFinished = false;
            DataBlock block = null;
            dataBlock = null;
            try
            {
                // NextRecord is called before blockFinished is checked, so the record after an
                // S7–S9 would be read if the break below did not end the loop first.
                while ((record = ((SRecordFile)_dataFile).NextRecord()) != null && !blockFinished)
                {
                    //check for the supported record formats, anything unsupported is ignored.
                    switch (record.Type)
                    {
                        case SRecordType.S1:
                        case SRecordType.S2:
                        case SRecordType.S3:
                            DataRecord drecord = (DataRecord)record;
                            if (newBlock)
                            {
                                block = new DataBlock();
                                block.Address = drecord.Address;
                                newBlock = false;
                            }
                            // Later record addresses are not checked, so a 16-byte record at
                            // 0x1000 followed by one at 0x2000 gives a 32-byte block addressed
                            // 0x1000.
                            block.Add(drecord.Data);
                            break;
                        case SRecordType.S7:	// Termination records
                        case SRecordType.S8:
                        case SRecordType.S9:
                            blockFinished = true;	// block is complete
                            break;
                        case SRecordType.S0:	// Ignorable records
                        case SRecordType.S5:	
                            break;
                        default:
                            // The error is kept, but reading continues and later data records are
                            // still added.
                            err = new Error(null, ErrorLevel.Fatal, ErrorNumberType.DownloadInvalidSRecordType,
                                            "Invalid SRecord Type");
                            break;
                    }
                    if (record.IsTerminationRecord()) break;
                }
                // This line is skipped after an exception, so dataBlock stays null even if some
                // records were already added.
                dataBlock = block;
            }
            catch (Exception exp)
            {
                err = new Error(exp, ErrorLevel.Fatal, ErrorNumberType.DownloadDataBlockError,
                                                "Exception in NextDataBlock");
            }
            // A call that finds no data record returns this fatal error, even when the file has
            // simply run out, and it replaces any earlier error.
            if (block == null)
            {
                err = new Error(null, ErrorLevel.Fatal, ErrorNumberType.DownloadDataBlockError,
                                "DataBlock is null");
            }
            return err;
        }
    }
}
