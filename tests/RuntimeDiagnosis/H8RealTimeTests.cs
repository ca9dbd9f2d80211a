/*
 * Live data tests for the real-time models. Each runs inside VehicleSelectionTests.Program through
 * VehicleSelectionTests.Run: the work sits in a method of the nested Program, and the test checks
 * what it returns. CompositeRealTimeModel switches with the model layer reported through
 * Hub.Instance.SetData. The tests check its answer before any report, and that a disposed model no
 * longer reacts to a report. With a scan tool process on a temporary port they run a full H8 pass:
 * select the vehicle, stream, record, save, replay, and replay again from XML. One test builds the
 * EOBD live list with no VCI and checks a lookup by mnemonic.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.RealTime;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Utilities.Hub;
using Tests.ScanTool;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    public class H8RealTimeTests
    {
        /// <summary>Runs in a program with the shipped database, which the 3G engine reads.</summary>
        public class Program : VehicleSelectionTests.Program
        {
            public Manufacturer ManufacturerBeforeALayerIsReported()
            {
                CompositeRealTimeModel model = new CompositeRealTimeModel();
                // Called before any layer is reported; the test expects no exception and the
                // default Manufacturer back.
                model.UpdateSelectedECUsLiveItems(1);
                return model.SelectedManufacturer;
            }

            /// <summary>How many model resets a disposed composite raises when the hub then reports a layer.</summary>
            public int ResetsAfterDispose()
            {
                CompositeRealTimeModel model = new CompositeRealTimeModel();
                int resets = 0;
                model.ModelReset += (s, e) => resets++;
                // Disposed before the hub reports a layer, so the handler above must never run and
                // the count stays 0.
                model.Dispose();
                Hub.Instance.SetData(new Dictionary<HubAccessId, object> { { HubAccessId.AppModelLayer, AppModelLayer.ThreeG } });
                return resets;
            }

            /// <summary>Builds the EOBD system's live list without a VCI, then looks an item up by its mnemonic: the list's size before and after.</summary>
            public int[] LookUpAnItemAfterTheListIsBuilt()
            {
                // The VCI names match no device, so the list is built from the database alone.
                UseVci("NoSuchPassThru", "No such VCI");
                RealTimeModel model = new RealTimeModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id };
                try
                {
                    model.CreateLiveDataList();
                    // Counted before the lookup so the caller can compare it with the count after.
                    int built = model.AvailableDataItems.Count;
                    Assert.Single(model.GetItemsFromMnemonics(new List<string> { "EOBD_MIL_STATUS" }, model.ECUID));
                    return new[] { built, model.AvailableDataItems.Count };
                }
                finally
                {
                    // Closes the comms and clears the devices even when an assert fails, so later
                    // work in the same program starts with none open.
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
            }

            public bool RecordSaveAndReplay(string port)
            {
                H8Model h8 = H8Model.CreateInstance(ConnectionType.RS232);
                CompositeRealTimeModel model = new CompositeRealTimeModel();
                bool replayed = false;
                // Subscribed before any replay starts, so the flag cannot miss the end event.
                model._savedDataReplayCompleteEvent += (s, e) => replayed = true;
                try
                {
                    // Reports the H8 layer; the composite must switch to the H8 model before the
                    // scan tool is started.
                    Hub.Instance.SetData(new Dictionary<HubAccessId, object> { { HubAccessId.AppModelLayer, AppModelLayer.H8 } });
                    Assert.Equal(CurrentModelType.H8, model.ModelInUse);
                    Assert.Null(h8.Start(status => { }, port));
                    h8.VehicleSelectionInitialise();
                    // Each menu from the tool is polled for with WaitFor before the next step uses
                    // it.
                    Assert.True(ScanToolSessionTests.WaitFor(() => h8.OmiScanList.Contains("Engine")), "no vehicle menu");
                    h8.OmiScanListItemSelect("Engine");
                    Assert.True(ScanToolSessionTests.WaitFor(() => h8.EcuSelected && h8.LiveDataMenuAvailable), "no ECU menu");

                    // TabSelected starts loading the live items; the tool is expected to offer
                    // three.
                    model.TabSelected();
                    Assert.True(ScanToolSessionTests.WaitFor(() => model.AvailableDataItems.Count == 3), "no live data items");
                    // With no items requested yet, starting a session is expected to fail with an
                    // error.
                    Assert.NotNull(model.StartLiveDataSession());
                    LiveDataItem battery = model.AvailableDataItems.Single(i => i.ShortDescription == "Battery voltage");
                    model.AddRequestItems(new List<LiveDataItem> { battery });
                    // Recording is turned on before the session starts, so samples are stored from
                    // the first one.
                    model.StoreData = true;
                    Assert.Null(model.StartLiveDataSession());
                    Assert.True(ScanToolSessionTests.WaitFor(() => model.StoredSampleCount > 0), "nothing recorded");
                    Assert.Equal("V", battery.Units);
                    Assert.InRange(battery.ScaledValue, 13.8, 14.0);

                    // Paused so no samples arrive while the data is serialised, saved and
                    // replayed.
                    model.PauseLiveDataSession();
                    XElement xml = model.SerializeLiveDataAsXml();
                    Assert.True(model.SaveLiveDataSession("Idle"));
                    SavedDataFile file = model.SavedData.Single(f => f.Name == "Idle");
                    Assert.True(model.OpenFile(file));
                    Assert.Equal("Battery voltage", model.ReplayDataItems.Single().ShortDescription);
                    // Replays at the FF3 speed; the completion event sets the flag.
                    model.StartReplay(ReplaySpeed.FF3);
                    Assert.True(ScanToolSessionTests.WaitFor(() => replayed), "replay did not end");
                    Assert.InRange(model.ReplayDataItems[0].ScaledValue, 13.8, 14.0);
                    model.CloseFile();
                    model.DeleteFile(file);
                    Assert.DoesNotContain(model.SavedData, f => f.Name == "Idle");

                    // The session saved as XML opens back for replay.
                    Assert.True(model.OpenXmlData(xml));
                    Assert.Equal("Battery voltage", model.ReplayDataItems.Single().ShortDescription);
                    // Cleared so the wait below needs the second replay's own end event.
                    replayed = false;
                    model.StartReplay(ReplaySpeed.FF3);
                    Assert.True(ScanToolSessionTests.WaitFor(() => replayed), "XML replay did not end");
                    Assert.InRange(model.ReplayDataItems[0].ScaledValue, 13.8, 14.0);
                    model.CloseFile();
                }
                finally
                {
                    // Runs even after a failed assert, so the tab is left and the tool stopped for
                    // the next test.
                    model.TabDeselected();
                    h8.Stop();
                }
                return replayed;
            }
        }

        /// <summary>
        /// In H8 mode the composite live-data model streams an item from the scan tool stand-in,
        /// records it, saves it as a CSV file and replays it to the end.
        /// </summary>
        [Fact]
        public void CompositeModelRecordsSavesAndReplaysScanToolLiveData()
        {
            // A unique path per run, so two runs never share a port.
            string port = Path.Combine(Path.GetTempPath(), "scantool-" + Guid.NewGuid().ToString("N"));
            Process tool = ScanToolSessionTests.StartTool(port);
            try
            {
                Assert.True(VehicleSelectionTests.Run(p => ((Program)p).RecordSaveAndReplay(port), typeof(Program)));
            }
            finally
            {
                // Kills the tool process even when the run fails.
                tool.Kill();
            }
        }

        /// <summary>Looking items up by mnemonic once the live list is built leaves the list as it was.</summary>
        [Fact]
        public void LookingUpItemsKeepsTheLiveList()
        {
            int[] counts = VehicleSelectionTests.Run(p => ((Program)p).LookUpAnItemAfterTheListIsBuilt(), typeof(Program));
            // A non-zero first count shows the list was built; equal counts show the lookup
            // neither added nor removed items.
            Assert.True(counts[0] > 0);
            Assert.Equal(counts[0], counts[1]);
        }

        /// <summary>Before the hub reports a model layer the composite gives the neutral default.</summary>
        [Fact]
        public void CompositeModelAnswersBeforeALayerIsReported()
        {
            Assert.Equal(default(Manufacturer), VehicleSelectionTests.Run(p => ((Program)p).ManufacturerBeforeALayerIsReported(), typeof(Program)));
        }

        /// <summary>A disposed composite leaves the hub, so a later layer change no longer reaches it.</summary>
        [Fact]
        public void ADisposedCompositeModelNoLongerFollowsTheLayer()
        {
            Assert.Equal(0, VehicleSelectionTests.Run(p => ((Program)p).ResetsAfterDispose(), typeof(Program)));
        }
    }
}
