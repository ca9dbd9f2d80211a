/*
 * Reads the input box type from byte 2 of a message and builds the matching parser. Building it
 * parses the rest of the message at once.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// The InputBox factory.    
    /// </summary>
    public class SELLATIXInputBoxFactory
    {
        #region Constructor

        public SELLATIXInputBoxFactory(List<byte> messageBytes)
        {            
            // The message needs at least three bytes, or this index throws. The cast accepts any
            // byte value, even one the enum does not define.
            var inputBoxType = (SELLATIXInputBox.enuInputBoxTypes)messageBytes[2];
            // Debug and undefined values match no case, so InputBoxParser stays null.
            // SELLATIXInputBox.Parse turns that into an error instead of throwing.
            switch (inputBoxType)
            {
                case SELLATIXInputBox.enuInputBoxTypes.PreDefined:
                    InputBoxParser = new InputBoxCustomPreDefined(inputBoxType, messageBytes);
                    break;
                case SELLATIXInputBox.enuInputBoxTypes.Custom:
                    InputBoxParser = new InputBoxCustom(inputBoxType, messageBytes);
                    break;
                case SELLATIXInputBox.enuInputBoxTypes.CustomIncrement:
                    InputBoxParser = new InputBoxCustomIncrement(inputBoxType, messageBytes);
                    break;
            }
        }
        #endregion Constructor
        #region Properties

        /// <summary>
        /// Gets the input box parser.
        /// </summary>
        /// <value>The input box parser.</value>
        public SELLATIXInputBoxParser InputBoxParser { get; private set; }
        #endregion
    }
}
