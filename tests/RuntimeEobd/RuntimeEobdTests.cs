using System;
using System.IO;
using System.Linq;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Xunit;

namespace Tests.RuntimeEobd
{
    public class RuntimeEobdTests
    {
        static readonly string Bin = Path.GetDirectoryName(typeof(RuntimeEobdTests).Assembly.Location);

        /// <summary>The config a program using the runtime ships: the database built into bin/.</summary>
        const string Config = "<configuration><connectionStrings><add name=\"DataAccessConnectionString\" " +
            "connectionString=\"Data Source=|DataDirectory|ThreeGData.db;BinaryGUID=False;\"/></connectionStrings></configuration>";

        /// <summary>Runs in a program whose configuration file is Config, with fresh singletons.</summary>
        public class Program : MarshalByRefObject
        {
            public string[] ReadEobdSystem()
            {
                DBLanguageManager.Instance.GetType();
                var db = DBData.Instance;
                var ecu = db.GetECUFromMnemonic("SYSTEM_EOBD");
                var dtc = db.GetEcuDtcList(ecu.Id, new System.Collections.Generic.List<string> { "0301" }).Single();
                var rpm = db.GetEcuLiveItems(ecu.Id).Single(i => i.UID == new Guid("d6b2ef44-5771-40f8-ab70-a59800fc6e56"));
                rpm.RespPayload = new byte[] { 0x1A, 0xF8 };
                rpm.ProcessandScaleLiveData();
                return new[] { ecu.Mnemonic, db.GetECUConfigValue(ecu.Id, "CurrentDefault", "EOBDSupport"), dtc.DtcDisplay, dtc.DtcText.Text,
                               rpm.ShortDescription, rpm.ScaledValue.ToString(), db.GetECUServices(ecu.Id).Single().ClassName };
            }

            public object[] ReadMissingRows()
            {
                var db = DBData.Instance;
                var ecu = db.GetECUFromMnemonic("SYSTEM_EOBD");
                return new object[] { db.GetECUFromMnemonic("SYSTEM_NONE"), db.GetECUConfigValue(ecu.Id, "CurrentDefault", "NoSuchParam"),
                                      db.GetEcuDtcList(ecu.Id, new System.Collections.Generic.List<string> { "FFFF" }).Count,
                                      DBLanguageManager.Instance.GetString("DTC_NO_TEXT") };
            }
        }

        static T Run<T>(Func<Program, T> job)
        {
            var config = Path.GetTempFileName();
            File.WriteAllText(config, Config);
            var domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = Bin, ConfigurationFile = config });
            try
            {
                return job((Program)domain.CreateInstanceAndUnwrap(typeof(Program).Assembly.FullName, typeof(Program).FullName));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        [Fact]
        public void TheShippedDatabaseHoldsTheEobdSystem()
        {
            Assert.Equal(new[] { "SYSTEM_EOBD", "True", "P0301", "Cylinder 1 misfire detected", "Engine speed", "1726", "EOBDServices" },
                         Run(p => p.ReadEobdSystem()));
        }

        [Fact]
        public void MissingRowsGiveNothingAndAMissingTextItsMnemonic()
        {
            Assert.Equal(new object[] { null, null, 0, "DTC_NO_TEXT" }, Run(p => p.ReadMissingRows()));
        }
    }
}
