using System;
using System.Globalization;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// One fault code read from a control unit: its raw two-byte code, the code and text shown for
    /// it, and its status and type once decoded.
    /// </summary>
    public class Fault
    {
        public Fault()
        {
        }

        public Fault(int rawCode, string code, string description)
        {
            RawCode = rawCode;
            Code = code;
            DtcDisplayString = code;
            Description = description;
        }

        /// <summary>
        /// A fault from the handheld tool, with the variant (current, pending...) shown as its type
        /// and the module that reported it.
        /// </summary>
        public Fault(int rawCode, string code, string description, DTCVariant variant, string variantText, int ecuAddr)
            : this(rawCode, code, description)
        {
            Variant = variant;
            Type = variantText;
            EcuAddr = ecuAddr;
        }

        /// <summary>
        /// A fault from the database: the signature is the raw code written in hex.
        /// </summary>
        public Fault(string dtcSignature, string dtcDisplay, string description, string dtcSystem, bool isBitEncoded,
                     short bytePosition, short bitPosition, Guid statusParamListId, Guid typeParamListId)
            : this(dtcSignature, dtcDisplay, description, dtcSystem, isBitEncoded, bytePosition, bitPosition, null, statusParamListId, typeParamListId)
        {
        }

        public Fault(string dtcSignature, string dtcDisplay, string description, string dtcSystem, bool isBitEncoded,
                     short bytePosition, short bitPosition, Message request, Guid statusParamListId, Guid typeParamListId)
        {
            int rawCode;
            if (int.TryParse(dtcSignature, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rawCode))
            {
                RawCode = rawCode;
            }
            Code = dtcDisplay;
            DtcDisplayString = dtcDisplay;
            Description = description;
            DtcSystem = dtcSystem;
            IsBitEncoded = isBitEncoded;
            BytePosition = bytePosition;
            BitPosition = bitPosition;
            Request = request;
            StatusParamListId = statusParamListId;
            TypeParamListId = typeParamListId;
        }

        public int RawCode { get; set; }
        public string Code { get; set; }
        public string DtcDisplayString { get; set; }
        public string Description { get; set; }
        public string DtcSystem { get; set; }
        public bool KnownFault { get; set; }
        public int EcuAddr { get; set; }
        public DTCVariant Variant { get; set; }
        public bool IsBitEncoded { get; set; }
        public short BytePosition { get; set; }
        public short BitPosition { get; set; }
        public Message Request { get; set; }
        public string OverrideTX { get; set; }
        public string OverrideRX { get; set; }
        public string Status { get; set; }
        public int StatusValue { get; set; }
        public Guid StatusParamListId { get; set; }
        public string Type { get; set; }
        public int TypeValue { get; set; }
        public Guid TypeParamListId { get; set; }

        /// <summary>
        /// Turns the raw code into the code shown, where a system writes its codes its own way.
        /// </summary>
        public Func<int, string> CodeFormatter { get; set; }

        /// <summary>
        /// The raw code as four hex digits, e.g. 0x0123 gives "0123".
        /// </summary>
        public string RawHexCodeString
        {
            get { return (RawCode & 0xFFFF).ToString("X4", CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The raw code in the SAE form: the top two bits give P, C, B or U, e.g. 0x0123 gives
        /// "P0123" and 0xC123 gives "U0123".
        /// </summary>
        public string RawPCodeString
        {
            get { return "PCBU"[(RawCode >> 14) & 0x3] + (RawCode & 0x3FFF).ToString("X4", CultureInfo.InvariantCulture); }
        }
    }
}
