/*
 * Exercises the shared utilities library from the outside: configuration read in another domain
 * from XML the test supplies, file logging filtered by level, phrase lookup across languages,
 * guided-routine phrase files, the hub's typed value store and grouped update events, endian byte
 * conversion, and hex and number parsing. Logging.Config, LanguageManager.Instance, Hub.Instance
 * and the current directory are shared across the process, so what one test sets there can still
 * hold in later tests. The guided-routine test restores the directory in a finally block for that
 * reason.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.Utilities.Endianness;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Utilities.Logging;
using Brinetra.ThreeG.Utilities.Parse;
using Xunit;

namespace Tests.Utilities
{
    public class UtilitiesJobTests
    {
        /// <summary>
        /// Folder of the test assembly; GRPhrases.xml is copied from here, so it must be deployed
        /// beside the test binaries.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(typeof(UtilitiesJobTests).Assembly.Location);

        /// <summary>Runs in a program whose configuration file is the one the test writes.</summary>
        public class Program : MarshalByRefObject
        {
            /// <summary>
            /// Reads the configuration of whatever domain it runs in, and snapshots a value at each
            /// stage: the setting before any change, a connection string looked up by name "Db",
            /// the setting after the file edit and refresh, and a value assigned in memory.
            /// </summary>
            public string[] Run()
            {
                var configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                var before = ConfigurationSettings.AppSettings["PassThruName"];
                var connection = ConfigFileManager.GetConfigAddElement("connectionStrings", "name", "Db", "connectionString");
                // The in-memory value is set before the file is rewritten and refreshed, and the
                // fourth element must still read it, so RefreshConfig has to keep values set at
                // run time.
                ConfigurationSettings.AppSettings["PassThruRegistry"] = "Set at run time";
                // The change is made to the file text on disk and reaches AppSettings through
                // RefreshConfig on the next line, which the third element checks.
                File.WriteAllText(configFile, File.ReadAllText(configFile).Replace("Device A", "Device B"));
                ConfigurationSettings.RefreshConfig();
                return new[] { before, connection, ConfigurationSettings.AppSettings["PassThruName"], ConfigurationSettings.AppSettings["PassThruRegistry"] };
            }
        }

        [Fact]
        public void SettingsAreReadFromTheProgramsConfigAndChangedAtRunTime()
        {
            Assert.Equal(new[] { "Device A", "Data Source=x.db", "Device B", "Set at run time" },
                ProgramDomain.Run("<configuration><appSettings><add key=\"PassThruName\" value=\"Device A\"/></appSettings>" +
                    "<connectionStrings><add name=\"Db\" connectionString=\"Data Source=x.db\"/></connectionStrings></configuration>",
                    (Program program) => program.Run()));
        }

        [Fact]
        public void LogsToTheFileNamedInSettingsAtTheChosenLevel()
        {
            // A fresh file name per run keeps log lines from an earlier run from satisfying the
            // assertions.
            var logFile = Path.Combine(Path.GetTempPath(), "threeg-utilities-" + Guid.NewGuid().ToString("N") + ".log");
            Logging.Config.LogFilePath = logFile;
            Logging.Config.Appenders = AppenderType.File;
            Logging.Config.LoggingLevel = LoggingLevelType.Info;
            // Called only after path, appender and level have all been assigned, so the log
            // obtained next is expected to use all three.
            Logging.UpdateConfiguration();

            // The INFO line checked below carries this test class's full name in brackets, so the
            // parameterless GetLog is expected to name the log after the calling type.
            IThreeGLog log = Logging.GetLog();
            log.Debug("below the level");
            log.Info("at the level");
            // Only the exception's message text is checked, not the layout the exception is
            // written in.
            log.Error("above the level", new InvalidOperationException("cause"));

            var text = File.ReadAllText(logFile);
            Assert.DoesNotContain("below the level", text);
            Assert.Contains("INFO [" + typeof(UtilitiesJobTests).FullName + "] - at the level", text);
            Assert.Contains("cause", text);
        }

        [Fact]
        public void PhrasesAreLookedUpByLanguageAndMnemonic()
        {
            // Supported languages are keyed by the culture's native name, which is why
            // GetCultureFromLanguage below is given NativeName and not "de-DE".
            Assert.Contains(new CultureInfo("de-DE").NativeName, LanguageManager.Instance.SupportedLanguages.Keys);
            foreach (var language in new[] { "de-DE", "en-GB" })
            {
                var culture = LanguageManager.Instance.GetCultureFromLanguage(new CultureInfo(language).NativeName);
                // Both the manager's current culture and ApplicationPhrases are switched on each
                // pass before the lookup, giving "Startseite" for de-DE and "Home" for en-GB.
                LanguageManager.Instance.CurrentCulture = culture;
                ApplicationPhrases.SetLanguage(culture);
                Assert.Equal(language == "de-DE" ? "Startseite" : "Home", LanguageManager.Instance.GetString("HOME_PAGE_TITLE"));
            }
            // The loop ends on en-GB, so this enum-based lookup reads in English.
            Assert.Equal("Help", ApplicationPhrases.Text(ApplicationPhrases.Mnemonic.HELP_PAGE_TITLE));
            // With this three-argument form, an unknown mnemonic returns the default passed in.
            Assert.Equal("Default", LanguageManager.Instance.GetString("NO_SUCH_PHRASE", "Default", true));
            Assert.Equal("12", LanguageManager.Instance.GetString("MENU_12"));
        }

        [Fact]
        public void ALanguageWithoutARegionKeepsThePhrases()
        {
            // A neutral culture with no region part must still resolve to the English phrases.
            ApplicationPhrases.SetLanguage(new CultureInfo("en"));
            Assert.Equal("Help", ApplicationPhrases.Text(ApplicationPhrases.Mnemonic.HELP_PAGE_TITLE));
        }

        [Fact]
        public void GuidedRoutinePhrasesAreAddedAndClearedWithABackup()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "threeg-gr-" + Guid.NewGuid().ToString("N"))).FullName;
            File.Copy(Path.Combine(Bin, "GRPhrases.xml"), Path.Combine(dir, "GRPhrases.xml"));
            var cwd = Environment.CurrentDirectory;
            // The copied file sits in a private temp folder made the current directory, so adding
            // and clearing phrases works on the copy and not on the deployed file.
            Environment.CurrentDirectory = dir;
            try
            {
                GuidedRoutinePhrases.AppCulture = Culture.enGB;
                // LanguageUpdated is called after each change here (culture, add, clear) and
                // before each read, so lookups see the new phrase set.
                GuidedRoutinePhrases.LanguageUpdated();
                Assert.Equal("Please wait", GuidedRoutinePhrases.Text(GuidedRoutinePhrases.Mnemonic.GR_PLEASE_WAIT));

                Assert.True(GuidedRoutinePhrases.AddPhrase("GR_CHECK_BRAKE_FLUID", "Check the brake fluid"));
                GuidedRoutinePhrases.LanguageUpdated();
                // The added phrase is read through LanguageManager, so phrases added this way join
                // the general phrase table.
                Assert.Equal("Check the brake fluid", LanguageManager.Instance.GetString("GR_CHECK_BRAKE_FLUID"));

                GuidedRoutinePhrases.ClearPhrases();
                GuidedRoutinePhrases.LanguageUpdated();
                // After clearing, the string-based Text returns the mnemonic itself.
                Assert.Equal("GR_PLEASE_WAIT", GuidedRoutinePhrases.Text("GR_PLEASE_WAIT"));
                // Clearing leaves exactly one backup whose name starts with GRPhrases.xml2, and it
                // still holds the phrase added before the clear.
                var backup = Assert.Single(Directory.GetFiles(dir, "GRPhrases.xml2*"));
                Assert.Contains("Check the brake fluid", File.ReadAllText(backup));
            }
            finally
            {
                // Restored before the folder is deleted so later tests do not run in a removed
                // directory.
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HubValuesAreSetAndTheirGroupsUpdateEventsRaised()
        {
            var hub = Hub.Instance;
            hub.Initialise();
            var raised = new List<string>();
            // Each handler records only updates whose data carries the id it cares about, VIN or
            // WaitCursor.
            VehicleDetailsUpdatedEventHandler details = (s, e) => { if (e._data.ContainsKey(HubAccessId.VIN)) raised.Add("details:" + e._data[HubAccessId.VIN]); };
            MessagesUpdatedEventHandler messages = (s, e) => { if (e._data.ContainsKey(HubAccessId.WaitCursor)) raised.Add("messages"); };
            hub._vehicleDetailsUpdated += details;
            hub._messagesUpdated += messages;
            try
            {
                hub.SetData(new Dictionary<HubAccessId, object> { { HubAccessId.VIN, "WVWZZZ1JZXW000001" }, { HubAccessId.WaitCursor, 1 } });
                // VIN is given an int here; the stored string stays, as GetData below shows. Only
                // the first two recorded entries are checked, so whether this call raises another
                // event is left open.
                hub.SetData(new Dictionary<HubAccessId, object> { { HubAccessId.VIN, 42 } });
            }
            finally
            {
                hub._vehicleDetailsUpdated -= details;
                hub._messagesUpdated -= messages;
            }
            Assert.Equal(new[] { "details:WVWZZZ1JZXW000001", "messages" }, raised.GetRange(0, 2));
            Assert.Equal("WVWZZZ1JZXW000001", hub.GetData(HubAccessId.VIN)); // a value of another type is not stored
            // Several ids can be fetched at once into a dictionary keyed by id; the language
            // culture name reads "en-GB" although this test never sets it.
            Assert.Equal("en-GB", hub.GetData(new[] { HubAccessId.lbLanguageCultureName, HubAccessId.vsModel })[HubAccessId.lbLanguageCultureName]);
        }

        [Fact]
        public void EndianConversionBothWays()
        {
            // Big puts the high byte first, 0x1234 giving 12 34; Little reverses it to 34 12.
            Assert.Equal(new byte[] { 0x12, 0x34 }, EndianBitConverter.Big.GetBytes((short)0x1234));
            Assert.Equal(new byte[] { 0x34, 0x12 }, EndianBitConverter.Little.GetBytes((short)0x1234));
            // The index is the start offset: reading from 1 skips the leading 0 and takes 12 34 56
            // 78.
            Assert.Equal(0x12345678u, EndianBitConverter.Big.ToUInt32(new byte[] { 0, 0x12, 0x34, 0x56, 0x78 }, 1));
            Assert.Equal(0x12345678u, EndianBitConverter.Little.ToUInt32(new byte[] { 0x78, 0x56, 0x34, 0x12 }, 0));
            // One byte is too short for the two a UInt16 needs.
            Assert.Throws<ArgumentOutOfRangeException>(() => EndianBitConverter.Big.ToUInt16(new byte[] { 1 }, 0));

            var request = new byte[4];
            // The writer fills the fixed 4-byte array: the 24-bit word gives 12 34 56 big-endian,
            // and the byte 0x10 takes the last slot.
            var writer = new EndianBinaryWriter(EndianBitConverter.Big, new MemoryStream(request));
            writer.Write24BitWord(0x123456);
            writer.Write((byte)0x10);
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x10 }, request);

            var reader = new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(new byte[] { 0x7F, 0x8F, 0x01 }));
            Assert.Equal(0x7F, reader.ReadByte());
            // After the first read, ReadByte takes 0x8F and leaves one byte, too few for
            // ReadUInt16, which throws.
            Assert.Throws<EndOfStreamException>(() => { reader.ReadByte(); reader.ReadUInt16(); });
        }

        [Fact]
        public void HexTextAndNumbersConvertToBytesAndBack()
        {
            // Space-separated pairs parse as bytes; "123" has an odd length and comes out as 01
            // 23.
            Assert.Equal(new byte[] { 0x00, 0x02, 0x19 }, ConvertUtil.ToByteArray("00 02 19"));
            Assert.Equal(new byte[] { 0x01, 0x23 }, ConvertUtil.ToByteArray("123"));
            // The leading count caps what is formatted, so only two of the three bytes appear.
            Assert.Equal("7E 01", ConvertUtil.HexBytestoStr(2, true, new byte[] { 0x7E, 0x01, 0xFF }));
            Assert.Equal(new byte[] { 0x01, 0x02 }, ConvertUtil.ToByteArray(0x0102, 2, true));
            // ToByte reads "71" as hex 0x71, while ToInt16 reads "300" as decimal 300 and throws
            // for "40000", which is above 32767.
            Assert.Equal(0x71, ConvertUtil.ToByte("71"));
            Assert.Equal(0x7E0, ConvertUtil.ToInt32("0x7E0"));
            Assert.Equal(300, ConvertUtil.ToInt16("300"));
            Assert.Throws<OverflowException>(() => ConvertUtil.ToInt16("40000"));
        }

        [Fact]
        public void AFloatInExponentNotationIsParsed()
        {
            float value;
            // Exponent notation is accepted; 1E+30 is within float range.
            Assert.True(ParseUtil.TryParse("1E+30", out value));
            Assert.Equal(1E+30f, value);
        }
    }
}
