using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.CommonLibraries;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;
using Brinetra.ThreeG.Runtime.CommsFramework.PhysicalLayers;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Protocols
{
    /// <summary>
    /// Implements the KWP2000 on ISO9141 protocol
    /// </summary>
    public class Kwp2000OnIso9141Protocol : Protocol
    {
        #region Protected Fields
        protected bool HasAdditionalLengthByte = false;
        protected const byte MaxFormatByteDataLength = 63;
        #endregion Protected Fields
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="config">Protocol configuration</param>
        /// <param name="physicalLayerConfiguration">Physical layer configuration</param>
        public Kwp2000OnIso9141Protocol(Configuration config, PhysicalLayerSettings physicalLayerConfiguration)
            : base(config, physicalLayerConfiguration)
        {
            _name = "ISO9141";
        }
        #endregion Constructors

        #region Protocol Members implementation
        /// <summary>
        /// Sets up the protocol ready to be used.  Must be called before
        /// carrying on any other work
        /// </summary>
        /// <returns>If an error occurred, then an <see cref="Error"/> is returned</returns>
        public override Error Configure()
        {
            Error error = base.Configure();

            // A keep-awake message configured earlier is kept; only when none is set does the
            // Tester Present service 0x3E become the default.
            if(error == null && _keepAwakeMessage == null)
            {
                _keepAwakeMessage = new Message(new byte[] { 0x3E });    // Tester Present
            }

            if(error == null)
            {
                try
                {
                    // Missing keys leave the current values. A value Convert.ToBoolean cannot
                    // parse becomes a fatal error and stops the remaining keys from being read.
                    if (_config.KeyExists("AdditionalLength"))
                    {
                        HasAdditionalLengthByte = Convert.ToBoolean(_config["AdditionalLength"]);
                    }

                    if (_config.KeyExists("StartCommsAdditionalLength"))
                    {
                        _startCommsAdditionalLength = Convert.ToBoolean(_config["StartCommsAdditionalLength"]);
                    }
                }
                catch (Exception ex)
                {
                    error = new Error(ex, ErrorLevel.Fatal,
                        ErrorNumber.GeneralFramework.Kwp2000Protocol,
                        "Brinetra.ThreeG.Runtime.CommsFramework.Protocols.KW2000Protocol.Configure try/catch exception",
                        "Possible config error - StartCommsAdditionalLength/AdditionalLength");
                }
            }
            
            return error;
        }

        /// <summary>
        /// Returns a list of filters that must be applied to the diagnostic message
        /// before it is sent on its way to the ECU.
        /// </summary>
        /// <returns>A list of <see cref="Filter"/>s</returns>
        public override List<Filter> GetFilters()
        {
            List<Filter> filters = new List<Filter>();

            // Add in the checksum filter appropriate to the K-Line type.
            // Note that we don't need a filter for KWP on CAN
            if( _physicalLayer == Enumerations.PhysicalLayer.ISO14230 ||
                _physicalLayer == Enumerations.PhysicalLayer.ISO9141)
            {
                // Both K-line variants need this checksum filter; other physical layers get an
                // empty list.
                filters.Add(new ISO9141Filter());
            }

            return filters;
        }

        /// <summary>
        /// Wraps up a message for transmission using the appropriate protocol.
        /// </summary>
        /// <remarks>
        /// Since this returns the message that is going to be physically transmitted by
        /// the target device, additional bytes such as checksums (if device driven) SHOULD
        /// be added by the physical layer transmit.
        /// </remarks>
        /// <param name="request">The request that is going to be sent</param>
        /// <returns>A new message that encompasses the <paramref name="request"/> added to the
        /// selected protocol</returns>
        public override Message WrapMessage(Message request)
        {
            return WrapKLineMessage(request);
        }

        /// <summary>
        /// Unwraps the response and returns the message that has been stripped of any protocol layering
        /// </summary>
        /// <param name="response">The response message that has been received from the ECU</param>
        public override Message UnwrapMessage(Message response)
        {
            bool ok = false;
            Message payload = null;

            if ( _physicalLayer == Enumerations.PhysicalLayer.ISO14230 ||
                _physicalLayer == Enumerations.PhysicalLayer.ISO9141 )
            {
                // Replies on other physical layers are not decoded, so the result is null;
                // ResponseMatchesRequest treats that as no match.
                payload = DecodeKLinePacket(response, out ok);
            }
            return payload;
        }

        /// <summary>
        /// Determines if the returned response matches that of the request
        /// </summary>
        /// <param name="requestPayload">The requested payload message</param>
        /// <param name="response">The received response from the ECU</param>
        /// <returns><b>true</b> if the response is the correct response; <b>false</b> otherwise</returns>
        public override bool ResponseMatchesRequest(Message requestPayload, Message response)
        {
            bool match = false;

            // Ensure we have actually got a response and a request...
            if (requestPayload != null && response != null)
            {
                match = true;

                //First lets check that the response is in fact a //response, and that it's in response //to //the correct request.
                // Skip address comparisons for ISO15765-4 CAN
                if (_physicalLayer == Enumerations.PhysicalLayer.ISO14230  && _addressing != Enumerations.Addressing.None)
                {
                    // Replies are addressed back to the tester, so the reply's target byte (index
                    // 1) must be the tester and its source byte (index 2) the ECU that was asked.
                    if (response[1] != _testerAddress)
                    {
                        match = false;
                    }
                    else if(_addressing == Enumerations.Addressing.Physical)
                    {
                        // A keep-awake message may go to a different address than the ECU, so its
                        // reply is checked against that address.
                        byte targetECUaddress = IsKeepAwakeMessage ? _keepAwakeAddress : _ecuAddress;
                        if(response[2] != targetECUaddress)
                        {
                            match = false;
                        }
                    }
                }

                if(match)
                {
                    // Address checks run on the framed reply, and the service check runs on the
                    // payload after the framing is stripped.
                    Message unwrapped = UnwrapMessage(response);
                    if (unwrapped == null || unwrapped.Length == 0 || requestPayload.Length == 0)
                    {
                        match = false;
                    }
                    else if (requestPayload[0] + 0x40 != unwrapped[0])
                    {
                        // A negative reply has 0x7F followed by the rejected service ID, and it
                        // still counts as a match. A positive reply is the request service ID plus
                        // 0x40, so 0x21 is answered by 0x61. unwrapped[1] throws if a one-byte
                        // 0x7F payload comes back.
                        if (unwrapped[0] != 0x7F || unwrapped[1] != requestPayload[0])
                        {
                            match = false;
                        }
                    }
                }
            }

            return match;
        }
        #endregion Protocol Members implementation

        #region Additional members
        /// <summary>
        /// Calculates the checksum on the specified bytes
        /// </summary>
        public virtual byte CalculateChecksum(IList<byte> bytes)
        {
            // Summing in a byte wraps modulo 256, so the result is the low byte of the total; 0x80
            // + 0x90 + 0x10 gives 0x20. An empty list gives 0.
            byte cs = 0;
            foreach(byte b in bytes)
            {
                cs += b;
            }
            return cs;
        }

        /// <summary>
        /// Encodes a message so that it can be sent across a K-Line
        /// </summary>
        /// <param name="message">The message to be encoded</param>
        /// <returns>The encoded message</returns>
        protected Message WrapKLineMessage(Message message)
        {
            // Message's operation:
            // all values are ECU addresses
            // PB=physical bus address (0xFF for non-bus)
            // sender->receiver=sender's address->receiver's address
            // Addressing:      10      11                00
            // Header:          C4      D4                C0
            // Target address:          PB->Tester        -
            // Source address:  Tester->PB                Tester
            // Length            0       0                0 <= length <= 63
            //                  L       L                L
            // Payload          *...*   *A1...An         *
            //                Target  Source             Target
            //                Address Address

            List<byte> temp = new List<byte>();

            // Set up the correct address and format for the packet
            byte addressingAndFormat = (byte) (StartCommsMsg ? _startCommsAddressing : _addressing);
            // The addressing mode takes the top two bits of the format byte and the length the low
            // six; shifting first keeps them apart. For physical addressing (2) and a 5-byte
            // request the format byte is 0x80 | 0x05 = 0x85.
            addressingAndFormat <<= 6;

            // Put in the length if it fits in the lowest 6 bits
            byte bytesLengthInFormatByte = 0;   // We'll need this later on!

            if (message != null)
            {   // we have a message to go on with...
                // Get length of message:
                bytesLengthInFormatByte = (byte)message.Length;
            }

            // Local variable to skip the additional length byte in the header
            bool currentAdditionalLengthValue = HasAdditionalLengthByte;


            // It seems that for start comm the 'additional' length by byte is required
            if(StartCommsMsg)
            {
                // Start-comms framing uses its own length-byte setting, so the field is
                // overwritten here and put back before returning; an early exit between here and
                // the restore would leave the regular setting changed for later messages.
                HasAdditionalLengthByte = _startCommsAdditionalLength;
            }


            // Six bits hold at most 63, so a longer payload falls through to the separate length
            // byte. The cast to byte above keeps only the low eight bits, so a payload over 255
            // bytes gets a wrong length.
            if (!HasAdditionalLengthByte && bytesLengthInFormatByte <= MaxFormatByteDataLength)
            {   // Put in the length into the 'length' bit
                addressingAndFormat |= bytesLengthInFormatByte;
            }

            // Add in the information to the packet
            temp.Add(addressingAndFormat);

            // After the format byte comes the targeting information...
            if (StartCommsMsg)
            {   // *** I don't know if these are correct, but they pass the KeepAwake test, and that's all we need to know
                // Also, the 'additional' byte is turned on for this request, to make things work...

                if (_startCommsAddressing != Enumerations.Addressing.None)
                {
                    if (_startCommsAddressing == Enumerations.Addressing.Physical)
                    {
                        temp.Add((_wakeupAddress.HasValue ? _wakeupAddress.Value : _ecuAddress));
                    }
                    else    // Functional (hopefully)
                    {
                        temp.Add((_wakeupAddress.HasValue ? _wakeupAddress.Value : _functionalAddress));
                    }
                    temp.Add(_testerAddress);
                }
            }
            else
            {   // Not start comms, then it's regular communications
                if (_addressing != Enumerations.Addressing.None)
                {   // We are using address mode
                    if (_addressing == Enumerations.Addressing.Physical)
                    {
                        if (IsKeepAwakeMessage)
                        {
                            temp.Add((byte)_keepAwakeAddress);
                        }
                        else
                        {
                            temp.Add(_ecuAddress);
                        }
                    }
                    else    // Functional (hopefully)
                    {
                        temp.Add(_functionalAddress);
                    }
                    temp.Add(_testerAddress);
                }
            }

            // Now the 'length' information (if it didn't fit before)-
            if (HasAdditionalLengthByte || bytesLengthInFormatByte > MaxFormatByteDataLength)
            {
                // This condition must stay the mirror of the one that filled the format byte, so
                // the length is written exactly once: in the format byte or here, never both and
                // never neither.
                temp.Add(bytesLengthInFormatByte);
            }

            // Now the message !
            if (message != null)
            {
                temp.AddRange(message.Data);
            }

            // if we're calculating the checksum ourselves then use that byte
            bool calc = _config.KeyExists("UserGeneratedChecksum") && Convert.ToBoolean(_config["UserGeneratedChecksum"]);

            if(calc)
            {
                // The checksum is the byte sum of everything added so far, header included, so it
                // must be added last.
                temp.Add(CalculateChecksum(temp));
            }

            // Restore the original configuration
            if (StartCommsMsg)
            {
                // Puts back the value saved before start-comms overrode it; the saved copy is
                // taken on every call, so this is harmless when the override did not run.
                HasAdditionalLengthByte = currentAdditionalLengthValue;
            }

            return new Message(temp);
        }

        /// <summary>
        /// Decodes a packet that has been sent across a K-Line, and returns the embedded payload
        /// </summary>
        /// <param name="message">The packet to be decoded</param>
        /// <param name="ok">Is set if the message is successfully decoded; unset otherwise</param>
        /// <returns>The message embedded in the K-Line packet</returns>
        protected Message DecodeKLinePacket(Message message, out bool ok)
        {
            // Replies shorter than two bytes are rejected before any indexing; the shortest
            // framing read below is a format byte followed by one payload byte.
            if (message == null || message.Length < 2)
            {
                ok = false;
                return new Message();
            }
            Message payload;
            byte offset = 0;
            try
            {
                // Extract the 'heading'
                byte head = message[0];

                // Extract the addressing information the address BYTE!
                byte addressing = (byte)((head & 0xC0) >> 6);

                // Extract the 'size' information by doing an 'and' for bits 0 -> 5
                byte length = (byte)(head & 0x3F);

                // Generate the addressing enum/number
                Enumerations.Addressing addressingType =
                    (Enumerations.Addressing)Enum.ToObject(
                                                        typeof(Enumerations.Addressing), addressing);

                // Do we have an additional length byte?
                bool lengthViaLengthByte = length == 0;

                // Each of the following blocks may reset offset and length. When several apply,
                // the later block wins, so their order decides where the payload starts.
                if (addressingType == Enumerations.Addressing.None && HasAdditionalLengthByte)
                {   // Addressing is none, but we have an additional length (weird, but ok..)
                    length = (byte)message[1];
                    offset = 2;
                }
                if (addressingType != Enumerations.Addressing.None && HasAdditionalLengthByte)
                {   // Physical or functional addressing with additional bytes...
                    // Extract the source and target addresses,
                    // we don't do anything with them though...
                    // (we assume we have the correct ECU since we've opened it via init
                    byte targetAddress = message[1];
                    byte sourceAddress = message[2];
                    // Extract the length information
                    length = (byte)message[3];
                    // And we're ready to extract the payload of 'length' bytes
                    offset = 4;
                }
                if (addressingType != Enumerations.Addressing.None && HasAdditionalLengthByte != true)
                {   // Physical or functional addressing and with no additional length bytes...
                    byte targetAddress = message[1];
                    byte sourceAddress = message[2];
                    offset = 3;
                }

                // With no addresses and a length in the format byte, the payload starts right
                // after the format byte.
                if (addressingType == Enumerations.Addressing.None && lengthViaLengthByte == false)
                {   // Not sure... this can be a returned message from HDS that has no address byte and no additional length byte
                    // it just has length in the format byte...
                    offset = 1;
                    // And we don't have to do anything special..
                }
                // A zero length field with addresses means the length follows the two address
                // bytes: [fmt, tgt, src, len, data...].
                if (addressingType != Enumerations.Addressing.None && lengthViaLengthByte == true)
                {   // Not sure... this can be a returned message from HDS where we HaveLengthByte, but the format byte is set to 0
                    byte targetAddress;
                    byte sourceAddress;

                    // The third byte has the length in it!
                    targetAddress = message[1];
                    sourceAddress = message[2];
                    length = message[3];
                    offset = 4;
                }
                if (addressingType != Enumerations.Addressing.None && lengthViaLengthByte == false)
                {   // addresses are used, but there is no length byte, it's in the format byte..
                    byte targetAddress;
                    byte sourceAddress;
                    // Ok, here we go...
                    targetAddress = message[1];
                    sourceAddress = message[2];
                    length = (byte)(message[0] & 0x3F);
                    offset = 3;
                }

                ok = true;
                // Create the array of bytes and populate it with the message bytes
                byte[] payLoadBytes = new byte[length];
                // Take an array copy so that we can create a new message that is only
                // the payload...
                Array.Copy(message.Data, offset, payLoadBytes, 0, length);
                payload = new Message(payLoadBytes);
            }
            catch (IndexOutOfRangeException)
            {   // Ignore it, we'll treat the packet as a non-response
                ok = false;
                payload = new Message(new byte[] { });
            }
            catch (ArgumentException)
            {   // Packet shorter than its stated length, treat it as a non-response
                ok = false;
                payload = new Message(new byte[] { });
            }
            return payload;
        }
        #endregion Additional members
    }
}
