using System;
using System.Text.RegularExpressions;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Download;
using Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Downloader.BlockExtractor
{
    /// <summary>
    /// HexRecordDataExtractor.
    /// </summary>
    public class HexRecordDataExtractor : DataBlockExtractor
    {
        /// <summary>
        /// Variable to hold the intel hex record to extract
        /// </summary>
        protected HexRecord _record;
        /// <summary>
        /// The address of the last extended address record, to which data record offsets are added
        /// </summary>
        protected uint _baseAddress;
        /// <summary>
        /// RECORD_REGEX
        /// </summary>
        private readonly Regex RECORD_REGEX = new Regex(":[a-fA-F0-9]+");

        /// <summary>
        /// Constructor. Initialise instance variables.
        /// </summary>
        public HexRecordDataExtractor()
        {		
        }

        /// <summary>
        /// Returns the next data block from an IntelHex File, until it reaches the end of file.
        /// </summary>
        /// <param name="dataBlock">dataBlock</param>
        /// <returns>
        /// The data block created from the records in the file.
        /// </returns>
        public override Error NextDataBlock(out DataBlock dataBlock)
        {
            // Returns the next contiguous block. A block is started by an address record or by a
            // first data record. It ends at an end-of-file record, when a second extended address
            // record arrives, or at a data record whose address does not follow on from the
            // block's data. Returns a fatal error if no block could be built, even when the file
            // simply has no more records.
            Error e = null;
            // bExtendedData and bDataLoad mark that the block's address came from an extended
            // address record and still lacks the first data record's offset. Only bExtendedData is
            // ever set here.
            bool bExtendedData = false, bDataLoad = false, bBlockStarted = false, bEndFileRecard = false;
            DataBlock block = null;
            dataBlock = null;
            try
            {
                do
                {
                    // _record holds over between calls. A record that ended the previous block is
                    // handled again here as the start of the next block.
                    if (_record != null)
                    {
                        // Check record type
                        switch (_record.Type)
                        {
                            case HexRecordType.StartSegmentAddressRecord:
                            case HexRecordType.StartLinearAddressRecord:
                                //Not very useful and can be ignored
                                break;
                            case HexRecordType.DataRecord:
                                // This is the first data record after an extended address. Its
                                // 16-bit offset is added to the base. For example, a base of
                                // 0x00010000 plus an offset of 0x0200 gives a block address of
                                // 0x00010200.
                                if (bExtendedData | bDataLoad)
                                {
                                    bExtendedData = bDataLoad = false;
                                    uint offset;
                                    e = ((DataRecord)_record).GetAddress(out offset);
                                    if (e == null)
                                    {
                                        block.Address += offset;
                                    }
                                }
                                else if (!bBlockStarted)
                                {
                                    DataRecord drecord = (DataRecord)_record;
                                    block = new DataBlock();
                                    uint address;
                                    e = drecord.GetAddress(out address);
                                    if (e == null)
                                    {
                                        bExtendedData = bDataLoad = false;
                                        block.Address = _baseAddress + address;
                                        bBlockStarted = true;
                                    }
                                }
                                else
                                {
                                    // A later data record must follow on from the block's data. One
                                    // that does not is not consumed; it remains in _record and the
                                    // next call starts the next block at its address.
                                    uint address;
                                    e = ((DataRecord)_record).GetAddress(out address);
                                    if (e == null && _baseAddress + address != block.Address + (uint)block.Length)
                                    {
                                        bEndFileRecard = true;
                                        break;
                                    }
                                }
                                // The record's data is still appended when GetAddress failed. The
                                // loop then stops on the non-null error.
                                if (block != null)
                                {
                                    block.Add(_record.Data);
                                    break;
                                }
                                else
                                {
                                    e = new Error(null, ErrorLevel.Fatal, ErrorNumberType.DownloadInvalidHexRecordType,
                                                            "Invalid Hex Record Type - block is null");
                                }
                                break;
                            case HexRecordType.EndOfFileRecord: //end of file record has been found
                                // An end-of-file record before any block has started is passed
                                // over. The loop then reads the next record, which is null at the
                                // end of the file, so no block results.
                                if (!bBlockStarted) break;
                                // The end-of-file record stays in _record. If NextDataBlock is
                                // called again, it is reprocessed with a fresh state and yields no
                                // block.
                                bEndFileRecard = true;
                                break;
                            case HexRecordType.ExtendedLinearAddressRecord:
                                if (!bBlockStarted)
                                {
                                    ExtendedLinearAddressRecord extendedRecord = (ExtendedLinearAddressRecord)_record;
                                    block = new DataBlock();
                                    uint addr;
                                    //get the address for the data block
                                    e = extendedRecord.GetAddress(out addr);
                                    if (e == null)
                                    {
                                        // this extended address becomes the address until the next extended address.
                                        bExtendedData = true;
                                        block.Address = _baseAddress = addr;
                                        //set the block started so you know to keep going
                                        bBlockStarted = true;
                                        break;
                                    }
                                    else
                                    {
                                        bEndFileRecard = true;
                                    }
                                    break;
                                }
                                else
                                {
                                    // The record is not consumed here. It remains in _record, so
                                    // the next call starts the next block from this address.
                                    bEndFileRecard = true; // Implies an end of block
                                    break;
                                }
                            case HexRecordType.ExtendedSegmentAddressRecord:
                                if (!bBlockStarted)
                                {
                                    ExtendedSegmentAddressRecord segRecord = (ExtendedSegmentAddressRecord)_record;
                                    block = new DataBlock();
                                    uint addr;
                                    e = segRecord.GetAddress(out addr);
                                    if (e == null)
                                    {
                                        bExtendedData = true;
                                        block.Address = _baseAddress = addr;
                                        bBlockStarted = true;
                                        break;
                                    }
                                    else
                                    {
                                        bEndFileRecard = true;
                                    }
                                    break;
                                }
                                else
                                {
                                    bEndFileRecard = true; // Implies an end of block
                                    break;
                                }
                            default: //weird record type?
                                e = new Error(null, ErrorLevel.Fatal, ErrorNumberType.DownloadInvalidHexRecordType, "Invalid Hex Record Type");
                                break;
                        }
                    }
                    //read another record unless the end-file record has been found
                    if (!bEndFileRecard)
                    {
                        // Reading stops when NextRecord returns an error or a null record.
                        // Reaching the end of the file without an end-of-file record still returns
                        // the partly built block.
                        e = ((IntelHexFile)_dataFile).NextRecord(out _record);
                    }
                } while (e == null && _record != null && !bEndFileRecard);

            }
            catch (Exception ex)
            {
                // Any exception is turned into a fatal error. Whatever block was built so far is
                // still returned through dataBlock.
                e = new Error(ex, ErrorLevel.Fatal, ErrorNumberType.DownloadDataBlockError, "Exception in NextDataBlock");
            }
            dataBlock = block;
            if (dataBlock == null)
            {
                // This replaces any earlier error, so a parse failure before the first block is
                // reported as a null block.
                e = new Error(null, ErrorLevel.Fatal, ErrorNumberType.DownloadDataBlockError, "DataBlock is null");
            }
            return e;
        }
    }
}
