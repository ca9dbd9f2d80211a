/*
 * Carries a scope error code and a retry flag to ScopeError handlers.
 */
using System;
using Brinetra.ThreeG.Runtime.AppLayer.Oscilloscope;

namespace Brinetra.ThreeG.Runtime.AppLayer.Oscilloscope
{
    public class ScopeErrorEventArgs : EventArgs
    {
        public PS4000Driver.ErrorCode  ScopeErrorCode { get; set; }
        /// <summary>
        /// Writable so a handler can clear it; ScopeHandler reads it back after raising the event
        /// to decide whether to keep retrying.
        /// </summary>
        public Boolean ScopeRetry { get; set; }

        // set base properties
        public ScopeErrorEventArgs(PS4000Driver.ErrorCode error,bool retry)
        {
            ScopeErrorCode = error;
            ScopeRetry = retry;
        }
    }
}
