namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    using System.Collections.Generic;
    using System.Globalization;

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
            // An unparsable increment gives zero, not an error. The parse uses the invariant
            // culture, so the device's dot decimal separator is read the same on every system.
            decimal.TryParse(ScanMath.stringFromZeroTermBytes(messageBytes, iNewIdx, out iNewIdx, true), NumberStyles.Number, CultureInfo.InvariantCulture, out output);
            this.InputIncrement = output;
        }
        #endregion Constructor
    }
}
