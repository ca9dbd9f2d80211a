#region USING DIRECTIVES
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime.Legacy
{
    /// <summary>
    /// This class is reponsible for 
    /// serializing and deserializing buffers to/from disk
    /// in the CSV Format
    /// </summary>
    public class CsvSerializer
    {
        #region VARIABLES
        private List<H8LiveDataItem> _storedDataItems = new List<H8LiveDataItem>();
        #endregion

        #region PROPERTIES

        public List<H8LiveDataItem> StoredItems
        {
            get { return _storedDataItems; }
        }
        #endregion

        #region CONSTRUCTORS
        public CsvSerializer()
        {
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Lines starting with ';' declare items; every other line is one sample frame whose
        /// columns follow the order the headers were added.
        /// </summary>
        public Dictionary<int,Dictionary<int,LiveDataReading>> Deserialize(SavedDataFile file, out int sampleCount)
        {
            Dictionary<int, Dictionary<int, LiveDataReading>> readings = new Dictionary<int, Dictionary<int, LiveDataReading>>();
            sampleCount = 0;
            string row;
            using (StreamReader sr = new StreamReader(file.FullName))
            {
                while ((row = sr.ReadLine()) != null)
                {
                    // dump data heading info
                    // dataframe headers start with a ';'
                    if (row.Length > 0 && row[0] == ';')
                    {
                        string[] items = row.Substring(1).Split(',');

                        // Header lines without exactly four fields are ignored, so a title or
                        // units containing a comma drops that item.
                        if (items.Length == 4)
                        {
                            // we only expecting 4 items back each dataframe header

                            // create the item from teh first dataframe header
                            H8LiveDataItem item = new H8LiveDataItem();
                            item.LCDLineIdx = Convert.ToInt32(items[0]);
                            item.UniqueId = Convert.ToInt32(items[1]);
                            item.Title = items[2];
                            LiveDataReading reading = new LiveDataReading();
                            reading.Units = items[3];
                            item.Reading = reading;
                            this._storedDataItems.Add(item);
                            readings.Add(item.UniqueId, new Dictionary<int, LiveDataReading>());
                        }

                    }
                    else
                    {
                        // else we are reading data frame values
                        string[] values = row.Split(',');
                        int index = 0;
                        // Columns are matched to items by the dictionary's enumeration order,
                        // which is relied on to follow the order the headers were read.
                        foreach(KeyValuePair<int, Dictionary<int, LiveDataReading>> held in readings)
                        {
                            // A data row with fewer columns than items throws here and ends the
                            // load.
                            string value = values.GetValue(index++).ToString();
                            // An empty column means the item had no reading in that frame; the
                            // sample index still advances for the row.
                            if (value != string.Empty)
                            {
                                LiveDataReading itemReading = new LiveDataReading();
                                itemReading.Value = value;
                                held.Value.Add(sampleCount, itemReading);

                            }

                        }
                        //increment the sample count after we have added this sample
                        sampleCount++;
                    }
                }
            }


            return readings;
        }

        /// <summary>
        /// Writes one header line per item and then sampleCount data rows; nothing is written when
        /// preparation produced no lines.
        /// </summary>
        public void Serialize(SavedDataFile file,List<H8LiveDataItem> items, Dictionary<int,Dictionary<int,LiveDataReading>> data, int sampleCount)
        {
            List<String> toWrite = PrepareData(items, data, sampleCount);
            if (toWrite.Count > 0)
            {
                StreamWriter outp = File.CreateText(file.FullName);

                foreach (String line in toWrite)
                {
                    outp.WriteLine(line);
                }
                outp.Close();
            }
            else
            {
                // An empty result also happens when there are no items and no samples, so saving
                // an empty model always throws.
                throw new Exception("CsvSerializer failed to prepare data for serialization");
            }
        }

        /// <summary>
        /// Sorts the saved by in the data dictionary from a collection of items i.e
        /// from a packet of data sent by the server
        /// </summary>
        /// <param name="items"></param>
        /// <param name="data"></param>
        /// <param name="sampleCount"></param>
        /// <returns></returns>
        private List<String> PrepareData(List<H8LiveDataItem> items, Dictionary<int, Dictionary<int,LiveDataReading>> data, int sampleCount)
        {
            
            // csv data format is as follows

            // metadata preceeds with ;item index, item id, title, units
            // data is comma separated csv
            List<string> info = new List<string>();
            try
            {
                string col = string.Empty;
                foreach (H8LiveDataItem item in items)
                {

                    col = ";" + item.LCDLineIdx.ToString() + "," + item.UniqueId.ToString() + "," + CsvText(item.Title) + "," + CsvText(item.Reading.Units);
                    info.Add(col);

                }

                for (int i = 0; i < sampleCount; i++)
                {
                    StringBuilder rc = new StringBuilder();
                    for (int j = 0; j < items.Count; j++)
                    {
                        H8LiveDataItem item = items[j];
                        // if the item has a reading, add it too
                        LiveDataReading reading = new LiveDataReading();
                        // Each item must have a buffer in data, or the lookup throws and
                        // PrepareData returns an empty list.
                        if (data[item.UniqueId].TryGetValue(i, out reading))
                        {
                            rc.Append(CsvText(reading.Value));
                        }

                        // Missing readings still emit their comma so the column positions stay
                        // aligned with the headers.
                        if (j < items.Count - 1)
                        {
                            rc.Append(",");
                        }

                    }
                    info.Add(rc.ToString());
                }
            }
            catch
            {

                //error
                info.Clear();
            }

            return info;

        }

        /// <summary>
        /// Deserialize splits every line on commas and reads no quoting, so a comma inside a field
        /// is written as a space to keep the header's four fields and the data columns in place.
        /// </summary>
        private static string CsvText(string text)
        {
            return (text ?? string.Empty).Replace(",", " ");
        }

        #endregion
    }
}
