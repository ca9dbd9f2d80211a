/*
 * Holds a manufacturer's Id, Mnemonic and name text; every constructor creates NameText, so it is
 * not null after construction.
 */
using System;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class ManufacturerData
    {
        public Guid Id;
        public TextData NameText;
        public string Mnemonic;
        public ManufacturerData()
        {
            this.Id = Guid.Empty;
            this.Mnemonic = string.Empty;
            this.NameText = new TextData();
        }
        public ManufacturerData(Guid manuId, string mnemonic)
        {
            this.Id = manuId;
            this.Mnemonic = mnemonic;
            this.NameText = new TextData();
        }

        /// <summary>
        /// Only this overload gives NameText an id, taken from textId.
        /// </summary>
        public ManufacturerData(Guid manuId, string mnemonic, Guid textId)
        {
            this.Id = manuId;
            this.Mnemonic = mnemonic;
            this.NameText = new TextData(textId);
        }

    }
}
