using System;
using System.IO;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// A file of recorded live data, named "name#ticks.TYPE" or, with the vehicle's VIN,
    /// "name#ticks#VIN.TYPE" in its directory.
    /// </summary>
    public class SavedDataFile
    {
        private readonly string _name;
        private readonly string _vin;
        private readonly DateTime _created;
        private readonly FileType _fileType;
        private readonly string _directory;

        /// <summary>
        /// An existing file, from its file name and directory.
        /// </summary>
        public SavedDataFile(string fileName, string path)
        {
            string[] parts = Path.GetFileNameWithoutExtension(fileName).Split('#');
            _name = parts[0];
            _created = new DateTime(Convert.ToInt64(parts[1]));
            _vin = parts.Length > 2 ? parts[2] : string.Empty;
            _fileType = (FileType)Enum.Parse(typeof(FileType), Path.GetExtension(fileName).TrimStart('.'), true);
            _directory = path;
        }

        /// <summary>
        /// A new file, created now.
        /// </summary>
        public SavedDataFile(string name, string vin, FileType type, string path)
        {
            _name = name;
            _vin = vin ?? string.Empty;
            _created = DateTime.Now;
            _fileType = type;
            _directory = path;
        }

        public string Name
        {
            get { return _name; }
        }

        public string Vin
        {
            get { return _vin; }
        }

        public DateTime Created
        {
            get { return _created; }
        }

        public FileType Type
        {
            get { return _fileType; }
        }

        public string Filename
        {
            get { return _name + "#" + _created.Ticks + (_vin.Length > 0 ? "#" + _vin : string.Empty) + "." + _fileType; }
        }

        /// <summary>
        /// The folder the file is in.
        /// </summary>
        public string Directory
        {
            get { return _directory; }
        }

        public string FullName
        {
            get { return Path.Combine(_directory, Filename); }
        }
    }

    /// <summary>
    /// Represents the type of file used to log live data sessions.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// The CSV styled crumb file
        /// </summary>
        CSV,
    }

    /// <summary>
    /// Defines the live data item selection behaviour of the application.
    /// </summary>
    public enum LiveItemSelectionType
    {
        /// <summary>
        /// Selecting from items created in the DB.
        /// </summary>
        /// <remarks> Uses the '/LiveDataItems/liveData' element in the XML file</remarks>
        DBCreatedItems,

        /// <summary>
        /// Selecting from items created manually.
        /// </summary>
        /// <remarks> Uses the '/LiveDataItems/customLive' element  in the XML file.</remarks>
        ManuallyCreatedItems
    }

    /// <summary>
    /// Defines the behaviour of the real-time data model.
    /// </summary>
    public enum RealTimeModelState
    {
        /// <summary>
        /// Idle state.
        /// </summary>
        Idle,

        /// <summary>
        /// Real-time data session idling state.
        /// </summary>
        RtdIdle,

        /// <summary>
        /// Real-time data session initiating state.
        /// </summary>
        RtdPending,

        /// <summary>
        /// Real-time data session busy state.
        /// </summary>
        RtdRunning,

        /// <summary>
        /// Replay idling state.
        /// </summary>
        ReplayIdle,

        /// <summary>
        /// Replay busy state.
        /// </summary>
        ReplayRunning
    }

    /// <summary>
    /// Speeds for the replay mode.
    /// </summary>
    public enum ReplaySpeed
    {
        /// <summary>
        /// The normal replay speed (350 ms).
        /// </summary>
        NORMAL = 350,

        /// <summary>
        /// The fast forward #1 speed (150 ms).
        /// </summary>
        FF1 = 150,

        /// <summary>
        /// The fast forward #2 speed (80 ms).
        /// </summary>
        FF2 = 80,

        /// <summary>
        /// The fast forward #3 speed (40 ms).
        /// </summary>
        FF3 = 40
    }       
}
