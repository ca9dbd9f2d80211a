using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// Defines the actual behavior of the built in Progress Button Message box type as defined in ST2010 Developers Guide
    /// </summary>
    public class SELLATIXMessageBoxOption3 : SELLATIXMessageBox, IOTCMessageBox
    {
        public SELLATIXMessageBoxOption3(List<byte> messageBytes, SELLATIXMessageBox theBase)
            : base(theBase)
        {
            if (CanParse())
            {
                // Only the last byte of the message carries the progress value.
                ProgressBarsCommon.SetValueAndMaxValue(this, messageBytes[messageBytes.Count - 1]);
            }
        }

        /// <summary>
        /// Returns true if message box is the correct type
        /// </summary>
        /// <returns></returns>
        public override bool CanParse()
        {
            return BoxType == SELLATIXMessageBoxType.BOX_PROGRESS_INIT ||
                        BoxType == SELLATIXMessageBoxType.BOX_PROGRESS_UPDATE;
        }

    }

    internal static class ProgressBarsCommon
    {
        /// <summary>
        /// Progress bars are a pain in the bum. This will sort out the comparitively stupid stuff for both the init and update
        /// </summary>
        /// <param name="p_bNewValue">Value to Set</param>
        public static void SetValueAndMaxValue(SELLATIXMessageBox MsgBox, byte p_bNewValue)
        {
            if (MsgBox.BoxType == SELLATIXMessageBoxType.BOX_PROGRESS_INIT)
            {
                // Hmm, so the initial value sets the MaxValue
                MsgBox.ProgressBarValue = 0; // always inits to zero
                // For an init box the byte is the maximum. Zero is raised to 1 so that a later
                // ratio never divides by zero.
                if (p_bNewValue == 0) p_bNewValue = 1; // avoid div by zero errors
                MsgBox.ProgressBarMaxValue = p_bNewValue;

            }
            else // Novalue / update percentage
            {
                MsgBox.ProgressBarValue = p_bNewValue;
                // An update sets the maximum one above the value. For example, 40 gives 40 out of
                // 41, and 255 gives a maximum of 256.
                MsgBox.ProgressBarMaxValue = p_bNewValue + 1;
            }
        }

    }
}
