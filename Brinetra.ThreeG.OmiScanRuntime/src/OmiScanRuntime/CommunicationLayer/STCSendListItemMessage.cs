using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    /// <summary>
    /// This class handles both the STC_SEND_LIST_ITEM and the 
    /// ListItem is also used to handle the ID for the list this item belongs to
    /// </summary>
    public class STCSendListItemMessage : STCBase
    {
        public STCSendListItemMessage()
            : base()
        {
            // This assignment is overwritten by the next line, so Command always ends as
            // SendListItemMessage.
            this.Command = ScanToolSubCommand.SendEcuListIdMessage;
            this.Command = ScanToolSubCommand.SendListItemMessage;
        }

        /// <summary>
        /// Parses this message when received from the other OmiScanEngine
        /// </summary>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            // A new object is never null, so this returns true unless the ListItem constructor
            // throws.
            this.Payload = new ListItem(messageBytes);
            return this.Payload != null;
        }
    }
}
