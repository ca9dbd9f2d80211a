using System.IO;
using System.Text.RegularExpressions;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader.BlockExtractor;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex
{
    /// <summary>
    ///     Models an Intel hex format file with methods for reading through
    ///     the avaialble records in the file.
    /// </summary>
    public class IntelHexFile : DataFile
    {
        /// <summary>
        /// The match takes the ':' and the hex digits that follow, so any trailing text or carriage
        /// return is ignored.
        /// </summary>
        private readonly Regex RECORD_REGEX = new Regex(":[a-fA-F0-9]+");

        public IntelHexFile(string filePath, DataBlockExtractor extractor) : base(filePath, extractor)
        {
        }

        public IntelHexFile(Stream hexdatastream, DataBlockExtractor extractor) : base(hexdatastream, extractor)
        {
        }

        /// <summary>
        ///     Function to determine if a string matches the Intel hex record regex as defined
        ///     by RECORD_REGEX
        /// </summary>
        /// <param name="line">
        ///     Stirng containing the line of text read fromt he hex input file.
        /// </param>
        /// <param name="match">
        ///     The resultant match constructed based on the regular expression pattern.
        /// </param>
        /// <returns>
        ///     Returns true if the line contains a record
        /// </returns>
        private bool MatchRecord(string line, out Match match)
        {
            if (line != null)
            {
                match = RECORD_REGEX.Match(line);
                return match.Success ? true : false;
            }

            // Match throws on a null line, so this return is not reached.
            match = RECORD_REGEX.Match(line);
            return false;
        }

        /// <summary>
        ///     Gets the next hexfile record from the currently open input file.
        /// </summary>
        /// <param name="record">
        ///     Returns output Hex record if the return value is a success.
        /// </param>
        /// <returns>
        ///     NULL if success else the returned error pointer with valid information describing the problem encountered.
        /// </returns>
        public Error NextRecord(out HexRecord record)
        {
            Error error = null;
            record = null;

            try
            {
                string line;

                // Lines that do not match, and records of an unknown type, are skipped until a
                // usable record is found or the stream ends.
                while ((line = _reader.ReadLine()) != null)
                {
                    Match match;
                    if (MatchRecord(line, out match))
                    {
                        // Create keeps the ':' because GetRecordType counts it when it skips to
                        // the type field.
                        record = HexRecord.Create(match.ToString());
                        if (record != null)
                        {
                            break;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                error = new Error(e, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_READ_ERROR, "Exception obtaining next record", "");
            }

            // End of stream and a caught exception both end up here. An exception error is
            // therefore replaced by the generic read error, because record is still null.
            if (record == null)
            {
                error = new Error(null, ErrorLevel.CRITICAL, ErrorNumberType.HEX_RECORD_READ_ERROR, "Unable to obtain next record", "");
            }

            return error;
        }
    }
}
