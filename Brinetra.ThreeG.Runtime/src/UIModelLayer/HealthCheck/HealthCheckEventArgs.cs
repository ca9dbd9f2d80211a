using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.HealthCheck;

namespace Brinetra.ThreeG.Runtime.AppLayer.HealthCheck
{
    /// <summary>
    /// Carries one control unit of a health check to event subscribers.
    /// </summary>
    public class HealthCheckItemEventArgs : EventArgs
    {
        public HealthCheckItemEventArgs(HealthCheckItem healthCheckItem)
        {
            HealthCheckItem = healthCheckItem;
        }

        public HealthCheckItem HealthCheckItem { get; private set; }
    }

    /// <summary>
    /// Carries every control unit of a finished health check.
    /// </summary>
    public class HealthCheckItemListEventArgs : EventArgs
    {
        public HealthCheckItemListEventArgs(List<HealthCheckItem> healthCheckItems)
        {
            HealthCheckItems = healthCheckItems;
        }

        public List<HealthCheckItem> HealthCheckItems { get; private set; }
    }

    /// <summary>
    /// Carries the control unit being scanned and how far the scan has got, in percent.
    /// </summary>
    public class HealthCheckScanningEventArgs : EventArgs
    {
        public HealthCheckScanningEventArgs(HealthCheckItem healthCheckItem, int percentComplete)
        {
            HealthCheckItem = healthCheckItem;
            PercentComplete = percentComplete;
        }

        public HealthCheckItem HealthCheckItem { get; private set; }

        public int PercentComplete { get; private set; }
    }
}
