/*
 * Decodes one raw fault record (OmiScanDtc) into a trouble code, module id, frame number, text or
 * FMI, with a Has flag per field so callers know which ones the format supplied. Parse chooses a
 * decoder by dtc.Format and sets DTCType: pending, freeze-frame and active/previous formats change
 * it, and the others leave it as fault code. The setters for TroubleCode, FaultText, FrameNumber
 * and FMI raise their own Has flags, while the decoders set HasCMid by hand. Multi-byte values
 * come either from ScanMath.IntFrom2ScanBytes or from explicit little-endian shifts.
 */
using System;
using System.Collections.Generic;

using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class FaultInformation
    {
        private int _troubleCode;
        private string _faultText;
        private int _frameNumber;
        private OmiScanDTCType _DTCType;
        private string _FMI;
        
        /// <summary>
        /// Read-only from outside; only Parse sets the backing field.
        /// </summary>
        public OmiScanDTCType DTCType
        {
            get
            {
                return _DTCType;
            }
        }

        public int TroubleCode
        {
            get { return _troubleCode; }
            set
            {
                HasTroubleCode = true;
                _troubleCode = value;
            }
        }

        /// <summary>
        /// Plain auto-property: assigning it does not raise HasCMid.
        /// </summary>
        public int CMid { get; set; }

        public String FaultText
        {
            get { return _faultText; }
            set
            {
                HasFaultText = true;
                _faultText = value;
            }
        }

        public int IXVIVANTroubleCode { get; set; }

        public int FrameNumber
        {
            get { return _frameNumber; }
            set
            {
                HasFrameNumber = true;
                _frameNumber = value;
            }
        }

        public String FMI
        {
            get { return _FMI; }
            set
            {
                HasFMI = true;
                _FMI = value;
            }
        }

        public Boolean HasTroubleCode { get; set; }
        public Boolean HasCMid { get; set; }
        public Boolean HasFaultText { get; set; }
        public Boolean HasIXVIVANTroubleCode { get; set; }
        public Boolean HasFrameNumber { get; set; }
        public Boolean HasFMI { get; set; }

        /// <summary>
        /// All flags start false, so a format that Parse does not list returns an object with every
        /// flag false and type DTC_FaultCode.
        /// </summary>
        public FaultInformation()
        {
            HasTroubleCode = false;
            HasCMid = false;
            HasFaultText = false;
            HasIXVIVANTroubleCode = false;
            HasFrameNumber = false;
            HasFMI = false;
        }

        public static FaultInformation Parse(OmiScanDtc dtc)
        {
            // Defaults to DTC_FaultCode; only the pending, freeze-frame and active/previous cases
            // below override it.
            var faultInfo = new FaultInformation() { _DTCType = OmiScanDTCType.DTC_FaultCode};
            switch (dtc.Format)
            {
                case OmiScanDataFormat.BYTE:

                    faultInfo.ParseByte(dtc);

                    break;

                case OmiScanDataFormat.PENDING_FAULTS_WORD:
                    faultInfo._DTCType = OmiScanDTCType.DTC_Pending;
                    faultInfo.ParseWord(dtc);
                    break;

                case OmiScanDataFormat.FREEZE_FRAME_WORD:
                    faultInfo._DTCType = OmiScanDTCType.DTC_FreezeFrame;
                    faultInfo.ParseWord(dtc);
                    break;

                case OmiScanDataFormat.WORD:
                case OmiScanDataFormat.KOEO:
                case OmiScanDataFormat.KOER:

                    faultInfo.ParseWord(dtc);

                    break;

                case OmiScanDataFormat.LONG:

                    faultInfo.ParseLong(dtc);

                    break;

                case OmiScanDataFormat.ASCII_STRING:

                    faultInfo.ParseString(dtc);

                    break;

                case OmiScanDataFormat.FIVE_CHAR:

                    faultInfo.ParseFiveChar(dtc);

                    break;

                case OmiScanDataFormat.IXVIVAN_FORMAT:

                    faultInfo.ParseIXVIVANFormat(dtc);

                    break;

                case OmiScanDataFormat.PENDING_FAULTS_DTC:
                    faultInfo._DTCType = OmiScanDTCType.DTC_Pending;
                    faultInfo.ParseDTC(dtc);

                    break;

                case OmiScanDataFormat.DTC:
                case OmiScanDataFormat.VEHICLE_DTC:
                    faultInfo.ParseDTC(dtc);

                    break;

                case OmiScanDataFormat.FREEZE_FRAME_DTC:
                    faultInfo._DTCType = OmiScanDTCType.DTC_FreezeFrame;
                    faultInfo.ParseFreezeFrameDTC(dtc);

                    break;


                case OmiScanDataFormat.EOBD_DTC:

                    faultInfo.ParseEobdDtc(dtc);

                    break;

                case OmiScanDataFormat.EOBD_PENDING:
                    faultInfo._DTCType = OmiScanDTCType.DTC_Pending;
                    faultInfo.ParseEobdDtc(dtc);

                    break;

                case OmiScanDataFormat.EOBD_FREEZE_FRAME:
                    faultInfo._DTCType = OmiScanDTCType.DTC_FreezeFrame;
                    faultInfo.ParseEobdFreezeFrameDTC(dtc);

                    break;

                case OmiScanDataFormat.GM_DTC:

                    faultInfo.ParseGMDTC(dtc);

                    break;

                case OmiScanDataFormat.DTC_FMI:

                    faultInfo.ParseDTCWithFMI(dtc);

                    break;

                case OmiScanDataFormat.Active_Previous_EOBD_DTC:
                    faultInfo._DTCType = OmiScanDTCType.DTC_ActivePrevious;
                    faultInfo.ParseEobdDtc(dtc);

                    break;
            }

            return faultInfo;
        }

        private void ParseIXVIVANFormat(OmiScanDtc dtc)
        {
            // CMid is assigned through the plain setter, so HasCMid stays false here, and
            // HasIXVIVANTroubleCode is set by hand.
            HasIXVIVANTroubleCode = true;
            // The module id is the 2-byte value at offset 0 and the trouble code the one at offset
            // 2; the TroubleCode setter raises HasTroubleCode.
            CMid = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 0);
            TroubleCode = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 2);
        }

        private void ParseString(OmiScanDtc dtc)
        {
            FaultText = GetZeroTerminatedString(dtc.DTCBytes);
        }

        /// <summary>
        /// Five-byte layout: a 2-byte CMid at 0, one frame byte at 2, and a 2-byte code at 3.
        /// </summary>
        private void ParseEobdFreezeFrameDTC(OmiScanDtc dtc)
        {
            HasCMid = true;
            CMid = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 0);
            FrameNumber = dtc.DTCBytes[2];
            TroubleCode = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 3);
        }

        /// <summary>
        /// A 2-byte CMid at 0 and a 2-byte code at 2; EOBD pending and active/previous records use
        /// the same layout.
        /// </summary>
        private void ParseEobdDtc(OmiScanDtc dtc)
        {
            HasCMid = true;
            CMid = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 0);
            TroubleCode = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 2);
        }

        /// <summary>
        /// A one-byte CMid, followed by a 2-byte code starting at offset 1.
        /// </summary>
        private void ParseDTC(OmiScanDtc dtc)
        {
            HasCMid = true;
            CMid = dtc.DTCBytes[0];
            TroubleCode = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 1);
        }

        private void ParseFreezeFrameDTC(OmiScanDtc dtc)
        {
            HasCMid = true;
            // CMid is a single byte at byte 0, and the frame number is read from byte 1.
            CMid = dtc.DTCBytes[0];
            FrameNumber = dtc.DTCBytes[1];
            TroubleCode = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 2);
        }

        /// <summary>
        /// Every byte becomes one character, zeros included, unlike ParseString, which stops at the
        /// first zero; Convert.ToChar maps byte n to char n.
        /// </summary>
        private void ParseFiveChar(OmiScanDtc dtc)
        {
            var faultText = string.Empty;
            foreach (byte b in dtc.DTCBytes)
            {
                faultText += Convert.ToChar(b).ToString();
            }

            FaultText = faultText;
        }

        /// <summary>
        /// Four bytes, little-endian with byte 0 lowest. Example: 01 02 00 00 gives 0x0201 = 513,
        /// and a byte of 0x80 or more at index 3 makes the result negative.
        /// </summary>
        private void ParseLong(OmiScanDtc dtc)
        {
            TroubleCode = dtc.DTCBytes[0] + (dtc.DTCBytes[1] << 8) + (dtc.DTCBytes[2] << 16) + (dtc.DTCBytes[3] << 24);
        }

        private void ParseWord(OmiScanDtc dtc)
        {
            TroubleCode = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 0);
        }

        private void ParseByte(OmiScanDtc dtc)
        {
            // A single byte, so the code lies in 0..255.
            TroubleCode = dtc.DTCBytes[0];
        }

        private void ParseGMDTC(OmiScanDtc dtc)
        {
            // The same 4-byte little-endian assembly as ParseLong gives the CMid, and the code is
            // the 2-byte value at offset 4; HasCMid is not set here.
            CMid = dtc.DTCBytes[0] + (dtc.DTCBytes[1] << 8) + (dtc.DTCBytes[2] << 16) + (dtc.DTCBytes[3] << 24);
            TroubleCode = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 4);
        }

        private void ParseDTCWithFMI(OmiScanDtc dtc)
        {
            TroubleCode = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 0);
            // FMI is stored as the decimal text of the 2-byte value at offset 2; a value of 31
            // becomes "31".
            FMI = ScanMath.IntFrom2ScanBytes(dtc.DTCBytes, 2).ToString();
        }

        /// <summary>
        /// Reads up to the first zero byte or the end of the list, so an empty list or a leading
        /// zero gives an empty string.
        /// </summary>
        private string GetZeroTerminatedString(List<byte> messageBytes)
        {
            string str = string.Empty;

            int i = 0;

            while (i < messageBytes.Count && messageBytes[i] != 0)
            {
                // Add the character to the string.
                str += Convert.ToChar(messageBytes[i++]).ToString();
            }

            return str;
        }
    }
}
