using System.Linq;
using Brinetra.ThreeG.Utilities;


namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public enum SELLATIXMessageBoxType
    {
        BOX_CLOSE = 0x00,
        BOX_OK = 0x01,
        BOX_ON = 0x02,
        BOX_OFF = 0x03,
        BOX_ON_OFF = 0x04,
        /// <summary>
        /// Closes itself after 10 seconds.
        /// </summary>
        BOX_YES_NO = 0x05,			// Dissapears after 10 seconds
        BOX_PROGRESS_INIT = 0x06,
        BOX_PROGRESS_UPDATE = 0x07,
        BOX_CANCEL = 0x08,
        BOX_WAIT = 0x09,			// Stays until close sent from SELLATIX application or another message box
        BOX_INFORMATION = 0x0A,	// Dissapears if any key is pressed
        BOX_OK_CANCEL = 0x0B,
        BOX_PROGRESS_BUTTTON_INIT = 0x0C,
        BOX_PROGRESS_BUTTTON_UPDATE = 0x0D,
        BOX_MULTILANGUAGE = 0x0E,
        /// <summary>
        /// 0x3F sets every bit from BOX_CLOSE to BOX_MULTILANGUAGE (0x0E).
        /// </summary>
        BOX_EVERYTHING = 0x3F
    } 
}
