/*
 * Parses a fault (DTC) data block into header fields and a list of raw fault entries. The
 * constructor reads the DTC kind from byte 1 or the low six bits of byte 5, a little-endian ECU
 * number from bytes 2-3, a completion status from the top two bits of byte 5 and display flags
 * from byte 6. It then creates one instance of every class in the executing assembly that derives
 * directly from FaultFormatParserBase. The bytes from offset 7 onward go to the first of those
 * whose format list contains the masked format. Each parser cuts the bytes into OmiScanDtc
 * entries, fixed-size or zero-terminated, and Info renders the result as XML for logging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public class FaultDataBlock : ILogScan
    {
        private const int _DTCTypeIdx = 1;
        private const int _ecuNumberIdx = 2;
        /// <summary>
        /// Byte 5 packs a two-bit status (bits 6-7) over a six-bit format code (bits 0-5); fault
        /// data runs from byte 7 to the end of the message.
        /// </summary>
        private const int _faultFormatIdx = 5;
        private const int _displayFormatIdx = 6;            // bit0-2 of the byte[6] in the spec
        private const int _faultCodeIdx = 7;
        /// <summary>
        /// Display flags in byte 6: bit 0 is P-code, bit 1 decimal, bit 2 BCD. Higher bits are
        /// ignored.
        /// </summary>
        private const int _pcodeMask = 0x01;
        private const int _decimalMask = 0x02;
        private const int _bcdMask = 0x04;

        OmiScanDTCType _DTCType;
        int _ecuNumber;
        OmiScanDataStatus _dataStatus;
        bool _isHex;
        bool _isPCode;
        bool _isDecimal;
        bool _isBCD;
        /// <summary>
        /// Starts empty and is replaced by the chosen parser's list; if no parser claims the
        /// format, it stays empty.
        /// </summary>
        List<OmiScanDtc> _faultList = new List<OmiScanDtc>();

        #region Properties

        public int EcuNumber { get { return _ecuNumber; } }

        public OmiScanDataStatus DataStatus { get { return _dataStatus; } }

        public OmiScanDTCType DTCType { get { return _DTCType; } }

        /// <summary>
        /// The flags are set from byte 6 in the constructor but stay writable afterwards, and IsHex
        /// is not recomputed when the others change.
        /// </summary>
        public bool IsPCode { get { return _isPCode; } set { _isPCode = value; } }

        public bool IsHex { get { return _isHex; } set { _isHex = value; } }

        public bool IsDecimal { get { return _isDecimal; } set { _isDecimal = value; } }

        public bool IsBCD { get { return _isBCD; } set { _isBCD = value; } }

        public List<OmiScanDtc> FaultList 
        { 
            get { return _faultList; } 
            set { _faultList = value; } 
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public FaultDataBlock(List<byte> messageBytes)
        {
            _DTCType = DTCTypeFromList(messageBytes);
            // Read low byte first: 0x05 at byte 2 and 0x01 at byte 3 give ECU number 261.
            _ecuNumber = ScanMath.GetInt16(messageBytes, _ecuNumberIdx);

            // For example, byte 5 = 0x42 masks to 0x40, giving HasAdditionalData, while its low
            // bits 0x02 are the format. A value of 0xC0 matches no status and throws before any
            // faults are parsed.
            int dataStatus = (messageBytes[_faultFormatIdx] & 0xC0); //top two bits of byte5
            if (dataStatus == 0)
            {
                _dataStatus = OmiScanDataStatus.DataComplete;
            }
            else if (dataStatus == 64)
            {
                _dataStatus = OmiScanDataStatus.HasAdditionalData;
            }
            else if (dataStatus == 128)
            {
                _dataStatus = OmiScanDataStatus.IsAdditionalData;
            }
            else
            {
                throw new Exception("Fault Data Block - Invalid fault type specified");
            }

            byte format = messageBytes[_displayFormatIdx];
            _isPCode = Convert.ToBoolean(format & _pcodeMask);
            _isDecimal = Convert.ToBoolean(format & _decimalMask);
            _isBCD = Convert.ToBoolean(format & _bcdMask);

            // Hex is only the fallback when none of the three flags is set. The flags are
            // independent, so byte 6 = 0x05 sets both P-code and BCD and leaves hex false.
            _isHex = ((!_isPCode && !_isDecimal) && !_isBCD);

            // The parser list is rebuilt through reflection for every block, so each block works
            // with fresh parser instances.
            List<IFaultFormatParser> parsers = GenerateParserList();

            PopulateFaultList(messageBytes, parsers);    
        }

        /// <summary>
        /// Byte 1 values 35 and 43 decide the kind directly. For any other value, the masked format
        /// in byte 5 decides: the three freeze-frame formats map to DTC_FreezeFrame and everything
        /// else to DTC_FaultCode.
        /// </summary>
        private static OmiScanDTCType DTCTypeFromList(List<byte> messageBytes)
        {
            OmiScanDTCType _DTCType;
            switch (messageBytes[_DTCTypeIdx])
            {
                case 35:
                    {
                        _DTCType = OmiScanDTCType.DTC_Pending;
                        break;
                    }
                case 43:
                    {
                        _DTCType = OmiScanDTCType.DTC_ActivePrevious;
                        break;
                    }
                default:
                    {
                        // The status bits are masked off before byte 5 is cast, so these cases
                        // match whatever the status bits are.
                        OmiScanDataFormat format = (OmiScanDataFormat)((byte)(messageBytes[_faultFormatIdx] & 0x3F));
                        switch (format)
                        {
                            case OmiScanDataFormat.FREEZE_FRAME_DTC:
                            case OmiScanDataFormat.FREEZE_FRAME_WORD:
                            case OmiScanDataFormat.EOBD_FREEZE_FRAME:
                                {
                                    _DTCType = OmiScanDTCType.DTC_FreezeFrame;
                                    break;
                                }
                            default:
                                {
                                    _DTCType = OmiScanDTCType.DTC_FaultCode;
                                    break;
                                }
                        }
                        break;
                    }
            }
            return _DTCType;
        }

        /// <summary>
        /// Takes the first parser, in list order, whose format list holds the code; later matches
        /// are never tried. The parser gets a new list holding only bytes 7 onward.
        /// </summary>
        private void PopulateFaultList(List<byte> messageBytes, List<IFaultFormatParser> parserList)
        {
            int parserIdx = 0;
            // The status bits are masked off before choosing a parser, as in DTCTypeFromList.
            OmiScanDataFormat format = (OmiScanDataFormat)((byte)(messageBytes[_faultFormatIdx] & 0x3F));

            while (parserIdx < parserList.Count)
            {
                if (parserList[parserIdx].CanParse(format) == true)
                {
                    _faultList = parserList[parserIdx].Parse(format, messageBytes.GetRange(_faultCodeIdx, (messageBytes.Count - _faultCodeIdx)));
                    break;
                }
                parserIdx++;
            }
            _faultList.TrimExcess();
        }

        /// <summary>
        /// Only types whose immediate base class is FaultFormatParserBase are picked up, so a class
        /// deriving from one of the parsers below is skipped. Each one is created through its
        /// public parameterless constructor, which fills its format list.
        /// </summary>
        private static List<IFaultFormatParser> GenerateParserList()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Type[] types = assembly.GetTypes();
            List<IFaultFormatParser> parseList = new List<IFaultFormatParser>();
            foreach (Type T in types)
            {
                if (T.BaseType == typeof(FaultFormatParserBase))
                {
                    parseList.Add(assembly.CreateInstance(T.FullName) as IFaultFormatParser);
                }
            }
            return parseList;
        }
        #region ILogScan Members

        /// <summary>
        /// Builds XML fragments through LogHelper for the header fields. When the list is non-null,
        /// it also adds the entry count and each entry's raw bytes as space-separated hex, such as
        /// "01 A2".
        /// </summary>
        public string Info
        {
            get
            {
                var sb = new StringBuilder();
                LogHelper.AppendXML(sb, "DTCType", _DTCType.ToString());
                LogHelper.AppendXML(sb, "ecuNumber", _ecuNumber.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(sb, "IsHex", _isHex.ToString());
                LogHelper.AppendXML(sb, "IsPCode", _isPCode.ToString());
                LogHelper.AppendXML(sb, "IsDecimal", _isDecimal.ToString());
                LogHelper.AppendXML(sb, "IsBCD", _isBCD.ToString());
                if (_faultList != null)
                {
                    LogHelper.AppendXML(sb, "NoOFDTCs", _faultList.Count.ToString(CultureInfo.InvariantCulture));
                    foreach (OmiScanDtc dtc in _faultList)
                    {
                        LogHelper.AppendXML(sb, "DTC", LogScan.Items2XML("Raw", ScanMath.BytesAsString(dtc.DTCBytes)));
                    }
                }
                return sb.ToString();
            }
        }

        #endregion
    }

    /// <summary>
    /// A container for a single fault and its format
    /// </summary>
    public class OmiScanDtc
    {
        /// <summary>
        /// Keeps the byte list it is given as-is. The parsers hand each entry its own list, either
        /// from GetRange or a freshly built list.
        /// </summary>
        private OmiScanDataFormat _format;
        private List<byte> _dtcBytes = new List<byte>();

        #region Properties
        public OmiScanDataFormat Format { get { return _format; } set { _format = value; } }

        public List<byte> DTCBytes { get { return _dtcBytes; } set { _dtcBytes = value; } }
        #endregion

        public OmiScanDtc(OmiScanDataFormat format, List<byte> faultBytes)
        {
            _format = format;
            _dtcBytes = faultBytes;
        }
    }

    /// <summary>
    /// Various fault parsers
    /// </summary>
    public abstract class FaultFormatParserBase : IFaultFormatParser
    {
        /// <summary>
        /// Filled by each subclass constructor with the format codes it handles; CanParse is a
        /// plain membership test on this list.
        /// </summary>
        private List<OmiScanDataFormat> _parseList = new List<OmiScanDataFormat>();

        #region Properties
        public List<OmiScanDataFormat> ParseList
        {
            get { return _parseList; }
        }
        #endregion

        protected FaultFormatParserBase()
        {
        }

        #region IFaultFormatParser Members
        public bool CanParse(OmiScanDataFormat formatId)
        {
            return ParseList.Contains(formatId);
        }

        public abstract List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes);
        #endregion

        /// <summary>
        /// Cuts the bytes into consecutive chunks of faultSize: six bytes at size 2 give three
        /// entries, bytes 0-1, 2-3 and 4-5. Empty input gives an empty list. A byte count that is
        /// not a multiple of faultSize makes the final GetRange throw.
        /// </summary>
        protected static List<OmiScanDtc> CreateList(OmiScanDataFormat format, List<byte> faultBytes, int faultSize)
        {
            var returnList = new List<OmiScanDtc>();
            for (int i = 0; i < faultBytes.Count; i += faultSize)
            {
                returnList.Add(new OmiScanDtc(format, faultBytes.GetRange(i, faultSize)));
            }
            returnList.TrimExcess();
            return returnList;
        }
    }

    public class ByteFaultFormatParser : FaultFormatParserBase
    {
        /// <summary>
        /// One byte per fault, for the BYTE format only.
        /// </summary>
        private const int _numFaultBytes = 1;

        #region Constructors

        public ByteFaultFormatParser()
        {
            ParseList.Add(OmiScanDataFormat.BYTE);
        }
        #endregion

        #region IFaultFormatParser Members

        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }

        #endregion
    }

    public class WordFaultFormatParser : FaultFormatParserBase
    {
        /// <summary>
        /// Two bytes per fault, shared by the five word-sized formats registered below.
        /// </summary>
        private const int _numFaultBytes = 2;

        #region Constructors
        public WordFaultFormatParser()
        {
            ParseList.Add(OmiScanDataFormat.WORD);                      // '02'
            ParseList.Add(OmiScanDataFormat.PENDING_FAULTS_WORD);         // '09'
            ParseList.Add(OmiScanDataFormat.KOEO);        // '0A'
            ParseList.Add(OmiScanDataFormat.KOER);        // '0B'
            ParseList.Add(OmiScanDataFormat.FREEZE_FRAME_WORD);    // '0C'
        }
        #endregion

        #region IFaultFormatParser Members

        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }

        #endregion
    }


    public class LongFaultFormatParser : FaultFormatParserBase
    {
        /// <summary>
        /// Four bytes per fault, for LONG.
        /// </summary>
        private const int _numFaultBytes = 4;

        #region Constructors
        public LongFaultFormatParser()
        {
            ParseList.Add(OmiScanDataFormat.LONG);
        }
        #endregion

        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }

    /// <summary>
    /// DTC code represented as a string format
    /// </summary>
    public class StringFaultFormatParser : FaultFormatParserBase
    {
        #region Constructors

        public StringFaultFormatParser()
        {
            ParseList.Add(OmiScanDataFormat.ASCII_STRING);
        }
        #endregion

        #region IFaultFormatParser Members
        /// <summary>
        /// Splits the bytes into zero-terminated strings and stores each entry without its
        /// terminator. Each step consumes the string plus one terminator, capped at what remains,
        /// so an unterminated last string still ends the loop. For example, 'P','1',0,'B',0 yields
        /// "P1" (3 bytes consumed), then "B" (2 bytes). Two zeros in a row produce an empty entry.
        /// </summary>
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            int index = 0;
            List<OmiScanDtc> faultList = new List<OmiScanDtc>();
            // A working copy is trimmed from the front, so faultBytes itself is never changed and
            // index counts the bytes used so far.
            List<byte> remainingFaultBytes = new List<byte>(faultBytes);

            while (index < faultBytes.Count)
            {
                OmiScanDtc faultBytesBlock = new OmiScanDtc(format, GetNextfault(remainingFaultBytes));
                faultList.Add(faultBytesBlock);
                int consumed = Math.Min(faultBytesBlock.DTCBytes.Count + 1, remainingFaultBytes.Count);
                remainingFaultBytes.RemoveRange(0, consumed);
                index += consumed;
            }
            return faultList;

        }

        /// <summary>
        /// Collects bytes from the start up to, but not including, the first zero, or to the end if
        /// there is none.
        /// </summary>
        private static List<byte> GetNextfault(List<byte> faults)
        {
            List<byte> nextString = new List<byte>();
            int index = 0;
            while ((index < faults.Count) && (faults[index] != 0x00))
            {
                nextString.Add(faults[index]);
                index++;
            }
            return nextString;
        }
        #endregion      
    }

    /// <summary>
    /// DTC code represented as a string format
    /// </summary>
    public class FiveCharFaultFormatParser : FaultFormatParserBase
    {
        /// <summary>
        /// Five bytes per fault.
        /// </summary>
        private const int _numFaultBytes = 5;

        #region Constructors
        public FiveCharFaultFormatParser()
        {
            ParseList.Add(OmiScanDataFormat.FIVE_CHAR);
        }
        #endregion

        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }

    /// <summary>
    /// IXVIVAN Specification for faults.
    /// </summary>
    public class IXVIVANFaultFormatParser : FaultFormatParserBase
    {
        /// <summary>
        /// Four bytes per fault for the IXVIVAN format.
        /// </summary>
        private const int _numFaultBytes = 4;

        #region Constructors
        public IXVIVANFaultFormatParser()
        {
            ParseList.Add(OmiScanDataFormat.IXVIVAN_FORMAT);
        }
        #endregion

        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }

    /// <summary>
    /// DTC Code format parser
    /// </summary>
    public class DtcFaultFormatParser : FaultFormatParserBase
    {
        /// <summary>
        /// Three bytes per fault, shared by the three DTC formats registered below.
        /// </summary>
        private const int _numFaultBytes = 3;

        #region Constructors
        public DtcFaultFormatParser()
        {
            ParseList.Add(OmiScanDataFormat.DTC);
            ParseList.Add(OmiScanDataFormat.PENDING_FAULTS_DTC);
            ParseList.Add(OmiScanDataFormat.VEHICLE_DTC);
        }
        #endregion

        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }

    public class FreezeFrameFaultParser : FaultFormatParserBase
    {
        /// <summary>
        /// Four bytes per fault for FREEZE_FRAME_DTC.
        /// </summary>
        private const int _numFaultBytes = 4;

        #region Constructors
        public FreezeFrameFaultParser()
        {
            ParseList.Add(OmiScanDataFormat.FREEZE_FRAME_DTC);
        }
        #endregion


        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }

    public class EOBDFaultFormatParser : FaultFormatParserBase
    {
        /// <summary>
        /// Four bytes per fault, shared by the two EOBD formats.
        /// </summary>
        private const int _numFaultBytes = 4;

        #region Constructors

        public EOBDFaultFormatParser()
        {
            ParseList.Add(OmiScanDataFormat.EOBD_DTC);
            ParseList.Add(OmiScanDataFormat.EOBD_PENDING);
        }
        #endregion
        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }

    public class EOBDFreezeFrameParser : FaultFormatParserBase
    {
        /// <summary>
        /// Five bytes per fault for EOBD freeze frames.
        /// </summary>
        private const int _numFaultBytes = 5;

        #region Constructors
        public EOBDFreezeFrameParser()
        {
            ParseList.Add(OmiScanDataFormat.EOBD_FREEZE_FRAME);
        }
        #endregion

        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }

    public class GMDtcParser : FaultFormatParserBase
    {
        /// <summary>
        /// Six bytes per fault, the widest fixed size among these parsers.
        /// </summary>
        private const int _numFaultBytes = 6;

        #region Constructors
        public GMDtcParser()
        {
            ParseList.Add(OmiScanDataFormat.GM_DTC);
        }
        #endregion

        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }

    public class DTCWithFMIParser : FaultFormatParserBase
    {
        /// <summary>
        /// Four bytes per fault for DTC_FMI.
        /// </summary>
        private const int _numFaultBytes = 4;
        #region Constructors

        public DTCWithFMIParser()
        {
            ParseList.Add(OmiScanDataFormat.DTC_FMI);
        }
        #endregion

        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }

    public class DTCPreviouslyActive : FaultFormatParserBase
    {
        /// <summary>
        /// Four bytes per fault for Active_Previous_EOBD_DTC.
        /// </summary>
        private const int _numFaultBytes = 4;
        #region Constructors
        public DTCPreviouslyActive()
        {
            ParseList.Add(OmiScanDataFormat.Active_Previous_EOBD_DTC);
        }
        #endregion

        #region IFaultFormatParser Members
        public override List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes)
        {
            return CreateList(format, faultBytes, _numFaultBytes);
        }
        #endregion
    }
}
