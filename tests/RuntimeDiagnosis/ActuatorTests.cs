/*
 * Drives the actuator and force-output models against the EOBD system through Comms.J2534StandIn,
 * each job running in the program that VehicleSelectionTests.Run starts with this nested Program.
 * Jobs that open the device pick the VCI first and close every session and device in finally, so
 * later runs start clean. The models start and stop on pool threads, so some jobs wait with fixed
 * sleeps or poll before they read the result. Other jobs use no device: they check group selection
 * states, whether disposed models still hold hub handlers or raise resets, and the timing of a
 * delayed activation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.Runtime.AppLayer.Actuator;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ForceOutput;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Utilities.Hub;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    /// <summary>Holds the J2534 stand-in, as the other tests that open it do.</summary>
    [Collection("J2534")]
    public class ActuatorTests
    {
        /// <summary>
        /// Derives from VehicleSelectionTests.Program so Run can create it by type and its jobs can
        /// call UseVci.
        /// </summary>
        public class Program : VehicleSelectionTests.Program
        {
            /// <summary>
            /// Lists the EOBD system's actuators, starts the cooling fan and sets it to 60, and
            /// returns the duty the ECU then reports for it.
            /// </summary>
            public string[] ForceTheCoolingFan(string passThruRegistry)
            {
                UseVci(Comms.J2534StandIn.Name, passThruRegistry);
                // The model is tied to the EOBD system by the ECU id looked up from its mnemonic.
                ActuatorModel model = new ActuatorModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id };
                try
                {
                    // CreateActuatorLists returns null on success and an error otherwise. Single
                    // then requires the system to offer exactly one actuator.
                    Assert.Null(model.CreateActuatorLists());
                    ActuatorItem fan = model.AvailableDataItems.Single();
                    model.AddRequestItems(new List<ActuatorItem> { fan });
                    // A null result only means the start was accepted. The start itself continues
                    // on a pool thread, hence the sleep before forcing a value.
                    Assert.Null(model.StartActuatorItems());
                    Thread.Sleep(500); // the start runs on a pool thread
                    model.UpdateActuatorItems(new List<ActuatorForceData> { new ActuatorForceData(fan, 60) });
                    List<IEcuSystem> systems;
                    // Exactly one live system must be open. It is reused below to read the value
                    // back directly.
                    SessionManager.Instance.ObtainLiveSystems(out systems);
                    byte duty = 0;
                    // The loop reads every 100 ms for up to 5 s and takes the last byte of each
                    // response as the duty. It stops as soon as the duty reads 60. On a timeout
                    // the last value read is returned, and the test's expectation fails.
                    for (Stopwatch watch = Stopwatch.StartNew(); duty != 60 && watch.ElapsedMilliseconds < 5000; Thread.Sleep(100))
                        duty = systems.Single().Services.DoServiceTransaction(new Message(new byte[] { 0x22, 0x01, 0x01 }), null, 0).ResponsePayload.Data.Last();
                    // The test expects the description "Cooling fan", duty "60" and state
                    // ActRunning.
                    return new[] { fan.ShortDescription, duty.ToString(), model.ModelState.ToString() };
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
            }

            /// <summary>
            /// Starts the EOBD system's cooling fan with a pre-routine whose check fails, or with a
            /// post-routine the service cannot run, then stops it: the model's state after the stop.
            /// </summary>
            public string StartAndStopTheCoolingFan(string passThruRegistry, bool failingPreRoutine)
            {
                UseVci(Comms.J2534StandIn.Name, passThruRegistry);
                ActuatorModel model = new ActuatorModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id };
                try
                {
                    Assert.Null(model.CreateActuatorLists());
                    ActuatorItem fan = model.AvailableDataItems.Single();
                    // With failingPreRoutine true, the routine sends a request with scale 1, and
                    // its check is expected to fail. Otherwise, the routine names a DLL, class and
                    // function "NoSuchCheck" that the service cannot run.
                    List<ActuatorPrePostRoutine> routines = new List<ActuatorPrePostRoutine> { failingPreRoutine
                        ? new ActuatorPrePostRoutine { Request = new Message(new byte[] { 0x22, 0x01, 0x01 }), Scale = 1 }
                        : new ActuatorPrePostRoutine { DLLName = "X", NamespaceName = "X", ClassName = "X", FunctionName = "NoSuchCheck" } };
                    // Only one routine list is filled per run, so the error state can come only
                    // from that routine.
                    if (failingPreRoutine) fan.ActuatorPreRoutines = routines; else fan.ActuatorPostRoutines = routines;
                    model.AddRequestItems(new List<ActuatorItem> { fan });
                    Assert.Null(model.StartActuatorItems());
                    Thread.Sleep(500); // the start and the stop run on pool threads
                    model.StopActuatorItems();
                    // The stop also runs on a pool thread, and the state is read only after this
                    // wait. The test expects InError in both cases.
                    Thread.Sleep(1000);
                    return model.ModelState.ToString();
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
            }

            /// <summary>
            /// Selects the EOBD system through the hub, forces its cooling fan to 40 and then to 75,
            /// and returns what the ECU reported back each time.
            /// </summary>
            public string[] ForceOutputOfTheCoolingFan(string passThruRegistry)
            {
                UseVci(Comms.J2534StandIn.Name, passThruRegistry);
                ForceOutputModel model = new ForceOutputModel();
                // The ECU id is written to the hub before the force data is listed, because this
                // model gets its system from the hub.
                Hub.Instance.SetData(new Dictionary<HubAccessId, object> { { HubAccessId.EcuId, DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id } });
                try
                {
                    ForceDataItem fan = model.ReturnListofECUForceData().Single();
                    List<ForceDataItem> items = new List<ForceDataItem> { fan }, reported = null;
                    // The handler keeps only the latest list that DataUpdated delivered. The final
                    // check compares its single item with the fan by reference.
                    model.DataUpdated += (sender, e) => reported = e.DataItems;
                    // Values are keyed by the item's UID. The first value is 40, and
                    // CurrentEcuValue is read right after the start to capture what the ECU
                    // reported.
                    Assert.Null(model.StartForceDataSession(items, new Dictionary<Guid, byte[]> { { fan.UID, new byte[] { 40 } } }));
                    double started = fan.CurrentEcuValue;
                    // After this update and the stop, CurrentEcuValue is expected to read 75. The
                    // test expects "40", "75" and "True".
                    Assert.Null(model.UpdateForceOutputValues(items, new Dictionary<Guid, byte[]> { { fan.UID, new byte[] { 75 } } }));
                    Assert.Null(model.StopForceDataSession());
                    return new[] { fan.ShortDescription, started.ToString(), fan.CurrentEcuValue.ToString(), (reported.Single() == fan).ToString() };
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
            }

            /// <summary>Selects a group of two actuators, then drops one, then unselects the group: its state after each.</summary>
            public string[] SelectAGroup()
            {
                // This job needs no device. The two items carry only fresh UIDs, which is all the
                // group refers to them by.
                ActuatorModel model = new ActuatorModel();
                ActuatorItem fan = new ActuatorItem { UID = Guid.NewGuid() }, pump = new ActuatorItem { UID = Guid.NewGuid() };
                model.AvailableDataItems.AddRange(new[] { fan, pump });
                ActuatorItemGroup group = new ActuatorItemGroup(Guid.NewGuid(), "GROUP", "Group");
                group.AddActuatorItem(fan.UID);
                group.AddActuatorItem(pump.UID);
                model.Groups = new List<ActuatorItemGroup> { group };
                // With both members selected, the group is expected to be AllSelected. Dropping
                // the pump gives PartiallySelected, and unselecting the group gives Unselected.
                model.SelectGroup(group);
                string all = group.State.ToString();
                model.RemoveRequestItems(new List<ActuatorItem> { pump });
                string part = group.State.ToString();
                model.UnselectGroup(group);
                return new[] { all, part, group.State.ToString() };
            }

            /// <summary>How many of the hub's message handlers still belong to a force output, actuator or H8 force output model after it is disposed.</summary>
            public int HubHandlersOfADisposedForceOutputModel()
            {
                // Touching DBLanguageManager.Instance creates that singleton before any model is
                // built.
                DBLanguageManager.Instance.GetType();
                IDisposable[] models = { new ForceOutputModel(), new ActuatorModel(), new ForceOutputModelH8() };
                foreach (IDisposable model in models)
                    model.Dispose();
                // The hub's private _messagesUpdated delegate is read by reflection. Handlers
                // whose Target is one of the disposed models are counted, and a null delegate
                // means none are left. The test expects 0.
                Delegate handlers = (Delegate)typeof(Hub).GetField("_messagesUpdated", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hub.Instance);
                return handlers == null ? 0 : handlers.GetInvocationList().Count(handler => models.Contains(handler.Target));
            }

            /// <summary>How many model resets a disposed composite force output model still raises on a layer change.</summary>
            public int ResetsOfADisposedCompositeForceOutputModel()
            {
                DBLanguageManager.Instance.GetType();
                CompositeForceOutputModel model = new CompositeForceOutputModel();
                int resets = 0;
                // The counter is attached before Dispose, so any reset raised by the later layer
                // change would still be counted.
                model.ModelReset += (sender, e) => resets++;
                model.Dispose();
                // Changing AppModelLayer through the hub is the event that would reset the model
                // if it were still subscribed. The test expects no resets.
                Hub.Instance.SetData(new Dictionary<HubAccessId, object> { { HubAccessId.AppModelLayer, AppModelLayer.ThreeG } });
                return resets;
            }

            /// <summary>Lists the EOBD system's actuators with a VCI that is not installed: the error and the model's state.</summary>
            public string[] ListActuatorsWithoutTheVci()
            {
                // Neither name matches an installed device, so CreateActuatorLists is expected to
                // return a DeviceError and leave the model Idle.
                UseVci("NoSuchPassThru", "No such VCI");
                ActuatorModel model = new ActuatorModel { ECUID = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD").Id };
                try
                {
                    return new[] { model.CreateActuatorLists().ErrorNumber.ToString(), model.ModelState.ToString() };
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
            }
        }

        [Fact]
        public void AGroupShowsWhetherAllSomeOrNoneOfItsItemsAreSelected()
        {
            Assert.Equal(new[] { "AllSelected", "PartiallySelected", "Unselected" },
                VehicleSelectionTests.Run(p => ((Program)p).SelectAGroup(), typeof(Program)));
        }

        [Fact]
        public void ADisposedForceOutputModelLeavesTheHub()
        {
            // Both counts must be zero: no handlers remain on the hub, and no reset is raised
            // after disposal.
            Assert.Equal(0, VehicleSelectionTests.Run(p => ((Program)p).HubHandlersOfADisposedForceOutputModel(), typeof(Program)));
            Assert.Equal(0, VehicleSelectionTests.Run(p => ((Program)p).ResetsOfADisposedCompositeForceOutputModel(), typeof(Program)));
        }

        /// <summary>A toggle activation with a 5 s delay sends its request, then waits the delay before it reports.</summary>
        [Fact]
        public void ADelayedActivationWaitsItsDelayAfterTheSend()
        {
            // GetUninitializedObject builds the item without running any constructor, so only
            // Mnemonic and ReqData are set on it.
            var item = (ComplexForceDataItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ComplexForceDataItem));
            item.Mnemonic = "ACT_PUMP";
            item.ReqData = new ReqData { Raw = "2,71,01,3,31,01,05" };
            var activation = new Renault_actcomp_cmd_single_req_delay5(item);
            // The activation value 1 is what CurrentEcuValue is expected to hold once the
            // activation reports.
            activation.UpdateValue(new byte[] { 1 });
            List<string> sent = new List<string>();
            Stopwatch watch = Stopwatch.StartNew();
            // Activate sends through the given delegate. The delegate records each request's bytes
            // and the whole seconds elapsed, answers with fixed bytes and returns null for no
            // error.
            Assert.Null(activation.Activate((Message request, out byte[] response) =>
            {
                sent.Add(BitConverter.ToString(request.Data) + " at " + watch.ElapsedMilliseconds / 1000 + " s");
                response = new byte[] { 0x71, 0x01 };
                return null;
            }));
            // Exactly one request is expected, sent at 0 s, so the delay cannot come before the
            // send.
            Assert.Equal(new[] { "31-01-05 at 0 s" }, sent);
            // The total time must fall between 5000 and 6000 ms, so the 5 s wait happens after the
            // send.
            Assert.InRange(watch.ElapsedMilliseconds, 5000, 6000);
            Assert.Equal(1.0, item.CurrentEcuValue);
        }

        [Fact]
        public void WithoutTheVciTheActuatorsAreNotReadyToStart()
        {
            Assert.Equal(new[] { "DeviceError", "Idle" },
                VehicleSelectionTests.Run(p => ((Program)p).ListActuatorsWithoutTheVci(), typeof(Program)));
        }

        [Fact]
        public void ForceOutputIsSetAndReportedByTheSimulatedEcu()
        {
            // The device is registered in the test process before Run, so UseVci can find it by
            // its registry name.
            Comms.J2534StandIn.Register();
            Assert.Equal(new[] { "Cooling fan", "40", "75", "True" },
                VehicleSelectionTests.Run(p => ((Program)p).ForceOutputOfTheCoolingFan(Comms.J2534StandIn.RegistryName), typeof(Program)));
        }

        /// <summary>A failed pre-routine check stops the start, and a post-routine that fails to run fails the stop.</summary>
        [Fact]
        public void AFailedPreOrPostRoutineLeavesTheActuatorsInError()
        {
            Comms.J2534StandIn.Register();
            // Select is lazy, so each run starts only when Assert.Equal enumerates the sequence:
            // first with the failing pre-routine, then with the post-routine that cannot run.
            Assert.Equal(new[] { "InError", "InError" }, new[] { true, false }.Select(pre =>
                VehicleSelectionTests.Run(p => ((Program)p).StartAndStopTheCoolingFan(Comms.J2534StandIn.RegistryName, pre), typeof(Program))));
        }

        [Fact]
        public void ActuatorIsForcedOnTheSimulatedEcu()
        {
            // The expected values are the actuator's description, the duty the ECU reports after
            // forcing it to 60, and the model state ActRunning.
            Comms.J2534StandIn.Register();
            Assert.Equal(new[] { "Cooling fan", "60", "ActRunning" },
                VehicleSelectionTests.Run(p => ((Program)p).ForceTheCoolingFan(Comms.J2534StandIn.RegistryName), typeof(Program)));
        }
    }
}
