/*
 * Holds one force item's settings as public fields: request, data size and mask, timeout,
 * exclusivity flags, default value, offsets, scales and a display mapping list.
 */
using System;
using System.Collections.Generic;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class ForceData
    {
        // Fields
        public ForceData()
        {
            Id = Guid.Empty;
            ItemText = new TextData();
            UnitText = new TextData();
            // The three position fields start at -1 rather than 0 and DisplayScale at 1, and the
            // two TextData fields get new objects; Request, Mnemonic and DisplayMappingList stay
            // null.
            ActArrayPosition = -1;
            ActBitPosition = -1;
            DataPos = -1;
            DisplayScale = 1;
            EcuMnemonic = string.Empty;
            ActivationClassID = Guid.Empty;
        }

        public string Mnemonic;
        public RequestData Request;
        public int DataSize;
        public uint DataMask;
        public int Timeout;
        public bool IsExclusive;
        public bool IsForceOnce;
        public int DefaultForceValue;
        public int DisplayOffset;
        public int ValueOffset;
        public int ValueScale;
        public int NumGraduations;
        public List<ActivationDisplayMapData> DisplayMappingList;
        public Guid Id;
        public TextData ItemText;
        public TextData UnitText;
        public int ActArrayPosition;
        public int ActBitPosition;
        public int DataPos;
        public int DisplayScale;
        public string EcuMnemonic;
        public Guid ActivationClassID;
    }
}
