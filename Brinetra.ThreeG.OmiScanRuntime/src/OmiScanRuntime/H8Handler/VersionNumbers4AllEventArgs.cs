using System;
using System.Collections.Generic;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// The software versions of every part of the tool.
    /// </summary>
    public class VersionNumbers4AllEventArgs : EventArgs
    {
        public VersionNumbers4AllEventArgs(List<SoftwareVersionData> versions)
        {
            Versions = versions;
        }

        public List<SoftwareVersionData> Versions { get; private set; }
    }
}
