using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// Defines the actual behavior of the built in Progress Button Message box types as defined in ST2010 Developers Guide
    /// </summary>
    public class SELLATIXMessageBoxOption2 : SELLATIXMessageBox, IOTCMessageBox
    {
        #region Constants

        private const int _defaultDataSize = 5;
        
        #endregion Constants

        public SELLATIXMessageBoxOption2(List<byte> messageBytes, SELLATIXMessageBox theBase)
            : base(theBase)
        {
            if (CanParse())
            {
                // First get past the message text:
                int iPos = messageBytes.IndexOf(0);

                // Move past the zero terminator, the message type, the data type and the data itself
                iPos += 5; // should now be at the next message type byte (or beyond the end of the buffer if it is a minimised message)

                if (iPos != _defaultDataSize && iPos < messageBytes.Count)
                {
                    OmiScanButton key = new OmiScanButton();

                    Icon = messageBytes[iPos++]; // this can either be 0 or 255 if there
                    key.Persistence = Convert.ToBoolean(messageBytes[iPos++]);
                    DefaultKey = (ScanToolKeys) messageBytes[iPos++];
                    key.Value = (ScanToolKeys) messageBytes[iPos++];
                    // This changes the caller's list. After it, the last remaining byte is taken
                    // as the progress value.
                    messageBytes.RemoveRange(0, iPos);  //Get rid of first bytes
                    key.Caption = GetZeroTerminatedString(messageBytes); // This lot is to get the caption, unfortunately there is
                                                                 // no length variable - but there is a 0 terminator


                    KeyList = new List<OmiScanButton>(1) { key };

                    // An empty caption with nothing after it leaves only the terminator, which is
                    // then used as the value.
                    ProgressBarsCommon.SetValueAndMaxValue(this, messageBytes[messageBytes.Count - 1]);
                }
            }
        }

        /// <summary>
        /// Return true if messagebox is correct type
        /// </summary>
        /// <returns></returns>
        public override bool CanParse()
        {
            return BoxType == SELLATIXMessageBoxType.BOX_PROGRESS_BUTTTON_INIT ||
                  BoxType == SELLATIXMessageBoxType.BOX_PROGRESS_BUTTTON_UPDATE;
        }
    }
}
