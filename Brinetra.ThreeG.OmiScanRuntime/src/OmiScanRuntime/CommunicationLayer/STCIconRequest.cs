/*
 * Reads an icon request from the scan tool, where the icon number is the third byte, and renders
 * it as a ScanToolIcon name for the log.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    class STCIconRequest : STCBase, ILogScan
    {
        const int _size = 3;
        const int _iconIdx = 2;

        public STCIconRequest()
        {
            Command = ScanToolSubCommand.IconRequest;
        }
        public override bool ParseMessage(List<byte> messageBytes)
        {//** Not all message bytes are required to parse the message.
            // Only a three-byte message sets Payload; any other length leaves it as it was, and
            // success is still reported.
            if (messageBytes.Count == _size)
            {
                Payload = messageBytes[_iconIdx];
            }
            return true;
        }


        #region ILogScan Members

        public string Info
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                LogHelper.AppendXML(sb, "Icon", ((ScanToolIcon)Convert.ToInt32(Payload)).ToString());
                return sb.ToString();
            }
        }

        #endregion
    }
}
