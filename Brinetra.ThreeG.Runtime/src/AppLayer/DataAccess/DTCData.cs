/*
 * Holds one DTC's definition as public fields: signature and display strings, bit-encoding flag
 * and byte and bit positions, request, override strings, ids and several TextData items.
 */
using System;
using Brinetra.ThreeG.DataTypes;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class DTCData
    {
        // Fields
        public DTCData()
        {
            // Guid fields start at Guid.Empty and TextData fields at new objects, so they are not
            // null; strings and Request start null, numbers at zero.
            this.Id = Guid.Empty;
            this.DtcText = new TextData();
            this.DtcParamTypeList = Guid.Empty;
            this.DtcParamStatusList = Guid.Empty;
            this.DtcHelpText = new TextData();
            this.PresetTypeText = new TextData();
            this.PresetStatusText = new TextData();
        }

        public string DtcSignature;
        public string DtcDisplay;
        public bool isBitEncoded;
        public short BytePosition;
        public short BitPosition;
        public RequestData Request;
        public string OverrideTX;
        public string OverrideRX;
        public string DtcSystem;
        public Guid Id;
        public TextData DtcText;
        public Guid DtcParamTypeList;
        public Guid DtcParamStatusList;
        public TextData DtcHelpText;
        public TextData PresetTypeText;
        public TextData PresetStatusText;
    }
}
