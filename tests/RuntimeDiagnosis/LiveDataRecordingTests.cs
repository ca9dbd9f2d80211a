/*
 * Covers the saved live data models. SavedDataModel caches samples while StoreCachedData is on,
 * saves them as a CSV file in a folder, and lists and reopens files. It then hands the samples
 * back one by one into live items, and it round-trips through XML. The legacy SavedDataModel does
 * the same for scan tool items. The last test checks that TriggerManager compares a value at its
 * shown precision.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.AppLayer.RealTime;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    public class LiveDataRecordingTests
    {
        /// <summary>
        /// Builds an item for the tests; only the id, text and scaled value vary, and the other
        /// constructor arguments are the same for every item.
        /// </summary>
        private static LiveDataItem Item(Guid uid, string text, double value)
        {
            return new LiveDataItem(uid, null, "MNEM", text, null, "rpm", false, false, false, false, 0, 8000, 2, 0, 0xFFFF, 1, 0, 0) { ScaledValue = value };
        }

        [Fact]
        public void RecordedSessionIsSavedReopenedAndReplayed()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rtd-" + Guid.NewGuid());
            Guid uid = Guid.NewGuid();
            SavedDataModel model = new SavedDataModel();
            // Nothing has been cached, so saving must fail.
            Assert.False(model.SaveDataFile(FileType.CSV, "Empty", folder, ""));

            // Samples are cached only while this is on.
            model.StoreCachedData = true;
            model.AddDataToCache(new List<LiveDataItem> { Item(uid, "Engine speed", 800) });
            model.AddDataToCache(new List<LiveDataItem> { Item(uid, "Engine speed", 1250.5) });
            Assert.True(model.SaveDataFile(FileType.CSV, "Idle", folder, "VF1ABC"));
            // Saving empties the cache.
            Assert.Equal(0, model.SampleCount);

            SavedDataFile file = Assert.Single(model.GetAvailableDataFiles(folder));
            Assert.Equal("VF1ABC", file.Vin);
            Dictionary<Guid, SavedDataDescriptions> items = model.OpenASavedDataFile(file);
            Assert.Equal("Engine speed", items[uid].ItemText);
            // While a file is open, turning recording on is refused and the flag reads back false.
            model.StoreCachedData = true;
            Assert.False(model.StoreCachedData);

            LiveDataItem replayed = Item(uid, "Engine speed", 0);
            List<double> values = new List<double>();
            // Each call writes the next stored sample into the given item and returns false after
            // the last. So values gets 800 then 1250.5, and AtEnd becomes true.
            while (model.GetNextSample(new List<LiveDataItem> { replayed }))
                values.Add(replayed.ScaledValue);
            Assert.Equal(new[] { 800, 1250.5 }, values);
            Assert.True(model.AtEnd);
            // Deleted only when all asserts pass.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The scan tool's recording, saved as CSV and reopened, keeps each item and its column
        /// when a title, units or a reading hold a comma.
        /// </summary>
        [Fact]
        public void ScanToolCsvKeepsItemsWithACommaInTheirText()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rtd-" + Guid.NewGuid());
            var model = new Brinetra.ThreeG.Runtime.AppLayer.RealTime.Legacy.SavedDataModel();
            model.StoreCachedData = true;
            model.AddItemToCache(new H8LiveDataItem { UniqueId = 1, Title = "Speed, front", Reading = new LiveDataReading { UniqueId = 1, Value = "50", Units = "km,h" } });
            model.AddItemToCache(new H8LiveDataItem { UniqueId = 2, Title = "Battery", Reading = new LiveDataReading { UniqueId = 2, Value = "1,5", Units = "V" } });
            model.AddItemToCache(new H8LiveDataItem { UniqueId = 3, Title = "Engine speed", Reading = new LiveDataReading { UniqueId = 3, Value = "800", Units = "rpm" } });
            // Caching is turned off before saving.
            model.StoreCachedData = false;
            Assert.True(model.SaveDataFile(FileType.CSV, "Road", folder, "VF1ABC"));

            List<H8LiveDataItem> items = model.OpenSavedDataFile(Assert.Single(model.GetAvailableDataFiles(folder)));
            Assert.True(model.GetFirstSample(items));
            // Each comma becomes a space, so it cannot split a CSV column. "Speed, front" gives
            // "Speed  front" with two spaces, "km,h" gives "km h", and "1,5" gives "1 5".
            Assert.Equal(new[] { "1 Speed  front km h 50", "2 Battery V 1 5", "3 Engine speed rpm 800" },
                items.Select(item => item.UniqueId + " " + item.Title + " " + item.Reading.Units + " " + item.Reading.Value));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void XmlStreamKeepsTextAndStringSamples()
        {
            Guid uid = Guid.NewGuid();
            SavedDataModel model = new SavedDataModel();
            model.StoreCachedData = true;
            LiveDataItem item = Item(uid, "Gear", 0);
            item.IsString = true;
            item.StringValue = "N";
            model.AddDataToCache(new List<LiveDataItem> { item });

            SavedDataModel replay = new SavedDataModel();
            // Serialised by one model and read by another, so nothing comes from the first model's
            // memory.
            Dictionary<Guid, SavedDataDescriptions> items = replay.DeserializeDataFromXml(model.SerializeDataAsXml());
            Assert.True(items[uid].IsString);
            // Cleared so the assert below shows that the replayed sample put "N" back.
            item.StringValue = null;
            Assert.True(replay.GetNextSample(new List<LiveDataItem> { item }));
            Assert.Equal("N", item.StringValue);
        }

        [Fact]
        public void TriggerComparesAtTheShownPrecision()
        {
            TriggerManager triggers = new TriggerManager();
            LiveDataItem item = Item(Guid.NewGuid(), "Coolant", 90.04);
            item.DecimalPlaces = 1;
            // With one decimal place, 90.04 shows as 90.0, so it counts as equal to 90.0.
            triggers.AddTrigger(item, new Trigger(TriggerType.EqualTo, 90.0));
            Assert.True(triggers.ItemHasTriggered(item));
            // Added for the same item after the EqualTo trigger; false is expected, since 90.04
            // shown as 90.0 is not above 90.0.
            triggers.AddTrigger(item, new Trigger(TriggerType.GreaterThan, 90.0));
            Assert.False(triggers.ItemHasTriggered(item));
            // After removal no trigger is kept for the item.
            triggers.RemoveTrigger(item);
            Assert.Null(triggers.GetTrigger(item));
        }
    }
}
