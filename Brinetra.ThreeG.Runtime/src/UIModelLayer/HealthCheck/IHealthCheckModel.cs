/*
 * Declares the health-check contract: scan a set of ECU types, report progress and results through
 * events, abort a running scan, and read or clear faults for one result item. A HealthCheckItem
 * list is built from a chosen menu selection, and an AutodetectModel is exposed.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.HealthCheck;
using Brinetra.ThreeG.Runtime.AppLayer.HealthCheck;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;

namespace Brinetra.ThreeG.Runtime.UIModelLayer.HealthCheck
{
   
    public interface IHealthCheckModel
    {
        event EventHandler<HealthCheckItemListEventArgs> HealthCheckListCompletedEvent;
        event EventHandler<HealthCheckItemEventArgs> EcuTypeFoundEvent;
        event EventHandler<EventArgs> ScanningItemsUpdateCompletedEvent;
        event EventHandler<HealthCheckStatusStringEventArgs> ScanningItemEcuNameEvent;
        event EventHandler<HealthCheckScanningEventArgs> ScanningItemsUpdateEvent;
        event EventHandler<HealthCheckItemEventArgs> InitialiseEcuFoundEvent;

        AutodetectModel AutodetectModel { get; }
        /// <summary>
        /// Returns nothing; results are published through the events above.
        /// </summary>
        void DoHealthCheckScan(List<string> ecuTypesToScan);
        void CreateHealthCheckItemList(MenuItem3G menuSelection);
        bool ScanInProgress { get; }
        void AbortHealthCheckScan();
        void ReadFaultsFor(HealthCheckItem healthCheckItem);
        void ClearFaultsFor(HealthCheckItem healthCheckItem);
        bool GatewaySystemsAvailable { get; }

    }
}
