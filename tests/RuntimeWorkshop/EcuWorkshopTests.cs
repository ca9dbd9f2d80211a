/*
 * Runs two workshop jobs, reading performance history and programming an ECU, against the device
 * behind Comms.J2534StandIn. Each job runs in a fresh program domain that uses the shipped
 * database. UseStandIn writes the pass-thru settings and picks the J2534 device before a model
 * opens comms. Each job closes all comms and clears devices in a finally block, so the device is
 * free for the next job. ProgramTheEcu reads the VIN first, picks dataset files for it from an XML
 * list, programs them in Order and waits for the final status event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.DataSetAnalysis;
using Brinetra.ThreeG.Runtime.AppLayer.ECUProgramming;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.PerformanceHistory;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Utilities.Configuration;
using Xunit;

namespace Tests.RuntimeWorkshop
{
    /// <summary>The workshop jobs on the simulated ECU of the J2534 stand-in; one process holds it at a time.</summary>
    [Collection("OBDPassThruServerProcess")]
    public class EcuWorkshopTests
    {
        /// <summary>Runs in a program using the shipped database and the stand-in, with fresh singletons.</summary>
        public class Program : MarshalByRefObject
        {
            /// <summary>
            /// Called first in each job, before any model opens comms.
            /// </summary>
            void UseStandIn(string passThruRegistry)
            {
                DBLanguageManager.Instance.GetType();
                ConfigurationSettings.AppSettings["PassThruName"] = Comms.J2534StandIn.Name;
                ConfigurationSettings.AppSettings["PassThruVersion"] = "DashOne";
                ConfigurationSettings.AppSettings["PassThruRegistry"] = passThruRegistry;
                DeviceFactory.Instance.DeviceInUse = AvailableDevices.J2534;
            }

            public string[] ReadPerformanceHistory(string passThruRegistry)
            {
                UseStandIn(passThruRegistry);
                // The ECU ID is looked up by mnemonic in the shipped database and tells the model
                // which ECU to read.
                var model = new PerformanceHistoryModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id };
                var items = new List<PerformanceDataItem>();
                // Each update event's data is appended, so every batch raised during the read is
                // kept.
                model._performanceInformationUpdateEvent += (sender, e) => items.AddRange(e.PerformanceData);
                try
                {
                    Assert.Null(model.ReadPerformanceInformation());
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
                // Only items with no error and valid data are returned, each written as
                // "mnemonic=scaled value".
                return items.Where(i => i.ErrorContainer == null && i.DataValid).Select(i => i.Mnemonic + "=" + i.ScaledValue).ToArray();
            }

            /// <summary>Picks the datasets for the VIN read from the ECU (EOBD, $09 $02) and programs them into it; gives the end status and the tasks passed.</summary>
            public string[] ProgramTheEcu(string passThruRegistry, string dataSets)
            {
                UseStandIn(passThruRegistry);
                var model = new ECUProgrammingModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_ENGINE_PROGRAMMING").Id };
                var passed = new List<string>();
                var done = new ManualResetEvent(false);
                // Sets No as the answer to every error event the error handling model raises while
                // this domain runs.
                ErrorHandlingModel.Instance.ErrorEvent += (sender, e) => e.ErrorEventData.ErrorReturnStatus = ErrorHandlingReturnStatus.No;
                string status = null;
                // Only status events sent by this model count; each one records its status and
                // sets the wait handle.
                model.ProgrammingStatusUpdateEvent += (sender, e) => { if (sender == model) { status = e.ProgrammingStatus.ToString(); done.Set(); } };
                // Only tasks reported as passed are listed, in the order their events arrive.
                model.ProgrammingTaskStateUpdateEvent += (sender, e) => { if (e.State == ProgrammingTaskStateType.Pass) passed.Add(e.Task.ToString()); };
                try
                {
                    string vin;
                    // The VIN is read through a separate model pointed at the EOBD ECU; the
                    // programming model keeps its own ECU ID.
                    Assert.Null(new ECUProgrammingModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id }.ReadVin(out vin));
                    var analyser = new DataSetAnalyser();
                    analyser.Deserialize(dataSets);
                    Dictionary<int, string> files;
                    // Files whose VIN range and mask match are returned keyed by their Order
                    // value.
                    analyser.GetDataItem(new Dictionary<DataSetAnalyser.DataSetListProperties, string> { { DataSetAnalyser.DataSetListProperties.VIN, vin } }, out files);
                    // Ordering by key keeps the Order sequence, and each file name is resolved
                    // against the folder of the XML file.
                    Assert.Null(model.InitialiseECUProgramming(files.OrderBy(f => f.Key).Select(f => Path.Combine(Path.GetDirectoryName(dataSets), f.Value)).ToArray()));
                    model.ProgramECU();
                    // Programming runs asynchronously, so the job waits up to 60 seconds for a
                    // status from this model.
                    Assert.True(done.WaitOne(60000));
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
                // The end status comes first, followed by the passed tasks.
                return new[] { status }.Concat(passed).ToArray();
            }
        }

        static T Run<T>(Func<Program, T> job)
        {
            // Registers the J2534 device in the test process before each domain is started.
            Comms.J2534StandIn.Register();
            return ProgramDomain.Run("<configuration>" + ProgramDomain.ShippedDatabase + "</configuration>", job);
        }

        [Fact]
        public void ThePerformanceHistoryIsReadFromTheEcu()
        {
            var read = Run(p => p.ReadPerformanceHistory(Comms.J2534StandIn.RegistryName));
            Assert.Equal(16, read.Length);
            Assert.StartsWith("IGNCNTR=", read[1]);
            var counts = read.Select(r => double.Parse(r.Split('=')[1])).ToArray();
            // The first two values are parsed: the first must be positive and the second, the
            // ignition counter, must be no smaller.
            Assert.True(counts[0] > 0 && counts[1] >= counts[0], string.Join(" ", read));
        }

        [Fact]
        public void TheDataSetsOfTheEcusVinAreProgrammedAndReadBack()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                // Two dataset files are written for the VIN range the test expects the ECU to
                // report; the third entry's range starts above it, and its file is never created.
                File.WriteAllLines(Path.Combine(folder, "tune.hex"), new[] { ":020000040001F9", ":10020000000102030405060708090A0B0C0D0E0F76", ":02021000AABB87", ":00000001FF" });
                File.WriteAllBytes(Path.Combine(folder, "calibration.bin"), Enumerable.Range(0, 600).Select(i => (byte)(i * 7)).ToArray());
                File.WriteAllText(Path.Combine(folder, "DataSets.xml"), "<DataSets>" +
                    "<DataSetItem ECUType=\"EMS\" Order=\"1\" FileName=\"tune.hex\" VINFrom=\"1BR1N3TRA0S100100\" VINTo=\"1BR1N3TRA0S104999\" VINMask=\"1BR1N3TRA0S******\"/>" +
                    "<DataSetItem ECUType=\"EMS\" Order=\"2\" FileName=\"calibration.bin\" VINFrom=\"1BR1N3TRA0S100100\" VINTo=\"1BR1N3TRA0S104999\" VINMask=\"1BR1N3TRA0S******\"/>" +
                    "<DataSetItem ECUType=\"EMS\" Order=\"3\" FileName=\"other.hex\" VINFrom=\"1BR1N3TRA0S105000\" VINMask=\"1BR1N3TRA0S******\"/></DataSets>");
                // The expected result is the Completed status followed by the five tasks that
                // passed, in order.
                Assert.Equal(new[] { "Completed", "INITIALISING_DOWNLOAD", "SECURITY_ACCESS", "DOWNLOADING_PROGRAM", "VERIFYING_DOWNLOAD", "RESETTING_ECU" },
                             Run(p => p.ProgramTheEcu(Comms.J2534StandIn.RegistryName, Path.Combine(folder, "DataSets.xml"))));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
