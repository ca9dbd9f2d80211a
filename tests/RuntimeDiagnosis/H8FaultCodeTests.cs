/*
 * Drives the composite fault code model in H8 mode against a scan tool process that listens on a
 * temporary port path. The hub first selects the H8 layer. Then the H8 model connects over RS232
 * and walks the tool's menu to the Engine ECU. Only after that does the composite model read
 * faults through it. The Hub and H8 model state are shared, so the order matters: select the
 * layer, start, initialise, pick the ECU, then select the tab.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.Runtime.AppLayer.FaultCodes;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Utilities.Hub;
using Tests.ScanTool;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    public class H8FaultCodeTests
    {
        /// <summary>
        /// With the H8 layer chosen on the hub, the composite fault model reads the selected ECU's
        /// codes from the scan tool stand-in.
        /// </summary>
        [Fact]
        public void CompositeModelReadsFaultsFromTheScanToolInH8Mode()
        {
            // A new GUID in the name gives each run its own port path, so sessions left over from
            // earlier runs cannot be picked up.
            string port = Path.Combine(Path.GetTempPath(), "scantool-" + Guid.NewGuid().ToString("N"));
            Process tool = ScanToolSessionTests.StartTool(port);
            H8Model h8 = H8Model.CreateInstance(ConnectionType.RS232);
            CompositeFaultCodeModel model = new CompositeFaultCodeModel();
            bool read = false;
            model.FaultReadEvent += () => read = true;
            try
            {
                Hub.Instance.SetData(new Dictionary<HubAccessId, object> { { HubAccessId.CurrentApplicationLayer, AppModelLayer.H8 } });
                Assert.Equal(CurrentModelType.H8, model.ModelInUse);
                Assert.Null(h8.Start(status => { }, port));
                h8.VehicleSelectionInitialise();
                Assert.True(ScanToolSessionTests.WaitFor(() => h8.OmiScanList.Contains("Engine")), "no vehicle menu");
                h8.OmiScanListItemSelect("Engine");
                // Both conditions are polled because the ECU selection and its faults menu arrive
                // from the tool asynchronously.
                Assert.True(ScanToolSessionTests.WaitFor(() => h8.EcuSelected && h8.FaultsReadMenuAvailable), "no ECU menu");

                // TabSelected is called only once the ECU menu is reached; the model is then
                // polled until it reports CanReadFaults.
                model.TabSelected();
                Assert.True(ScanToolSessionTests.WaitFor(() => model.CanReadFaults), "fault menu not reached");
                Assert.Null(model.ReadFaults());
                Assert.True(ScanToolSessionTests.WaitFor(() => read), "no faults");
                Assert.Equal(new[] { "P-0100", "P-0301" }, model.Faults.Select(f => f.Code));
                Assert.Null(model.StopVCI());
            }
            finally
            {
                // Runs even when an assertion fails, so the model leaves its tab before the tool
                // process is killed.
                model.TabDeselected();
                tool.Kill();
            }
        }
    }
}
