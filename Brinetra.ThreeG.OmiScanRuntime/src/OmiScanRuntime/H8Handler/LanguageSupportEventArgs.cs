using System;
using System.Collections.Generic;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// The languages the tool supports and the one it uses.
    /// </summary>
    public class LanguageSupportEventArgs : EventArgs
    {
        public LanguageSupportEventArgs(LanguageSupport support)
        {
            Support = support;
        }

        public LanguageSupport Support { get; private set; }
    }
}
