using System.Text.RegularExpressions;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader.BlockExtractor;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download.SRecord
{
    /// <summary>
    ///     Models an Motorolla S-Record file and provides methods to retrieve
    ///     and validate its contained records.
    /// </summary>
    public class SRecordFile : DataFile
    {
        /// <summary>
        /// Accepts only the record types S0, S1, S2, S3, S5, S7, S8 and S9. The commas inside the
        /// class also match a literal comma after the 'S'.
        /// </summary>
        private readonly Regex RECORD_REGEX = new Regex("S[0,1,2,3,5,7,8,9][a-fA-F0-9]+");

        public SRecordFile(string filePath, DataBlockExtractor extractor) : base(filePath, extractor)
        {
        }

        public SRecordFile(System.IO.Stream dataStream, DataBlockExtractor extractor) : base(dataStream, extractor)
        {
        }

        protected bool MatchRecord(string line, out Match match)
        {
            if (line != null)
            {
                match = RECORD_REGEX.Match(line);
                return match.Success ? true : false;
            }

            // Calling Match with a null line throws ArgumentNullException, so this path never
            // reaches its return false.
            match = RECORD_REGEX.Match(line);
            return false;
        }

        /// <summary>
        ///     Returns the next record from the opened file.
        /// </summary>
        /// <returns>
        ///     An SRecord object representing the next valid record in the opened file
        ///     or null if no more records can be read from the file.
        /// </returns>
        public SRecord NextRecord()
        {
            string line;

            // Lines with no matching record are skipped. Only the matched substring is passed on,
            // so leading text and trailing whitespace are dropped.
            while ((line = _reader.ReadLine()) != null)
            {
                Match match;
                if (MatchRecord(line, out match))
                {
                    return SRecord.Create(match.ToString());
                }
            }

            return null;
        }
    }
}
