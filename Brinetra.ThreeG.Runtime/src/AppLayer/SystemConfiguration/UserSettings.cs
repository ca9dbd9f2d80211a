using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    /// <summary>
    /// The user's own settings (the workshop's company details), kept in an XML file: by default
    /// UserSettings.xml in the program's common data folder, or the file FilePath names.
    /// </summary>
    public sealed class UserSettings
    {
        private static readonly UserSettings _instance = new UserSettings();

        public static UserSettings Instance
        {
            get { return _instance; }
        }

        private string _filePath = FolderPath.CommonApplicationData + @"\" + Application.CompanyName + @"\" + Application.ProductName + @"\Data\UserSettings.xml";

        /// <summary>
        /// Setting another file means it is read again on the next GetCompanyDetails.
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                FileLoaded = false;
            }
        }

        public bool FileLoaded { get; private set; }

        private ConfigCompanyDetails _savedCompanyDetails = new ConfigCompanyDetails();

        public ConfigCompanyDetails SavedCompanyDetails
        {
            get { return _savedCompanyDetails; }
            set { _savedCompanyDetails = value; }
        }

        private readonly XmlSerializer _serializer = new XmlSerializer(typeof(ConfigCompanyDetails), new XmlRootAttribute("CompanyDetails"));

        /// <summary>
        /// Reads the file; a missing file gives empty details.
        /// </summary>
        public ConfigCompanyDetails GetCompanyDetails()
        {
            _savedCompanyDetails = new ConfigCompanyDetails();
            if (File.Exists(_filePath))
            {
                using (FileStream stream = File.OpenRead(_filePath))
                {
                    _savedCompanyDetails = (ConfigCompanyDetails)_serializer.Deserialize(stream);
                }
            }
            FileLoaded = true;
            return _savedCompanyDetails;
        }

        public void SaveCompanyDetails()
        {
            string folder = Path.GetDirectoryName(_filePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            using (FileStream stream = File.Create(_filePath))
            {
                _serializer.Serialize(stream, _savedCompanyDetails);
            }
            FileLoaded = true;
        }
    }
}
