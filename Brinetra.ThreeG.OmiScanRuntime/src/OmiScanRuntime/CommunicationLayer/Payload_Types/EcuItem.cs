/*
 * Decodes one ECU entry from a scan-tool message. Byte 2 gives the index, and byte 3 picks how the
 * bytes from offset 5 onward become the Id string: a decimal number for BYTE, WORD and LONG, raw
 * characters for ASCII_STRING, or empty for UNDEFINED. Messages shorter than five bytes throw, and
 * so do unknown format codes.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// Container for detected ECU item recieved from a scan tool
    /// </summary>
    public class EcuItem
    {
        /// <summary>
        /// Offsets into the message. Byte 4 is never read here, so numeric and text data always
        /// start at offset 5.
        /// </summary>
        private const int _minSize = 5;
        private const int _indexIdx = 2;
        private const int _formatIdx = 3;
        private const int _dataIdx = 5;

        private string _id;

        public int Index { get; set; }

        public string Id { get { return _id; } set { _id = value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public EcuItem(List<byte> messageBytes)
        {
            if (messageBytes.Count >= _minSize)
            {
                Index = messageBytes[_indexIdx];
                switch ((OmiScanDataFormat)messageBytes[_formatIdx])
                {
                    case OmiScanDataFormat.UNDEFINED:
                        {
                            _id = string.Empty;
                            break;
                        }
                    case OmiScanDataFormat.BYTE:
                        {
                            _id = messageBytes[_dataIdx].ToString();
                            break;
                        }
                    case OmiScanDataFormat.WORD:
                        {
                            // WORD is two bytes, low byte first: 0x34 at offset 5 and 0x12 at
                            // offset 6 give 4660, stored as the text "4660".
                            _id = Convert.ToString(ScanMath.GetInt16(messageBytes, _dataIdx));
                            break;
                        }
                    case OmiScanDataFormat.LONG:
                        {
                            // LONG is four bytes, low byte first, combined as an int and written
                            // out in decimal.
                            _id = Convert.ToString(messageBytes[_dataIdx] + (messageBytes[_dataIdx + 1] << 8) + (messageBytes[_dataIdx + 2] << 16) + (messageBytes[_dataIdx + 3] << 24));
                            break;
                        }
                    case OmiScanDataFormat.ASCII_STRING:
                        {
                            // The text runs from offset 5 to the end of the message, one character
                            // per byte, with no handling of a zero terminator.
                            _id = ScanMath.ToChars(messageBytes, _dataIdx);
                            break;
                        }
                    default:
                        {
                            throw new Exception("ECU Item. Invalid format specified");
                        }
                }
            }
            else
                throw new Exception("ECU Item. Insuficiant data to create object");
        }
    }
}
