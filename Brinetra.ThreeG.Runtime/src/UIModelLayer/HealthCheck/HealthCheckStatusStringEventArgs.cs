/*
 * Event data carrying one status string, set in the constructor and exposed read-only through
 * Status.
 */
using System;

namespace Brinetra.ThreeG.Runtime.UIModelLayer.HealthCheck
{
    public class HealthCheckStatusStringEventArgs : EventArgs
    {
        private readonly string _status;

        public HealthCheckStatusStringEventArgs(string status)
        {
            _status = status;
        }

        public string Status
        {
            get { return _status; }
        }
    }
}
