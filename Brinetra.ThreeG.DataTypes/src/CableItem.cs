/*
 * Describes a cable and its connector by description, mnemonic, part number and picture text, with
 * every field defaulting to an empty string.
 */
namespace Brinetra.ThreeG.DataTypes
{
    public class CableItem
    {
        public string CableDescription = "";
        public string CableDescriptionMnemonic = "";
        public string ConnectorDescription = "";
        public string ConnectorDescriptionMnemonic = "";
        public string CablePartNumber = "";
        public string CablePicture = "";
        /// <summary>
        /// Equality uses the two mnemonics, the part number and the picture only, so items that
        /// differ just in CableDescription or ConnectorDescription compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            CableItem ci = obj as CableItem;
            if (ci == null)
            {
                return false; 
            }
            return (this.CableDescriptionMnemonic == ci.CableDescriptionMnemonic && this.CablePartNumber == ci.CablePartNumber &&
                this.CablePicture == ci.CablePicture && this.ConnectorDescriptionMnemonic == ci.ConnectorDescriptionMnemonic);
        }
        /// <summary>
        /// Hashes the same four fields that Equals compares, so equal items get equal hashes; each
        /// of those fields must be non-null or this call throws.
        /// </summary>
        public override int GetHashCode()
        {
            return CableDescriptionMnemonic.GetHashCode() ^ ConnectorDescriptionMnemonic.GetHashCode() ^ CablePartNumber.GetHashCode() ^ CablePicture.GetHashCode();
        }

    }
}
