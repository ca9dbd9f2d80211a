/*
 * Records live item values as numbered samples while recording is on, writes them to a CSV data
 * file or serializes them through XmlSerializer, and loads either form back for replay one sample
 * at a time. Recording and loading share one dictionary of item descriptions keyed by UID, plus a
 * sample count. Each sample is an integer key inside a description, so an item with no value at a
 * sample simply has no key there. Loading replaces the dictionary and marks the model as loaded,
 * which keeps recording off until Reset or CloseSavedDataFile. Group files are separate XML lists
 * of item UIDs kept in a Groups subfolder.
 */
#region USING DIRECTIVES
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Brinetra.ThreeG.DataTypes;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// Holds the live data recorded in a session, keyed by item UID, and stores it in and reads it
    /// back from CSV data files, XML streams and saved group files; replays it a sample at a time.
    /// </summary>
    public class SavedDataModel
    {
        /// <summary>
        /// Subfolder for group files; GetAvailableDataFiles skips files whose own folder has this
        /// name, so groups are not listed as data.
        /// </summary>
        private const string GroupFolder = "Groups";

        private Dictionary<Guid, SavedDataDescriptions> _data = new Dictionary<Guid, SavedDataDescriptions>();
        /// <summary>
        /// -1 means before the first sample, so the first GetNextSample replays sample 0.
        /// </summary>
        private int _currentSamplePoint = -1;
        private int _sampleCount;
        /// <summary>
        /// True while the data came from a file or XML stream; it keeps StoreCachedData from
        /// turning on.
        /// </summary>
        private bool _fileLoaded;
        private bool _storeCachedData;
        /// <summary>
        /// Guards the dictionary, count and flags on the record, save, serialize and load paths;
        /// GetNextSample and ResetSamplePoint run without it.
        /// </summary>
        private readonly object _lock = new object();

        public SavedDataModel()
        {
            Reset();
        }

        public int SampleCount
        {
            get { return _sampleCount; }
        }

        public bool AtStart
        {
            get { return _currentSamplePoint < 1; }
        }

        public bool AtEnd
        {
            // With 3 samples this turns true once the point reaches 2; with none it is true from
            // the start, since 0 >= 0.
            get { return _currentSamplePoint + 1 >= _sampleCount; }
        }

        /// <summary>
        /// While true, each update handed to AddDataToCache is recorded as one sample. Recording
        /// never starts while a file is open.
        /// </summary>
        public bool StoreCachedData
        {
            get { return _storeCachedData; }
            // Setting true while a file is loaded leaves recording off, so replayed data is not
            // mixed with new samples.
            set { _storeCachedData = value && !_fileLoaded; }
        }

        public void Reset()
        {
            lock (_lock)
            {
                _storeCachedData = false;
                _fileLoaded = false;
                _currentSamplePoint = -1;
                _sampleCount = 0;
                // A new dictionary rather than Clear, so a dictionary handed out earlier by a load
                // method is not emptied under its holder.
                _data = new Dictionary<Guid, SavedDataDescriptions>();
            }
        }

        public void ResetSamplePoint()
        {
            _currentSamplePoint = -1;
        }

        /// <summary>
        /// Records the values of one update as the next sample.
        /// </summary>
        public void AddDataToCache(List<LiveDataItem> items)
        {
            lock (_lock)
            {
                if (!_storeCachedData)
                {
                    return;
                }
                foreach (LiveDataItem item in items)
                {
                    SavedDataDescriptions description;
                    // The description is fixed by the first update an item appears in; later
                    // changes to its text or units are not kept.
                    if (!_data.TryGetValue(item.UID, out description))
                    {
                        description = new SavedDataDescriptions();
                        description.DescriptionValues = new[] { item.ShortDescription ?? string.Empty, item.Units ?? string.Empty, item.IsString.ToString() };
                        _data.Add(item.UID, description);
                    }
                    // An item with an error still gets its description but no value at this
                    // sample, and replay reports that gap as DataValid false.
                    if (item.ErrorContainer != null)
                    {
                        continue;
                    }
                    if (item.IsString)
                    {
                        // The sample index is the current count; if one update lists a UID twice,
                        // the last value wins.
                        description.StringSamples[_sampleCount] = item.StringValue ?? string.Empty;
                    }
                    else
                    {
                        description.Samples[_sampleCount] = item.ScaledValue;
                    }
                }
                // Advances once per update even when items is empty, so an empty update still
                // takes a sample index.
                _sampleCount++;
            }
        }

        /// <summary>
        /// Writes the next sample into the items; false when there is none.
        /// </summary>
        public bool GetNextSample(List<LiveDataItem> items)
        {
            if (AtEnd)
            {
                return false;
            }
            _currentSamplePoint++;
            foreach (LiveDataItem item in items)
            {
                SavedDataDescriptions description;
                if (!_data.TryGetValue(item.UID, out description))
                {
                    // Items the data has no entry for are left as they were.
                    continue;
                }
                double value;
                string text;
                // The non-short-circuit | runs both lookups so text is always assigned; with no
                // value here DataValid is false, ScaledValue becomes 0 and StringValue empty.
                item.DataValid = description.Samples.TryGetValue(_currentSamplePoint, out value)
                    | description.StringSamples.TryGetValue(_currentSamplePoint, out text);
                item.ScaledValue = value;
                item.StringValue = text ?? string.Empty;
            }
            return true;
        }

        public XElement SerializeDataAsXml()
        {
            lock (_lock)
            {
                // Taken under the lock so the dictionary and the count are read together while
                // recording may be adding to them.
                return new XmlSerializer().Serialize(_data, _sampleCount);
            }
        }

        /// <summary>
        /// Loads an XML stream for replay, in place of any recorded data.
        /// </summary>
        public Dictionary<Guid, SavedDataDescriptions> DeserializeDataFromXml(XElement element)
        {
            int valueCount;
            // The count read from the stream is unused; Load works it out again from the sample
            // keys, and the returned dictionary is the one replay reads.
            Dictionary<Guid, SavedDataDescriptions> data = new XmlSerializer().Deserialize(element, out valueCount);
            Load(data);
            return data;
        }

        #region FILE STORAGE

        public List<SavedDataFile> GetAvailableDataFiles(string directory)
        {
            return GetAvailableDataFiles(directory, false);
        }

        public List<SavedDataFile> GetAvailableDataFiles(string directory, bool recursive)
        {
            List<SavedDataFile> files = new List<SavedDataFile>();
            if (Directory.Exists(directory))
            {
                foreach (FileType type in Enum.GetValues(typeof(FileType)))
                {
                    // Each FileType name is used as the extension. In recursive mode, files inside
                    // any folder named Groups are skipped; a missing directory gives an empty
                    // list.
                    foreach (FileInfo file in new DirectoryInfo(directory).GetFiles("*#*." + type, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                    {
                        if (file.Directory.Name != GroupFolder)
                        {
                            files.Add(new SavedDataFile(file.Name, file.DirectoryName));
                        }
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Saves the recorded data as a CSV file: one ";uid,text,units,isString" line per item, then
        /// one line of values per sample. The recorded data is cleared once saved.
        /// </summary>
        public bool SaveDataFile(FileType type, string name, string path, string vin)
        {
            try
            {
                // Created before the empty check, so the folder exists even when false is
                // returned.
                Directory.CreateDirectory(path);
                SavedDataFile file = new SavedDataFile(name, vin, type, path);
                StringBuilder text = new StringBuilder();
                lock (_lock)
                {
                    if (_data.Count == 0)
                    {
                        return false;
                    }
                    // One snapshot sets the column order for both header lines and value rows, and
                    // OpenASavedDataFile matches cells to items by that order.
                    List<KeyValuePair<Guid, SavedDataDescriptions>> items = _data.ToList();
                    foreach (KeyValuePair<Guid, SavedDataDescriptions> item in items)
                    {
                        // For example ";<uid>,Engine speed,rpm,False".
                        text.AppendLine(";" + item.Key + "," + string.Join(",", item.Value.DescriptionValues.Select(CsvText)));
                    }
                    for (int sample = 0; sample < _sampleCount; sample++)
                    {
                        // A cell is empty where the item has no value at that sample; numbers use
                        // the round-trip format with invariant culture, so 1.5 is written with a
                        // dot.
                        text.AppendLine(string.Join(",", items.Select(item => SampleText(item.Value, sample))));
                    }
                }
                // Written outside the lock. Any exception, the write included, returns false
                // before Reset, so the recorded data is kept.
                File.WriteAllText(file.FullName, text.ToString());
                // Clears the saved data and turns recording off.
                Reset();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a CSV data file for replay, in place of any recorded data.
        /// </summary>
        public Dictionary<Guid, SavedDataDescriptions> OpenASavedDataFile(SavedDataFile file)
        {
            Dictionary<Guid, SavedDataDescriptions> data = new Dictionary<Guid, SavedDataDescriptions>();
            List<SavedDataDescriptions> columns = new List<SavedDataDescriptions>();
            int sample = 0;
            foreach (string row in File.ReadAllLines(file.FullName))
            {
                if (row.StartsWith(";"))
                {
                    // A header line holds uid, text, units and isString in the order SaveDataFile
                    // writes them.
                    string[] fields = row.Substring(1).Split(',');
                    SavedDataDescriptions description = new SavedDataDescriptions();
                    description.DescriptionValues = new[] { fields[1], fields[2], fields[3] };
                    // A malformed uid or a uid seen twice throws here; unlike the save methods,
                    // nothing is caught.
                    data.Add(new Guid(fields[0]), description);
                    columns.Add(description);
                }
                else
                {
                    // Every other line is one sample, numbered by its place among non-header
                    // lines, so a blank line also takes a number. Cell n belongs to the nth header
                    // line; extra cells are ignored.
                    string[] values = row.Split(',');
                    for (int column = 0; column < columns.Count && column < values.Length; column++)
                    {
                        double value;
                        // An empty cell leaves no value at this sample; a number that fails to
                        // parse is dropped the same way.
                        if (values[column].Length == 0)
                            continue;
                        if (columns[column].IsString)
                            columns[column].StringSamples[sample] = values[column];
                        else if (double.TryParse(values[column], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                            columns[column].Samples[sample] = value;
                    }
                    // With two header lines, the row "1.5," gives the first item 1.5 at sample 0
                    // and the second item nothing.
                    sample++;
                }
            }
            Load(data);
            return data;
        }

        public void CloseSavedDataFile()
        {
            // Only a loaded file is dropped; data being recorded is kept.
            if (_fileLoaded)
            {
                Reset();
            }
        }

        public void DeleteSavedDataFile(SavedDataFile file)
        {
            if (File.Exists(file.FullName))
            {
                File.Delete(file.FullName);
            }
        }

        /// <summary>
        /// Saves a group of live items as an XML file in the Groups folder of path.
        /// </summary>
        public bool SaveGroupFile(Guid groupUid, string name, string mnemonic, List<Guid> liveItems, string path)
        {
            try
            {
                string folder = Path.Combine(path, GroupFolder);
                Directory.CreateDirectory(folder);
                // Created with FileType.CSV, the type GetAvailableGroupFiles searches for,
                // although the content is XML.
                SavedGroupFile file = new SavedGroupFile(name, FileType.CSV, folder + Path.DirectorySeparatorChar);
                // A null name or liveItems throws inside the try and returns false. The mnemonic
                // is written, but OpenASavedGroupFile does not read it back.
                new XElement("LiveItemGroup",
                    new XAttribute("uid", groupUid),
                    new XAttribute("name", name),
                    new XAttribute("mnemonic", mnemonic ?? string.Empty),
                    liveItems.Select(item => new XElement("LiveItem", new XAttribute("uid", item)))).Save(file.FullName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public List<SavedGroupFile> GetAvailableGroupFiles(string directory)
        {
            List<SavedGroupFile> files = new List<SavedGroupFile>();
            // A null directory looks for Groups under the current directory.
            string folder = Path.Combine(directory ?? string.Empty, GroupFolder);
            if (Directory.Exists(folder))
            {
                foreach (FileInfo file in new DirectoryInfo(folder).GetFiles("*#*." + FileType.CSV))
                {
                    files.Add(new SavedGroupFile(file.Name, folder + Path.DirectorySeparatorChar));
                }
            }
            return files;
        }

        public List<Guid> OpenASavedGroupFile(SavedGroupFile file, out Guid uid, out string name)
        {
            XElement group = XElement.Load(file.FullName);
            // A missing uid or name attribute throws, and every exception here reaches the caller.
            uid = new Guid(group.Attribute("uid").Value);
            name = group.Attribute("name").Value;
            return group.Elements("LiveItem").Select(item => new Guid(item.Attribute("uid").Value)).ToList();
        }

        #endregion

        private void Load(Dictionary<Guid, SavedDataDescriptions> data)
        {
            // Reset first puts the sample point back to -1 and turns recording off, so replay
            // starts before sample 0.
            Reset();
            lock (_lock)
            {
                _data = data;
                // The count is the highest sample key plus one. Keys {0,1,4} and {2} give 5; data
                // with no samples gives -1 + 1 = 0.
                _sampleCount = data.Values.SelectMany(item => item.Samples.Keys.Concat(item.StringSamples.Keys)).DefaultIfEmpty(-1).Max() + 1;
                _fileLoaded = true;
            }
        }

        private static string CsvText(string text)
        {
            // Null becomes empty, and commas and line breaks become spaces, so each value stays in
            // one cell and each sample on one line.
            return (text ?? string.Empty).Replace(",", " ").Replace("\r", " ").Replace("\n", " ");
        }

        private static string SampleText(SavedDataDescriptions item, int sample)
        {
            double value;
            string text;
            // A string sample is checked before a numeric one.
            if (item.StringSamples.TryGetValue(sample, out text))
                return CsvText(text);
            return item.Samples.TryGetValue(sample, out value) ? value.ToString("R", CultureInfo.InvariantCulture) : string.Empty;
        }
    }
}
