using System;
using System.Collections.Generic;
using System.Data;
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

            /// <summary>The freeze frame model's read, on the EOBD system of the J2534 stand-in.</summary>
            public string[] ReadFreezeFrame(string passThruRegistry)
            {
                DBLanguageManager.Instance.GetType();
                ConfigurationSettings.AppSettings["PassThruName"] = Comms.J2534StandIn.Name;
                ConfigurationSettings.AppSettings["PassThruVersion"] = "DashOne";
                ConfigurationSettings.AppSettings["PassThruRegistry"] = passThruRegistry;
                DeviceFactory.Instance.DeviceInUse = AvailableDevices.J2534;
                var model = new FreezeFrameModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id };
                var items = new System.Collections.Generic.List<Brinetra.ThreeG.DataTypes.LiveDataItem>();
                model._freezeFrameUpdateEvent += (sender, e) => items.AddRange(e.DataItems);
                try
                {
                    Assert.Null(model.ReadFreezeFrame());
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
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
                Func<Action, string> failure = read => { try { read(); return "none"; } catch (Exception e) { return e.GetType().Name; } };
                EcuIdentificationModel.EcuIdentReadEventHandler listener = (sender, e) => throw new InvalidOperationException("listener");
                try
                {
                    bool listed;
                    model.ObtainEcuIdentList(out listed);
                    model.ecuIdentReadEvent += listener;
                    var results = new List<string> { failure(() => model.ReadEcuIdentInfo()), model.CanReadEcuIdent.ToString() };
                    model.ecuIdentReadEvent -= listener;
                    results.Add(model.ReadEcuIdentInfo()?.ErrorDescription ?? model.IdentDisplayDict["Vehicle identification number"]);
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

            public object[] ReadMissingRows()
            {
                var db = DBData.Instance;
                var ecu = db.GetECUFromMnemonic("SYSTEM_EOBD");
                return new object[] { db.GetECUFromMnemonic("SYSTEM_NONE"), db.GetECUConfigValue(ecu.Id, "CurrentDefault", "NoSuchParam"),
                                      db.GetEcuDtcList(ecu.Id, new System.Collections.Generic.List<string> { "FFFF" }).Count,
                                      DBLanguageManager.Instance.GetString("DTC_NO_TEXT") };
            }

            /// <summary>Runs query on the program's database with parameters in name, value pairs: column of each row.</summary>
            public string[] Query(string column, string query, params string[] parameters)
            {
                DBAccess db = DBData.Instance.DbAccess;
                IDbCommand command = db.CreateCommand(query);
                for (int i = 0; i < parameters.Length; i += 2)
                    db.AddParameter(command, parameters[i], DbType.String, parameters[i + 1]);
                var rows = new List<string>();
                using (IDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(reader[column].ToString());
                return rows.ToArray();
            }
        }

        internal static T Run<T>(Func<Program, T> job) =>
            ProgramDomain.Run("<configuration>" + ProgramDomain.ShippedDatabase + "</configuration>", job);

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

        [Fact]
        public void TheQueriesOfTheDefaultSchemaRunOnTheShippedDatabase()
        {
            var queries = SqlQueries_OptimisedSchema.Instance;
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
            Assert.Equal(new[] { "InvalidOperationException", "True", "1BR1N3TRA0S101234", "ArgumentException", "True" },
                RuntimeEobdTests.Run(p => p.ReadIdentificationAfterAFailure(Comms.J2534StandIn.RegistryName)));
        }
    }
}
