using System;
using System.Collections.Generic;
using System.IO;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.AppLayer.RealTime;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    public class LiveDataRecordingTests
    {
        private static LiveDataItem Item(Guid uid, string text, double value)
        {
            // The uid links the cached, saved and replayed items. Only the text and value vary
            // between tests.
            return new LiveDataItem(uid, null, "MNEM", text, null, "rpm", false, false, false, false, 0, 8000, 2, 0, 0xFFFF, 1, 0, 0) { ScaledValue = value };
        }

        [Fact]
        public void RecordedSessionIsSavedReopenedAndReplayed()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rtd-" + Guid.NewGuid());
            Guid uid = Guid.NewGuid();
            SavedDataModel model = new SavedDataModel();
            // Nothing is cached, so the save fails and writes no file.
            Assert.False(model.SaveDataFile(FileType.CSV, "Empty", folder, ""));

            // Samples are cached only while this flag is set.
            model.StoreCachedData = true;
            model.AddDataToCache(new List<LiveDataItem> { Item(uid, "Engine speed", 800) });
            model.AddDataToCache(new List<LiveDataItem> { Item(uid, "Engine speed", 1250.5) });
            Assert.True(model.SaveDataFile(FileType.CSV, "Idle", folder, "VF1ABC"));
            // A successful save empties the cache.
            Assert.Equal(0, model.SampleCount);

            // Only the "Idle" file is present, which shows the failed save wrote nothing.
            SavedDataFile file = Assert.Single(model.GetAvailableDataFiles(folder));
            Assert.Equal("VF1ABC", file.Vin);
            Dictionary<Guid, SavedDataDescriptions> items = model.OpenASavedDataFile(file);
            Assert.Equal("Engine speed", items[uid].ItemText);
            // With a saved file open, the flag will not turn on, so a replay is never recorded
            // over.
            model.StoreCachedData = true;
            Assert.False(model.StoreCachedData);

            LiveDataItem replayed = Item(uid, "Engine speed", 0);
            List<double> values = new List<double>();
            // Each call writes the next recorded sample into the item with the same uid. It
            // returns false after the last one.
            while (model.GetNextSample(new List<LiveDataItem> { replayed }))
                values.Add(replayed.ScaledValue);
            Assert.Equal(new[] { 800, 1250.5 }, values);
            Assert.True(model.AtEnd);
            // Removes the temp folder the save created.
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
            // A fresh model replays from the XML alone, with no cache of its own.
            Dictionary<Guid, SavedDataDescriptions> items = replay.DeserializeDataFromXml(model.SerializeDataAsXml());
            Assert.True(items[uid].IsString);
            // Cleared so the assertion below shows the value came from the replay.
            item.StringValue = null;
            Assert.True(replay.GetNextSample(new List<LiveDataItem> { item }));
            Assert.Equal("N", item.StringValue);
        }

        [Fact]
        public void TriggerComparesAtTheShownPrecision()
        {
            TriggerManager triggers = new TriggerManager();
            LiveDataItem item = Item(Guid.NewGuid(), "Coolant", 90.04);
            // 90.04 shown to one place is 90.0.
            item.DecimalPlaces = 1;
            triggers.AddTrigger(item, new Trigger(TriggerType.EqualTo, 90.0));
            // The comparison uses the shown 90.0, so EqualTo 90.0 fires even though the raw value
            // is 90.04.
            Assert.True(triggers.ItemHasTriggered(item));
            triggers.AddTrigger(item, new Trigger(TriggerType.GreaterThan, 90.0));
            // At the shown precision 90.0 is not above 90.0.
            Assert.False(triggers.ItemHasTriggered(item));
            triggers.RemoveTrigger(item);
            // A single removal leaves the item with no trigger.
            Assert.Null(triggers.GetTrigger(item));
        }
    }
}
