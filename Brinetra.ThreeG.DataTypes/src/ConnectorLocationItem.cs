/*
 * Describes a connector location by description, mnemonic and picture, with equality and hashing
 * over the mnemonic and picture only.
 */
namespace Brinetra.ThreeG.DataTypes
{
    public class ConnectorLocationItem
    {
        public string ConnectorLocationDescription = "";
        public string ConnectorLocationDescriptionMnemonic = "";
        public string ConnectorLocationPicture = "";

        /// <summary>
        /// ConnectorLocationDescription is ignored, so two items with the same mnemonic and picture
        /// are equal whatever their descriptions say.
        /// </summary>
        public override bool Equals(object obj)
        {
            ConnectorLocationItem cl = obj as ConnectorLocationItem;
            if (cl == null)
            {
                return false;
            }
            return (this.ConnectorLocationDescriptionMnemonic == cl.ConnectorLocationDescriptionMnemonic && this.ConnectorLocationPicture == cl.ConnectorLocationPicture );
        }
        /// <summary>
        /// XORs the hashes of the two fields Equals relies on; both must be non-null.
        /// </summary>
        public override int GetHashCode()
        {
            return ConnectorLocationDescriptionMnemonic.GetHashCode() ^ ConnectorLocationPicture.GetHashCode() ;
        }
    }
}
