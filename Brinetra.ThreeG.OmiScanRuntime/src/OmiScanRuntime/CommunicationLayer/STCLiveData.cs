/*
 * Wraps an incoming live data reading. All parsing is left to the LiveDataReading constructor,
 * which receives the whole message, header bytes included.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCLiveData : STCBase
    {
        public STCLiveData()
        {
            Command = ScanToolSubCommand.LiveData;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new LiveDataReading(messageBytes);
            return Payload != null;
        }

    }
}
