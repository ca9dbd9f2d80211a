/*
 * Carries an ECU id, a variant id and a mnemonic, with a VariantText built from the mnemonic, and
 * fetches the variant's qualifier groups from DBData only on first request.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    [Obsolete("This class is meaningless because all ECUs have a single variant")]
    public class ECUVariantData
    {
        public Guid EcuId = Guid.Empty;                             
        public Guid VariantId = Guid.Empty;         
        public string Mnemonic;
        public TextData VariantText;
        public List<IdentMatchGroup> qualifiers;

        [Obsolete]
        public ECUVariantData(Guid ecuid, Guid variantId, string mnemonic)
        {
            this.EcuId = ecuid;
            this.VariantId = variantId;            
            this.Mnemonic = mnemonic;
            this.VariantText = new TextData(Guid.Empty, mnemonic, String.Empty);
        }

        public List<IdentMatchGroup> Qualifiers
        {
            get
            {
                // The result is kept in qualifiers; when VariantId is Guid.Empty nothing is
                // queried and null is returned, and a null result from DBData means the next read
                // queries again.
                if (this.qualifiers == null)
                {
                    if (VariantId != Guid.Empty)
                    {
                        IDBData dBData = DBData.Instance;
                        this.qualifiers = dBData.GetVariantQualifiers(EcuId, VariantId);
                    }
                }
                return this.qualifiers;
            }
        }
    }
}
