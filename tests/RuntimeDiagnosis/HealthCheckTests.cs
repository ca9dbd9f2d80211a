/*
 * Runs a health check scan for the demo make inside a separate program domain, using the J2534
 * device that Comms.J2534StandIn registers. Program builds the make menu and waits for the item
 * list, which arrives asynchronously. It then scans once for an ECU type the make lacks and once
 * for all systems, and clears the faults found. Its results come back as strings across the domain
 * boundary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brinetra.ThreeG.DataTypes.HealthCheck;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Runtime.UIModelLayer.HealthCheck;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    /// <summary>Holds the J2534 stand-in, as the other tests that open it do.</summary>
    [Collection("J2534")]
    public class HealthCheckTests
    {
        public class Program : VehicleSelectionTests.Program
        {
            /// <summary>
            /// Builds the health check list of the make chosen in the menu, scans it for one ECU type
            /// that the make has not, then for all systems, and clears the codes of what was found.
            /// </summary>
            public string[] ScanMakeAndClearCodes(string passThruRegistry)
            {
                UseVci(Comms.J2534StandIn.Name, passThruRegistry);
                VehicleSelectionModel menu = new VehicleSelectionModel();
                menu.Initialise();
                HealthCheckModel model = new HealthCheckModel();
                List<HealthCheckItem> items = null;
                using (ManualResetEvent listed = new ManualResetEvent(false))
                {
                    // The list arrives through an event; the handler stores it and releases the
                    // wait, and the assertion fails if nothing comes within 10 seconds.
                    model.HealthCheckListCompletedEvent += (sender, e) => { items = e.HealthCheckItems; listed.Set(); };
                    model.CreateHealthCheckItemList(menu.MenuItems.Single());
                    Assert.True(listed.WaitOne(10000));
                }
                try
                {
                    HealthCheckItem item = items.Single();
                    model.DoHealthCheckScan(new List<string> { "ECU_TYPE_BODY" });
                    // The fault count after the body-only scan is expected to be 0, since the demo
                    // make has no body ECU to detect.
                    int notScanned = item.FaultCount;
                    model.DoHealthCheckScan(new List<string> { "ECU_TYPE_ALL_SYSTEMS" });
                    string found = DBData.Instance.GetECU(item.DetectedEcuId).Mnemonic;
                    string before = string.Join(",", item.Faults.Select(fault => fault.Code));
                    model.ClearFaultsFor(item);
                    // The last value is the fault count read after ClearFaultsFor, which must be 0
                    // for the codes to count as cleared.
                    return new[] { item.AutodetectEcuName, notScanned.ToString(), found, before, item.FaultCount.ToString() };
                }
                finally
                {
                    // Comms are closed and devices cleared even on failure, so the J2534 device is
                    // released for the next test in the collection.
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
            }
        }

        [Fact]
        public void EveryEcuOfTheMakeIsScannedAndItsCodesCleared()
        {
            Comms.J2534StandIn.Register();
            Assert.Equal(new[] { "Engine (autodetect)", "0", "SYSTEM_EOBD", "P0300,P0171", "0" },
                VehicleSelectionTests.Run(p => ((Program)p).ScanMakeAndClearCodes(Comms.J2534StandIn.RegistryName), typeof(Program)));
        }
    }
}
