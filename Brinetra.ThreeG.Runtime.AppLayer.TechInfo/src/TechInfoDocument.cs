/*
 * Holds one document's title and path as two plain strings. Neither setter checks its value, so
 * either may be null, empty or any text the caller assigns.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.TechInfo
{
    /// <summary>
    /// The parameterless constructor sets nothing, so both properties read null until assigned.
    /// </summary>
    public class TechInfoDocument
    {
        // Methods
        public TechInfoDocument()
        {
        }

        // Properties
        public string DocumentTitle
        {
            get
            {
                return this.documentTitle;
            }
            set
            {
                this.documentTitle = value;
            }
        }

        public string DocumentPath
        {
            get
            {
                return this.documentPath;
            }
            set
            {
                this.documentPath = value;
            }
        }

        // Fields
        private string documentPath;
        private string documentTitle;

    }
}
