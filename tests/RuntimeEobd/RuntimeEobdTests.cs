/*
 * Checks the EOBD content of the shipped database and the EOBD freeze frame and identification
 * models. The work runs in the nested Program, reached in one of two ways. Run passes it a
 * configuration holding the shipped database setting. RunOnACopy first copies the database file,
 * changes the copy with SQL and points the setting at it. Program methods that talk to a VCI use
 * the J2534StandIn pass-thru, registered by the test first, and close the comms and clear the
 * devices in finally. The tests using it join the OBDPassThruServerProcess collection, so xUnit
 * never runs them alongside that collection's other tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.EcuIdentification;
using Brinetra.ThreeG.Runtime.AppLayer.FreezeFrame;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Utilities.Configuration;
using Xunit;

namespace Tests.RuntimeEobd
{
    public class RuntimeEobdTests
    {
        /// <summary>Runs in a program using the shipped database, with fresh singletons.</summary>
        public class Program : MarshalByRefObject
        {
            /// <summary>
            /// Returns the values in the order of the expected array in
            /// TheShippedDatabaseHoldsTheEobdSystem.
            /// </summary>
            public string[] ReadEobdSystem()
            {
                // Only the Instance access matters here; the GetType result is thrown away. It
                // happens before DBData.Instance is first used.
                DBLanguageManager.Instance.GetType();
                var db = DBData.Instance;
                var ecu = db.GetECUFromMnemonic("SYSTEM_EOBD");
                // One code is asked for, so Single fails if the database gives no entry or more
                // than one for it.
                var dtc = db.GetEcuDtcList(ecu.Id, new System.Collections.Generic.List<string> { "0301" }).Single();
                // The engine speed item is picked by its fixed UID.
                var rpm = db.GetEcuLiveItems(ecu.Id).Single(i => i.UID == new Guid("d6b2ef44-5771-40f8-ab70-a59800fc6e56"));
                // A response is set by hand and scaled, so the expected "1726" tests the item's
                // scaling without any comms.
                rpm.RespPayload = new byte[] { 0x1A, 0xF8 };
                rpm.ProcessandScaleLiveData();
                return new[] { ecu.Mnemonic, db.GetECUConfigValue(ecu.Id, "CurrentDefault", "EOBDSupport"), dtc.DtcDisplay, dtc.DtcText.Text,
                               rpm.ShortDescription, rpm.ScaledValue.ToString(), db.GetECUServices(ecu.Id).Single().ClassName };
            }

            /// <summary>The freeze frame model's read, on the EOBD system of the J2534 stand-in.</summary>
            public string[] ReadFreezeFrame(string passThruRegistry)
            {
                DBLanguageManager.Instance.GetType();
                // The pass-thru settings are set before the device in use becomes J2534.
                ConfigurationSettings.AppSettings["PassThruName"] = Comms.J2534StandIn.Name;
                ConfigurationSettings.AppSettings["PassThruVersion"] = "DashOne";
                ConfigurationSettings.AppSettings["PassThruRegistry"] = passThruRegistry;
                DeviceFactory.Instance.DeviceInUse = AvailableDevices.J2534;
                var model = new FreezeFrameModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id };
                var items = new System.Collections.Generic.List<Brinetra.ThreeG.DataTypes.LiveDataItem>();
                // Collects every item the update event reports; the result is built from these,
                // not from the read's return.
                model._freezeFrameUpdateEvent += (sender, e) => items.AddRange(e.DataItems);
                try
                {
                    // A null return means the read reported no error.
                    Assert.Null(model.ReadFreezeFrame());
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
                // Each entry is a description and its scaled value, such as "Engine speed 2100" in
                // the test.
                return items.Select(i => i.ShortDescription + " " + i.ScaledValue).ToArray();
            }

            /// <summary>
            /// Reads the EOBD system's identification with a listener that throws, then again; then
            /// reads all identification of a list naming the EOBD system twice. Each failure, whether
            /// a read is allowed after it, and the second read's VIN.
            /// </summary>
            public string[] ReadIdentificationAfterAFailure(string passThruRegistry)
            {
                RuntimeDiagnosis.VehicleSelectionTests.Program.UseVci(Comms.J2534StandIn.Name, passThruRegistry);
                var model = new EcuIdentificationModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id };
                // Runs a read and gives "none", or the name of the exception type it threw.
                Func<Action, string> failure = read => { try { read(); return "none"; } catch (Exception e) { return e.GetType().Name; } };
                // Throws on every identification result it is given, so the read fails when it
                // reports one.
                EcuIdentificationModel.EcuIdentReadEventHandler listener = (sender, e) => throw new InvalidOperationException("listener");
                try
                {
                    bool listed;
                    // The identification list is obtained before any read; the listed flag is not
                    // used.
                    model.ObtainEcuIdentList(out listed);
                    model.ecuIdentReadEvent += listener;
                    // Expected: the listener's InvalidOperationException comes out of the read,
                    // and CanReadEcuIdent is still true afterwards.
                    var results = new List<string> { failure(() => model.ReadEcuIdentInfo()), model.CanReadEcuIdent.ToString() };
                    model.ecuIdentReadEvent -= listener;
                    // Without the listener the read should succeed and give the VIN shown; if it
                    // failed, its error description would appear instead.
                    results.Add(model.ReadEcuIdentInfo()?.ErrorDescription ?? model.IdentDisplayDict["Vehicle identification number"]);
                    // A list naming the same system twice is expected to throw ArgumentException,
                    // and reading is still allowed afterwards.
                    results.Add(failure(() => model.ReadAllEcuInfo(new[] { "SYSTEM_EOBD", "SYSTEM_EOBD" })));
                    results.Add(model.CanReadEcuIdent.ToString());
                    return results.ToArray();
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
            }

            /// <summary>Runs read with the J2534 stand-in as the VCI, then closes the comms.</summary>
            static T WithVci<T>(string passThruRegistry, Func<T> read)
            {
                RuntimeDiagnosis.VehicleSelectionTests.Program.UseVci(Comms.J2534StandIn.Name, passThruRegistry);
                try
                {
                    return read();
                }
                finally
                {
                    // Runs even when read throws, so no comms or devices stay open in the program.
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
            }

            /// <summary>
            /// Builds an identification model for the ECU found by mnemonic and loads its item
            /// list; the listed flag is dropped.
            /// </summary>
            static EcuIdentificationModel IdentificationOf(string mnemonic)
            {
                bool listed;
                var model = new EcuIdentificationModel { ECUID = DBData.Instance.GetECUFromMnemonic(mnemonic).Id };
                model.ObtainEcuIdentList(out listed);
                return model;
            }

            /// <summary>The EOBD system's identification shown, its CVN typed as an assigned string that does not split in two.</summary>
            public string[] ReadAnUndecodableItem(string passThruRegistry) => WithVci(passThruRegistry, () =>
            {
                var model = IdentificationOf("SYSTEM_EOBD");
                // Only the CVN item's type is changed before the read; the test expects its value
                // shown as NA.
                model.EcuIdentList.Single(i => i.Mnemonic == "IDENT_CVN").DataType = "ASSIGNEDSTRING";
                model.ReadEcuIdentInfo();
                return model.IdentDisplayDict.Select(pair => pair.Key + ": " + pair.Value).ToArray();
            });

            /// <summary>
            /// Reads the identification of an EOBD instance that answers no identification request,
            /// then all its identification twice: the system of each result (none from a plain read),
            /// and the plain read's error.
            /// </summary>
            public string[] ReadUnansweredIdentification(string passThruRegistry) => WithVci(passThruRegistry, () =>
            {
                // This mnemonic exists only in the copy the test makes with SQL.
                var model = IdentificationOf("ECU_NAME_INSTANCE_SYSTEM_EOBD");
                var results = new List<string>();
                // Records the system of each reported result, or "none" when the result names
                // none.
                model.ecuIdentReadEvent += (sender, e) => results.Add(e.Ecu ?? "none");
                // Expected order: the plain read reports one result with no system, then returns
                // no error. Each ReadAllEcuInfo after it reports one result naming the system.
                results.Add(model.ReadEcuIdentInfo()?.ErrorDescription ?? "no error");
                for (int i = 0; i < 2; i++)
                    model.ReadAllEcuInfo(new[] { "ECU_NAME_INSTANCE_SYSTEM_EOBD" });
                return results.ToArray();
            });

            /// <summary>
            /// A null return from ReadAllEcuInfo is reported as "no error".
            /// </summary>
            public string ReadAllIdentification(string passThruRegistry) =>
                WithVci(passThruRegistry, () => IdentificationOf("SYSTEM_EOBD").ReadAllEcuInfo(new[] { "SYSTEM_EOBD" })?.ErrorDescription ?? "no error");

            /// <summary>
            /// No VCI is set here; only the database is read.
            /// </summary>
            public int CountIdentItemsOfTheDefaultInstance() => IdentificationOf("SYSTEM_EOBD").EcuIdentList.Count;

            public object[] ReadMissingRows()
            {
                var db = DBData.Instance;
                var ecu = db.GetECUFromMnemonic("SYSTEM_EOBD");
                // Expected: null for an unknown mnemonic and for an unknown parameter, 0 DTCs for
                // an unknown code, and the mnemonic itself for a missing text.
                return new object[] { db.GetECUFromMnemonic("SYSTEM_NONE"), db.GetECUConfigValue(ecu.Id, "CurrentDefault", "NoSuchParam"),
                                      db.GetEcuDtcList(ecu.Id, new System.Collections.Generic.List<string> { "FFFF" }).Count,
                                      DBLanguageManager.Instance.GetString("DTC_NO_TEXT") };
            }

            /// <summary>Runs query on the program's database with parameters in name, value pairs: column of each row.</summary>
            public string[] Query(string column, string query, params string[] parameters)
            {
                // parameters must hold name, value pairs; each value is bound as a string.
                DBAccess db = DBData.Instance.DbAccess;
                IDbCommand command = db.CreateCommand(query);
                for (int i = 0; i < parameters.Length; i += 2)
                    db.AddParameter(command, parameters[i], DbType.String, parameters[i + 1]);
                var rows = new List<string>();
                // Each row's value in column is taken as text, in the order the reader returns the
                // rows.
                using (IDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(reader[column].ToString());
                return rows.ToArray();
            }
        }

        /// <summary>
        /// Wraps the shipped database setting in a configuration element for the program.
        /// </summary>
        internal static T Run<T>(Func<Program, T> job) =>
            ProgramDomain.Run("<configuration>" + ProgramDomain.ShippedDatabase + "</configuration>", job);

        /// <summary>Runs job in a program whose database is a copy of the shipped one, changed by sql.</summary>
        internal static T RunOnACopy<T>(string sql, Func<Program, T> job)
        {
            // A unique name, so two runs never share a copy.
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            // Copies the database from ProgramDomain.Bin, overwriting any file of the same name.
            File.Copy(Path.Combine(ProgramDomain.Bin, "ThreeGData.db"), copy, true);
            try
            {
                using (var connection = new SQLiteConnection("Data Source=" + copy))
                {
                    connection.Open();
                    // The SQL is applied and the connection closed before the program opens the
                    // copy.
                    new SQLiteCommand(sql, connection).ExecuteNonQuery();
                }
                // Swaps the data directory path in the setting for the copy's full path; if that
                // exact text is absent, the shipped database is used unchanged.
                return ProgramDomain.Run("<configuration>" + ProgramDomain.ShippedDatabase.Replace("|DataDirectory|ThreeGData.db", copy) + "</configuration>", job);
            }
            finally
            {
                // The copy is deleted after the job, even when it fails.
                File.Delete(copy);
            }
        }

        [Fact]
        public void TheShippedDatabaseHoldsTheEobdSystem()
        {
            Assert.Equal(new[] { "SYSTEM_EOBD", "True", "P0301", "Cylinder 1 misfire detected", "Engine speed", "1726", "EOBDServices" },
                         Run(p => p.ReadEobdSystem()));
        }

        [Fact]
        public void EachInstanceListsOnlyItsOwnIdentItems()
        {
            // Adds one EcuLink row to the copy; the default instance must still list only its own
            // four items.
            Assert.Equal(4, RunOnACopy("INSERT INTO EcuLink VALUES (1, 2, 1)", p => p.CountIdentItemsOfTheDefaultInstance()));
        }

        [Fact]
        public void MissingRowsGiveNothingAndAMissingTextItsMnemonic()
        {
            Assert.Equal(new object[] { null, null, 0, "DTC_NO_TEXT" }, Run(p => p.ReadMissingRows()));
        }

        [Fact]
        public void TheQueriesOfTheDefaultSchemaRunOnTheShippedDatabase()
        {
            var queries = SqlQueries_OptimisedSchema.Instance;
            // $LIDS$ is replaced as text, since the list of ids is not a bound parameter; @EcuId
            // is bound through Query's pairs.
            Assert.Equal(new[] { "EOBD_ENGINE_RPM", "EOBD_VEHICLE_SPEED" }, Run(p => p.Query("Mnemonic",
                queries.GetEcuServiceSupportLiveItems.Replace("$LIDS$", "13,12"), "@EcuId", "a3d1c6f2-5e0b-4b1e-9c3a-0e0b0d000001")));
            Assert.Equal(new[] { "True" }, Run(p => p.Query("Value", queries.GetAutodetectWakeupConfigValue,
                "@autodetectWakeupStepId", "2fedefc4-18d5-454f-962f-cc6020075951", "@Type", "CurrentDefault", "@Param", "EOBDSupport")));
        }
    }

    /// <summary>Runs with the pass-thru servers' tests: one process holds the J2534 stand-in at a time.</summary>
    [Collection("OBDPassThruServerProcess")]
    public class RuntimeEobdFreezeFrameTests
    {
        [Fact]
        public void TheFreezeFrameIsReadFromTheEcuAndScaled()
        {
            // Registered before the program starts, so the J2534 VCI can be found there.
            Comms.J2534StandIn.Register();
            var frame = RuntimeEobdTests.Run(p => p.ReadFreezeFrame(Comms.J2534StandIn.RegistryName));
            Assert.Contains("Engine speed 2100", frame);
            Assert.Contains("Vehicle speed 62", frame);
        }
    }

    /// <summary>Runs with the pass-thru servers' tests: one process holds the J2534 stand-in at a time.</summary>
    [Collection("OBDPassThruServerProcess")]
    public class RuntimeEobdIdentificationTests
    {
        [Fact]
        public void AFailedIdentificationReadAllowsTheNextRead()
        {
            Comms.J2534StandIn.Register();
            // One entry for each step of ReadIdentificationAfterAFailure, in order.
            Assert.Equal(new[] { "InvalidOperationException", "True", "1BR1N3TRA0S101234", "ArgumentException", "True" },
                RuntimeEobdTests.Run(p => p.ReadIdentificationAfterAFailure(Comms.J2534StandIn.RegistryName)));
        }

        [Fact]
        public void AnUndecodableItemIsShownAsNA()
        {
            Comms.J2534StandIn.Register();
            Assert.Contains("Calibration verification number: NA", RuntimeEobdTests.Run(p => p.ReadAnUndecodableItem(Comms.J2534StandIn.RegistryName)));
        }

        /// <summary>An EOBD instance's failed read is shown, as no valid identification, and each read gives one result.</summary>
        [Fact]
        public void AnUnansweredEobdReadGivesOneResultEach()
        {
            Comms.J2534StandIn.Register();
            // The copy renames the EOBD system to an instance mnemonic and changes the address of
            // every request starting "09 ". The test expects those requests to go unanswered.
            Assert.Equal(new[] { "none", "no error", "ECU_NAME_INSTANCE_SYSTEM_EOBD", "ECU_NAME_INSTANCE_SYSTEM_EOBD" }, RuntimeEobdTests.RunOnACopy(
                "UPDATE Ecu SET Mnemonic = 'ECU_NAME_INSTANCE_SYSTEM_EOBD' WHERE PK_ID = 1; UPDATE Request SET Address = '22 F1 99' WHERE Address LIKE '09 %'",
                p => p.ReadUnansweredIdentification(Comms.J2534StandIn.RegistryName)));
        }

        [Fact]
        public void AllIdentificationOfASystemWithoutIdentItemsIsNothing()
        {
            Comms.J2534StandIn.Register();
            // With the system's identification item instances deleted, reading all identification
            // must return no error.
            Assert.Equal("no error", RuntimeEobdTests.RunOnACopy("DELETE FROM EcuInstanceInformationItemInstance WHERE FK_Ecu_Id = 1",
                p => p.ReadAllIdentification(Comms.J2534StandIn.RegistryName)));
        }
    }
}
