using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// Defines an extended message box type as defined in the ST2010 Developers Guide
    /// </summary>
    public class SELLATIXMessageBoxOption1 : SELLATIXMessageBox, IOTCMessageBox
    {
        #region Constants

        private const int _defaultDataSize = 4;

        #endregion Constants
        /// <summary>
        /// The bytes here still include the two command bytes, unlike the list the base constructor
        /// trimmed.
        /// </summary>
        public SELLATIXMessageBoxOption1(List<byte> messageBytes, SELLATIXMessageBox theBase)
            : base(theBase)
        {
            if (CanParse())
            {
                // First get past the message text:
                int iPos = messageBytes.IndexOf(0);

                // Move past the zero terminator, the message type, the data type and the data itself
                iPos += 5; // should now be at the next message type byte (or beyond the end of the buffer if it is a minimised message)

                // This requires room past the header. Six key codes are then read without checking
                // the length, so a truncated message throws ArgumentOutOfRangeException.
                if (iPos > _defaultDataSize && iPos < messageBytes.Count)
                {
                    Icon = messageBytes[iPos++]; // this can either be 0 or 255 if there
                    // Bit n of this byte is the persist flag for key slot n; it is shifted right
                    // once for each slot.
                    byte bTmp = messageBytes[iPos++];

                    DefaultKey = (ScanToolKeys)messageBytes[iPos++];

                    KeyList = new List<OmiScanButton>(6);
                    List<ScanToolKeys> keyCodeList = new List<ScanToolKeys>(6);

                    for (int ix = 0; ix < 6; ix++)
                    {
                        keyCodeList.Add((ScanToolKeys)messageBytes[iPos++]);
                    }

                    foreach (ScanToolKeys scanToolKey in keyCodeList)
                    {
                        bool persistOnBoxReturn = Convert.ToBoolean(bTmp & 1);

                        bTmp = (byte)(bTmp >> 1);

                        // Each key slot is followed by a zero-terminated caption. An empty slot
                        // still takes its single terminator byte.
                        if (scanToolKey != ScanToolKeys.NO_KEY)
                        {
                            List<byte> range = messageBytes.GetRange(iPos, messageBytes.Count - iPos);
                            
                            string caption = GetZeroTerminatedString(range);
                            
                            iPos += caption.Length + 1;

                            KeyList.Add(new OmiScanButton(GetZeroTerminatedString(range), scanToolKey, persistOnBoxReturn));
                        }
                        else
                        {
                            iPos += 1; // + zero term on blank caption.
                        }
                    }
                    
                    // The progress value is optional; it is present only if a byte remains after
                    // the captions.
                    if (iPos < messageBytes.Count)
                    {
                        ProgressBarValue = messageBytes[iPos];
                        ProgressBarValueEnabled = true;
                    }

                    KeyListEnabled = true;
                    DefaultKeyEnabled = true;
                    IconEnabled = true;
                }
            }
        }

        public override bool CanParse()
        {
            return BoxType == SELLATIXMessageBoxType.BOX_EVERYTHING;
        }
    }
}
