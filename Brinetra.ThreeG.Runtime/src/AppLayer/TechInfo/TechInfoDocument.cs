/*
 * Plain holder for one tech-info document: the title shown for it and the full file path it came
 * from. TechInfoModel fills both from file names and from MRU file lines.
 */
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.TechInfo
{
    public class TechInfoDocument
    {
        string documentTitle;
        string documentPath;

        public string DocumentTitle
        {
            get { return documentTitle; }
            set { documentTitle = value; }
        }

        public string DocumentPath
        {
            get { return documentPath; }
            set { documentPath = value; }
        }    
    }
}
