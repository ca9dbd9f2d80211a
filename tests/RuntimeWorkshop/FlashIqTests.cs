/*
 * Checks how DataSetAnalyser picks dataset files from an XML list by VIN or by date, and how it
 * reports a file that cannot be found. Load writes the XML to a temporary file because Deserialize
 * takes a path. Pick asks for the files that match one VIN, keyed by Order.
 */
using System.Collections.Generic;
using System.IO;
using Brinetra.ThreeG.Runtime.AppLayer.DataSetAnalysis;
using Xunit;

namespace Tests.RuntimeWorkshop
{
    public class FlashIqTests
    {
        const string DataSets = "<DataSets>" +
            "<DataSetItem ECUType=\"EMS\" Order=\"1\" FileName=\"tune_a.hex\" VINFrom=\"WVWZZZ1JZXW000100\" VINTo=\"WVWZZZ1JZXW004999\" VINMask=\"WVWZZZ1JZXW******\"/>" +
            "<DataSetItem ECUType=\"EMS\" Order=\"2\" FileName=\"tune_b.hex\" VINFrom=\"WVWZZZ1JZXW005000\" VINMask=\"WVWZZZ1JZXW******\"/>" +
            "</DataSets>";

        static DataSetAnalyser Load(string xml)
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, xml);
            var analyser = new DataSetAnalyser();
            analyser.Deserialize(file);
            // Deleting the file right after Deserialize works because the tests that follow query
            // the analyser with no file present.
            File.Delete(file);
            return analyser;
        }

        static Dictionary<int, string> Pick(DataSetAnalyser analyser, string vin)
        {
            Dictionary<int, string> files;
            analyser.GetDataItem(new Dictionary<DataSetAnalyser.DataSetListProperties, string> { { DataSetAnalyser.DataSetListProperties.VIN, vin } }, out files);
            return files;
        }

        [Fact]
        public void TheDataSetIsPickedByTheVinRangeAndMask()
        {
            var analyser = Load(DataSets);
            Assert.True(analyser.XmlDeserialized);
            // 001234 lies between the first item's VINFrom and VINTo, so only Order 1 matches.
            Assert.Equal(new Dictionary<int, string> { { 1, "tune_a.hex" } }, Pick(analyser, "WVWZZZ1JZXW001234"));
            // The second item has no VINTo, so a serial above its VINFrom, such as 071234, picks
            // only Order 2.
            Assert.Equal(new Dictionary<int, string> { { 2, "tune_b.hex" } }, Pick(analyser, "WVWZZZ1JZXW071234"));
            // A different prefix fails both masks and gives an empty result rather than null.
            Assert.Empty(Pick(analyser, "VF1ZZZ1JZXW001234"));
        }

        [Fact]
        public void AnOpenEndedDataSetIsPickedOnItsFirstDay()
        {
            var analyser = Load("<DataSets><DataSetItem ECUType=\"EMS\" Order=\"1\" FileName=\"tune_c.hex\" DateFrom=\"2020-03-01\" DateTo=\"\"/></DataSets>");
            Dictionary<int, string> files;
            // An empty DateTo leaves the range open, and the DateFrom day itself counts as inside
            // it.
            analyser.GetDataItem(new Dictionary<DataSetAnalyser.DataSetListProperties, string> { { DataSetAnalyser.DataSetListProperties.Date, "2020-03-01" } }, out files);
            Assert.Equal(new Dictionary<int, string> { { 1, "tune_c.hex" } }, files);
        }

        [Fact]
        public void AMissingDataSetFileIsReported()
        {
            var analyser = new DataSetAnalyser();
            analyser.Deserialize(Path.Combine(Path.GetTempPath(), "no_such_datasets.xml"));
            Assert.False(analyser.XmlDeserialized);
        }
    }
}
