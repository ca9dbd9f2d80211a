/*
 * Builds a command that selects live data items from a List<ushort> payload: the header, a count
 * byte, then each identifier appended through AddInt16.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCLiveDataItemSelect : STCBase
    {
        public STCLiveDataItemSelect()
        {
            Command = ScanToolSubCommand.LiveDataItemSelect;
        }

        public override List<byte> CreateMessage()
        {
            List<ushort> groupData = Payload as List<ushort>;
            List<byte> message = new List<byte>() { 
                (byte)ScanToolCommand.Command, 
                (byte)Command, 
                Convert.ToByte(groupData.Count) };
            foreach (ushort value in groupData)
            {
                message.AddInt16(value);
            }
            message.TrimExcess();
            RawData = message;
            return message;
        }
    }
}
