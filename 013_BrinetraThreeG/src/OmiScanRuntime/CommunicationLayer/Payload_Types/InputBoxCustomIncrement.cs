namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    using System.Collections.Generic;

    /// <summary>
    ///  The SELLATIX input box increment payload type.
    /// </summary>
    public class InputBoxCustomIncrement : SELLATIXInputBoxParser
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputBoxCustomIncrement"/> class.
        /// </summary>
        /// <param name="inputBoxType">Type of the input box.</param>
        /// <param name="messageBytes">The message bytes.</param>
        public InputBoxCustomIncrement(SELLATIXInputBox.enuInputBoxTypes inputBoxType, List<byte> messageBytes)
            : base(inputBoxType, messageBytes)
        {
            this.FormBaseType = SELLATIXInputBox.enuFormBaseTypes.Increment;
            // The increment is the zero-terminated string following the max value.
            int iNewIdx = base.ParseMsg(messageBytes);
            decimal output;
            // An unparsable increment gives zero, not an error. The parse uses the current
            // culture, so a decimal separator different from the system's may fail.
            decimal.TryParse(ScanMath.stringFromZeroTermBytes(messageBytes, iNewIdx, out iNewIdx, true), out output);
            this.InputIncrement = output;
        }
        #endregion Constructor
    }
}
