namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    using System.Collections.Generic;

    /// <summary>
    /// The SELLATIX input box payload type.
    /// </summary>
    public class InputBoxCustom : SELLATIXInputBoxParser
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputBoxCustom"/> class.
        /// </summary>
        public InputBoxCustom(SELLATIXInputBox.enuInputBoxTypes inputBoxType, List<byte> messageBytes)
            : base(inputBoxType, messageBytes)
        {
            // FormBaseType must be set before parsing so validation later checks the Standard
            // fields.
            this.FormBaseType = SELLATIXInputBox.enuFormBaseTypes.Standard;
            base.ParseMsg(messageBytes);
        }
        #endregion Constructor


    }
}
