/*
 * Holds one ECU identification item as public fields; only EcuIdentId is set by the constructor,
 * to Guid.Empty, so ItemText, Request and the strings start null.
 */
using System;
using Brinetra.ThreeG.DataTypes;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class EcuIdentData
    {
        public Guid EcuIdentId;
        public TextData ItemText;
        public RequestData Request;
        public string Mnemonic;
        public string DataType;
        public short DataPos;
        public short DataSize;
        public uint DataMask;
        public short DataOrder;
        public bool UseKeyBytes;

        public bool isLittleEndian;
        
        public bool isUnsolicited;

        public EcuIdentData()
        {
            this.EcuIdentId = Guid.Empty;
        }
        

    }
}
