#region USING DIRECTIVES
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime.Legacy
{
    /// <summary>
    /// Handles the storing of saved data in files.  This model acts as a data access controller.  It handles
    /// the manipulation of data files so as to facilitate the storage, retrieval and removal of data
    /// files on disk
    /// </summary>
    public class SavedDataModel
    {
        #region VARIABLES
        /// <summary>
        /// Readings per item UniqueId, each keyed by sample index; an item with no reading for a
        /// sample simply has no entry.
        /// </summary>
        private Dictionary<int, Dictionary<int, LiveDataReading>> _buffers = new Dictionary<int, Dictionary<int, LiveDataReading>>();
        private List<LiveDataReading> _frameBuffer = new List<LiveDataReading>();
        private SavedDataCache _shortTermCache = new SavedDataCache();
        private List<H8LiveDataItem> _itemsStored = new List<H8LiveDataItem>();
        private int _currentSamplePoint = -1;
        private int _sampleCount = 0;
        private delegate void TransferCacheDelegate();
        private bool _fileLoaded = false;
        /// <summary>
        /// Signalled means no transfer is running; starting signalled lets StoreCachedData report
        /// false before any transfer.
        /// </summary>
        private ManualResetEvent _stopCacheTransferEvent = new ManualResetEvent(true);
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets whether the current model has any readings in it
        /// </summary>
        /// <returns></returns>
        public bool ModelEmpty
        {
            get { return this._shortTermCache.Count == 0 && this._buffers.Count == 0; }
        }

        /// <summary>
        /// Gets the total sample count stored in this model
        /// </summary>
        /// <returns></returns>
        public int SampleCount
        {
            get { return _sampleCount; }
        }

        /// <summary>
        /// Gets whether the model is at its start
        /// </summary>
        /// <returns></returns>
        public bool AtStart
        {
            get
            {
                if (!this._fileLoaded)
                    throw new Exception("No file has been opened");
                // Position -1 (before the first sample) and 0 both count as the start, so
                // GetPreviousSample cannot step before sample 0.
                return this._currentSamplePoint < 1;
            }
        }

        /// <summary>
        /// Gets whether the model is at its end
        /// </summary>
        /// <returns></returns>
        public bool AtEnd
        {
            get
            {
                if (!this._fileLoaded)
                    throw new Exception("No file has been opened");
                // With no samples, SampleCount is 0 and the position -1 satisfies this, so an
                // empty file is already at its end.
                return this._currentSamplePoint + 1 == this.SampleCount;
            }
        }

        /// <summary>
        /// Gets (and/or sets) whether cached readings are currently being transferred into the model
        /// </summary>
        /// <returns></returns>
        /// <param name="value"></param>
        public bool StoreCachedData
        {
            get
            {
                // A zero timeout polls the event: not signalled means the background transfer loop
                // is running.
                return !this._stopCacheTransferEvent.WaitOne(0, false);
            }
            set
            {
                if (value)
                {
                    this.StartTransferingCachedData();
                }
                else
                {
                    this.FinishTransferingCachedData();
                }
            }
        }

        /// <summary>
        /// Gets value indicating whether a file is loaded
        /// </summary>
        public bool FileLoaded
        {
            get { return _fileLoaded; }
        }
        #endregion

        #region CONSTRUCTORS
        public SavedDataModel()
        {
            this.Reset();
        }
        #endregion
        #region METHODS
        /// <summary>
        /// Resets the model completely
        /// </summary>
        /// <remarks>
        /// All stored data will be lost
        /// </remarks>
        public void Reset()
        {
            // Signalling the event asks any running transfer to stop after its current pass; it
            // does not wait for it.
            this._stopCacheTransferEvent.Set();
            this._fileLoaded = false;
            this._currentSamplePoint = -1;
            this._sampleCount = 0;
            this._frameBuffer.Clear();
            this._shortTermCache.Clear();
            this._itemsStored.Clear();
            this._buffers.Clear();
        }

        #region RECORD QUEUEING

        /// <summary>
        /// Adds a reading to the temporary cache so as to enable it to be stored in the model's buffers
        /// while the cached data is being transferred.
        /// </summary>
        /// <param name="item"></param>
        public void AddItemToCache(H8LiveDataItem item)
        {
            // if this header reading is not previously recorded then record it!
            Dictionary<int, LiveDataReading> seriesBuff;
            lock (this._shortTermCache)
            {
                this._buffers.TryGetValue(item.UniqueId, out seriesBuff);

                // The first time an item is seen it gets a buffer and is recorded, in arrival order,
                // as a stored item.
                if (seriesBuff == null)
                {
                    // then it does not exist
                    seriesBuff = new Dictionary<int, LiveDataReading>();
                    this._buffers.Add(item.UniqueId, seriesBuff);
                    this._itemsStored.Add(item);
                }
            }

            // transfer previous frames readings indiscriminately
            foreach (LiveDataReading dataPoint in this._frameBuffer)
            {
                if (dataPoint.UniqueId == item.UniqueId)
                {
                    // The cache is also read by the transfer thread, so queue access is done under
                    // this lock.
                    lock (this._shortTermCache)
                    {
                        this._shortTermCache.Enqueue(new List<LiveDataReading>(this._frameBuffer));
                        this._frameBuffer.Clear();
                        break;
                    }
                }
            }

            // now add the current item so that it starts it's own new series
            this._frameBuffer.Add(new LiveDataReading(item.Reading));
        }

        private void StartTransferingCachedData()
        {
            // Transfer is only started while recording, and only if one is not already running.
            if (!this._fileLoaded && !this.StoreCachedData)
            {
                // Reset marks the transfer as running before the worker thread starts.
                this._stopCacheTransferEvent.Reset();
                TransferCacheDelegate asyncDelegate = new TransferCacheDelegate(this.TransferCache);
                asyncDelegate.BeginInvoke(null, null);
            }

        }

        private void FinishTransferingCachedData()
        {
            if (this.StoreCachedData)
            {
                this._stopCacheTransferEvent.Set();
                // store whatever is still queued, including the frame in progress
                lock (this._shortTermCache)
                {
                    if (this._frameBuffer.Count > 0)
                    {
                        this._shortTermCache.Enqueue(new List<LiveDataReading>(this._frameBuffer));
                        this._frameBuffer.Clear();
                    }
                    while (this._shortTermCache.Count > 0)
                    {
                        this.AddSample(this._shortTermCache.Dequeue());
                    }
                }
            }

        }

        private void TransferCache()
        {

            try
            {
                while (!this._stopCacheTransferEvent.WaitOne(0, false))
                {
                    // keep on transferring values into the buffers until the event is signalled indicating that transfer should
                    // stop.
                    while (this._shortTermCache.Count > 0)
                    {
                        lock (this._shortTermCache)
                        {
                            if (this._shortTermCache.Count > 0)
                                this.AddSample(this._shortTermCache.Dequeue());
                        }
                    }
                    // we would have had our fill for this itteration, sleep for a second before continuing
                    Thread.Sleep(1000);

                }
            }
            catch
            {
                // has been stopped due to an error
                this._stopCacheTransferEvent.Set();
            }

        }

        /// <summary>
        /// Adds a sample of StoredDataItems to the model's storage mechanism - this could typically be a collection of items such as one
        /// frame of a data stream from a scan tool.
        /// </summary>
        /// <param name="sample"></param>
        private void AddSample(List<LiveDataReading> sample)
        {
            // through the item collection
            foreach (LiveDataReading item in sample)
            {
                // attempt to get a previous buffer for this item
                Dictionary<int, LiveDataReading> buff;
                this._buffers.TryGetValue(item.UniqueId, out buff);

                // only add the reading if a buffer exists for this item
                if (buff != null)
                {
                    // Every frame advances the sample count by one, and each reading is stored at
                    // that index; a duplicate id within one frame would throw here.
                    buff.Add(this._sampleCount, item);
                }
            }

            // increment the sample count
            this._sampleCount++;
        }
        #endregion
        #region SAMPLE EVENT HANDLING
        /// <summary>
        /// Resets the sample point so that it will return to the start of the model
        /// </summary>
        public void ResetSamplePoint()
        {
            this._currentSamplePoint = -1;
        }

        /// <summary>
        /// Gets the first occurence of a sample dataframe in the model
        /// </summary>
        /// <returns>
        /// True if it gets it, false if there are no samples
        /// </returns>
        public bool GetFirstSample(List<H8LiveDataItem> items)
        {
            this.ResetSamplePoint();
            return this.GetNextSample(items);
        }

        /// <summary>
        /// Attempts to get the next sample
        /// </summary>
        /// <param name="items">
        /// The solution layer collection of items that will hold the return buffer at each logged sample
        /// </param>
        /// <returns>
        /// False if there is no more samples to retrieve - this could either mean that there are no samples in the model or
        /// that it currently is positioned on the last model in the model - stop and check the AtEnd() function to determine
        /// which is the case
        /// </returns>
        public bool GetNextSample(List<H8LiveDataItem> items)
        {
            if (!this.AtEnd)
            {
                // The position moves before the read, so a failed read still leaves it advanced.
                return this.GetSampleAt(++_currentSamplePoint, items);

            }
            return false;
        }

        /// <summary>
        /// Attempts to get the previous sample
        /// </summary>
        /// <param name="items">
        /// The solution layer collection of items that will hold the return buffer at each logged sample
        /// </param>
        /// <returns>
        /// False if the current sample point is at the start
        /// </returns>
        public bool GetPreviousSample(List<H8LiveDataItem> items)
        {

            if (!this.AtStart)
            {
                return this.GetSampleAt(--_currentSamplePoint, items);

            }
            return false;
        }

        private bool GetSampleAt(int samplePoint, List<H8LiveDataItem> items)
        {
            // Only the upper bound is checked; callers keep the position at or above 0 through
            // AtStart.
            if (SampleCount > samplePoint)
            {
                // for all items
                foreach (H8LiveDataItem item in items)
                {
                    Dictionary<int, LiveDataReading> buff;

                    // try getting the buffer - if it fails it means it is not stored in the buffer
                    if (this._buffers.TryGetValue(item.UniqueId, out buff))
                    {
                        // get the reading at the sample position and write it back to the item
                        LiveDataReading targetReading;
                        if (buff.TryGetValue(samplePoint, out targetReading))
                        {
                            item.Reading.Value = targetReading.Value;
                        }
                        else
                        {
                            // no reading at this sample point, so clear the value
                            item.Reading.Value = string.Empty;
                        }
                    }


                }
                return true;
            }
            return false;
        }
        #endregion
        #region FILE STORAGE

        /// <summary>
        /// Gets a list of available data files
        /// </summary>
        /// <returns>
        /// List of available data files in the specified directory
        /// </returns>
        public List<SavedDataFile> GetAvailableDataFiles(string directory)
        {
            return GetAvailableDataFiles(directory, false);
        }

        /// <summary>
        /// Gets a list of available data files
        /// </summary>
        /// <returns>
        /// List of available data files in the specified directory
        /// </returns>
        public List<SavedDataFile> GetAvailableDataFiles(string directory, bool recursive)
        {
            List<SavedDataFile> retVal = new List<SavedDataFile>();

            DirectoryInfo dirInfo = new DirectoryInfo(directory);
            SearchOption sOption = (recursive) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

            if (dirInfo.Exists)
            {
                FieldInfo[] Fields = typeof(FileType).GetFields();
                for (int i = 0; i < Fields.Length; i++)
                {
                    // Only the enum's value fields are used; each value's name is taken as a file
                    // extension.
                    if (Fields[i].FieldType.Name == "FileType")
                    {
                        foreach (FileInfo file in dirInfo.GetFiles("*." + Fields[i].Name, sOption))
                        {
                            // SavedDataFile is given the bare file name, which is expected to
                            // carry the "name#ticks.ext" form.
                            retVal.Add(new SavedDataFile(file.Name, file.DirectoryName));
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Loads a datafile closing any currently active datafiles.  After this the current buffer contains the header and data in the datafile specified
        /// and can be accessed as a ReadableDataModel
        /// </summary>
        /// <param name="file">The datafile to open.</param>
        public List<H8LiveDataItem> OpenSavedDataFile(SavedDataFile file)
        {
            AssertSerializerTypeCorrect(file.Type);
            // first remove any previous opened file
            this.Reset();

            // check the file exists
            if (File.Exists(file.FullName))
            {
                try
                {
                    // open the file
                    CsvSerializer serializer = new CsvSerializer();
                    // If reading fails, Reset below empties the model and an empty list is
                    // returned.
                    this._buffers = serializer.Deserialize(file,out this._sampleCount);

                    // A file with no item headers leaves the model marked as not loaded.
                    if (this._buffers.Count > 0)
                    {
                        this._itemsStored = serializer.StoredItems;
                        this._fileLoaded = true;
                    }
                }
                catch
                {

                    this.Reset();
                }
            }
            return this._itemsStored;
        }

        /// <summary>
        /// Closes any currently opened file
        /// </summary>
        public void CloseSavedDataFile()
        {
            if (this._fileLoaded)
                this.Reset();
        }

        /// <summary>
        /// Saves the current buffer to disk.  This assumes that a file has not previous been opened.
        /// </summary>
        public bool SaveDataFile(FileType type, string name, string path, string vin)
        {
            AssertSerializerTypeCorrect(type);
            try
            {
                DirectoryInfo tmpPath = new DirectoryInfo(path);

                //make sure the directory exists before writing the file
                                
                if (!tmpPath.Exists)
                {
                    tmpPath.Create();                
                }    


                CsvSerializer serializer = new CsvSerializer();
                serializer.Serialize(new SavedDataFile(name, vin, type, path), this._itemsStored,this._buffers,this._sampleCount);
                // A successful save clears all recorded data; on failure the data is kept so the
                // save can be retried.
                this.Reset();
                return true;
            }
            catch
            {

            }
            return false;

        }

        /// <summary>
        /// The recorded data as the 3G model's XML stream (XmlSerializer), every reading as the
        /// text the tool sent; each item's mnemonic attribute holds its UniqueId.
        /// </summary>
        public XElement SerializeDataAsXml()
        {
            Dictionary<Guid, SavedDataDescriptions> data = new Dictionary<Guid, SavedDataDescriptions>();
            foreach (H8LiveDataItem item in this._itemsStored)
            {
                SavedDataDescriptions description = new SavedDataDescriptions();
                description.DescriptionValues = new[] { item.Title, item.Reading.Units, true.ToString() };
                foreach (KeyValuePair<int, LiveDataReading> reading in this._buffers[item.UniqueId])
                {
                    description.StringSamples.Add(reading.Key, reading.Value.Value);
                }
                data.Add(Guid.NewGuid(), description);
            }
            XElement element = new XmlSerializer().Serialize(data, this._sampleCount);
            int index = 0;
            foreach (XElement child in element.Elements("Item"))
            {
                child.Add(new XAttribute("mnemonic", this._itemsStored[index++].UniqueId));
            }
            return element;
        }

        /// <summary>
        /// Loads an XML stream written by SerializeDataAsXml for replay, as OpenSavedDataFile loads a file.
        /// </summary>
        public List<H8LiveDataItem> DeserializeDataFromXml(XElement element)
        {
            this.Reset();
            try
            {
                int valueCount;
                Dictionary<Guid, SavedDataDescriptions> data = new XmlSerializer().Deserialize(element, out valueCount);
                foreach (XElement child in element.Elements("Item"))
                {
                    SavedDataDescriptions description = data[new Guid(child.Attribute("guid").Value)];
                    H8LiveDataItem item = new H8LiveDataItem();
                    item.UniqueId = Convert.ToInt32(child.Attribute("mnemonic").Value);
                    item.Title = description.ItemText;
                    item.Reading.Units = description.UnitText;
                    Dictionary<int, LiveDataReading> buffer = new Dictionary<int, LiveDataReading>();
                    foreach (KeyValuePair<int, string> sample in description.StringSamples)
                    {
                        buffer.Add(sample.Key, new LiveDataReading() { Value = sample.Value });
                        this._sampleCount = Math.Max(this._sampleCount, sample.Key + 1);
                    }
                    this._buffers.Add(item.UniqueId, buffer);
                    this._itemsStored.Add(item);
                }
                this._fileLoaded = this._buffers.Count > 0;
            }
            catch
            {
                this.Reset();
            }
            return this._itemsStored;
        }

        /// <summary>
        /// Deletes the requested data file
        /// </summary>
        /// <param name="file"></param>
        public void DeleteSavedDataFile(SavedDataFile file)
        {
            if (File.Exists(file.FullName))
                File.Delete(file.FullName);
        }


        /// <summary>
        /// Assert that the type of the file is a CSV which is the only type supported in this legacy model.
        /// </summary>
        /// <param name="type"></param>
        private static void AssertSerializerTypeCorrect(FileType type)
        {
            if (type != FileType.CSV)
                throw new ArgumentException("Only FileType.CSV is supported in this legacy model");

        }
        #endregion


        #endregion
    }
}
