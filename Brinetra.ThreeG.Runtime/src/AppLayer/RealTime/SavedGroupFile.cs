#region USING DIRECTIVES
using System;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// Stores info about the saved datafile
    /// </summary>
    public class SavedGroupFile
    {
        #region VARIABLES
        private string _name = string.Empty;
        private string _fileName = string.Empty;  // "name#ticks.ext"
        private string _directory = string.Empty;
        private DateTime _created;
        private FileType _fileType;
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets the name of the saved data file.  This can be set prior to appending it's extension by creating the file.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the time the file was last accessed or created.  If the file has just been created, then it's time will be the
        /// time it was initialised.
        /// </summary>
        public DateTime Created
        {
            get { return _created; }
        }

        /// <summary>
        /// Gets the file name with it's extension that represents the data file type.
        /// </summary>
        public string Filename
        {
            get
            {
                if (_fileName == string.Empty)
                {
                    _created = DateTime.Now;
                    // The name is built on first read, so Created becomes the moment Filename was
                    // first asked for, not when the object was made. For example name "Run" with a
                    // CSV type gives "Run#<ticks>.CSV".
                    _fileName = _name + "#" + _created.Ticks + "." + _fileType.ToString();
                }
                return _fileName;
            }
        }

        /// <summary>
        /// Gets the filepath and filename with fileextension that represents the DataFile.
        /// </summary>
        public string FullName
        {
            get
            {
                // The directory is joined with no separator, so the path passed in must already
                // end with one.
                return _directory + Filename;
            }
        }

        /// <summary>
        /// Gets the directory where the file resides.  This can be set prior by creating the file
        /// </summary>
        internal string Directory
        {
            get { return _directory; }
        }

        /// <summary>
        /// Gets the file type which is an enumeration that represents the encoding pattern of the file 
        /// in a chosen data persitence strategy
        /// </summary>
        public FileType Type
        {
            get { return _fileType; }
        }
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor used internally to instanciate an object that represents an existing datafile
        /// </summary>
        public SavedGroupFile(string name, string path)
        {
            // The type is always CSV for a reopened file, whatever the extension says.
            _fileType = FileType.CSV;            // just to avoid an exception being thrown by the filename property prior to the value being initialised
            // Everything before the first '#' is the user-facing name, so a '#' inside a saved
            // name would cut it short.
            _name = name.Substring(0, name.IndexOf('#'));
            _fileName = name;
            // The ticks are the text between the first '#' and the last '.', so
            // "Run#638000000000000000.CSV" gives back that exact creation time. A name without '#'
            // or '.' throws here.
            _created = new DateTime(Convert.ToInt64(name.Substring(name.IndexOf('#') + 1, name.LastIndexOf('.') - (name.IndexOf('#') + 1))));
            _directory = path;
        }

        /// <summary>
        /// Constructor used to instanciate an object with properties that represent a new datafile.
        /// </summary>
        public SavedGroupFile(string name, FileType fileType, string path)
        {
            _fileType = fileType;
            _name = name;
            // Reading Filename here fixes the name and the Created time at construction; it must
            // come after _fileType and _name are set.
            _fileName = Filename;
            _directory = path;
        }
        #endregion
    }
}
