/*
 * Holds one ECU's identity: a Guid Id, an integer IntId, a Mnemonic, type, name and supplier
 * texts, and an autodetect flag. The constructors differ only in which of IntId and IsAutodetect
 * they set, and each text is a TextData with a Guid.Empty id and the supplied mnemonic.
 */
using System;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class ECUData
    {
        public Guid Id;
        public int IntId
        {
            get;
            set;
        }

        public TextData TypeText
        {
            get;
            set;
        }

        public TextData NameText
        {
            get;
            set;
        }

        public TextData SupplierText
        {
            get;
            set;
        }

        public bool IsAutodetect
        {
            get;
            set;
        }

        public string Mnemonic
        {
            get;
            set;
        }

        public ECUData()
        {
          // Fills Id with Guid.Empty, all three TextData properties with new objects and Mnemonic
          // with an empty string, so none is null; IntId stays 0 and IsAutodetect false.
          Initialise();  
        }

        public ECUData(Guid ecuId, int intId, string typeMnemonic
                , string supplierMnemonic, string textMnemonic, string ecuMnemonic, bool isAutodetect)
        {
            this.Id = ecuId;
            this.IntId = intId;
            this.TypeText = new TextData(Guid.Empty, typeMnemonic);
            this.NameText = new TextData(Guid.Empty, textMnemonic);
            this.Mnemonic = ecuMnemonic;
            this.SupplierText = new TextData(Guid.Empty, supplierMnemonic);
            this.IsAutodetect = isAutodetect;
        }

        /// <summary>
        /// Same as the previous constructor, except that IsAutodetect stays false.
        /// </summary>
        public ECUData(Guid ecuId, int intId, string typeMnemonic
               , string supplierMnemonic, string textMnemonic, string ecuMnemonic)
        {
            this.Id = ecuId;
            this.IntId = intId;
            this.TypeText = new TextData(Guid.Empty, typeMnemonic);
            this.NameText = new TextData(Guid.Empty, textMnemonic);
            this.Mnemonic = ecuMnemonic;
            this.SupplierText = new TextData(Guid.Empty, supplierMnemonic);
        }
        
        /// <summary>
        /// With no intId argument, IntId stays 0 and IsAutodetect stays false.
        /// </summary>
        public ECUData(Guid ecuId, string typeMnemonic
                , string supplierMnemonic, string textMnemonic, string ecuMnemonic)
        {
            this.Id = ecuId;
            this.TypeText = new TextData(Guid.Empty, typeMnemonic);
            this.NameText = new TextData(Guid.Empty, textMnemonic);
            this.Mnemonic = ecuMnemonic;
            this.SupplierText = new TextData(Guid.Empty, supplierMnemonic);
        }
        
        private void Initialise()
        {
            this.Id = Guid.Empty;
            this.TypeText = new TextData();
            this.NameText = new TextData();
            this.SupplierText = new TextData();
            this.Mnemonic = string.Empty;
        }
    }
}
