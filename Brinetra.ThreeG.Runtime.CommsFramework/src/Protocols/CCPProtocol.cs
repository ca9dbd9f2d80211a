using System;
using System.Collections.Generic;
using System.Linq;

using AbstractConfigs = Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using AbstractDataTypes = Brinetra.ThreeG.DataTypes;
using AbstractFilters = Brinetra.ThreeG.Runtime.CommsFramework.Filters;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Protocols
{
    /// <summary>
    /// Implements the CAN Calibration Protocol (CCP).
    /// </summary>
    public class CCPProtocol : Protocol
    {
        // CCP internal constants
        protected const int MAXIMUM_11BIT_CAN_ADDRESS = 2047;    // 2^11 - 1 - The max no of addresses per group (11 bits) CAN address
        /// <summary>
        /// Bytes of CAN identifier carried in front of each wrapped CCP message.
        /// </summary>
        protected const int CAN_ADDRESS_LENGTH = 4;

        // CCP Protocol specific members
        private int _ecuAddressCCP;
        private int _testerAddressCCP;

        /// <summary>
        /// Initializes a new instance of the <see cref="CCPProtocol"/> class.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <param name="physicalLayerConfiguration">The physical layer configuration.</param>
        public CCPProtocol(AbstractConfigs.Configuration config, AbstractConfigs.PhysicalLayerSettings physicalLayerConfiguration)
            : base(config, physicalLayerConfiguration)
        {
            // Initialize members
            _can29bit = false;
            // Both flags start false. Configure switches to 29-bit identifiers only when an
            // address exceeds the 11-bit range.
            _extendedAddressing = false;
        }

        #region CCPProtocol accesors
        /// <summary>
        /// Gets the ECU address.
        /// </summary>
        /// <value>
        /// The ECU address.
        /// </value>
        public int EcuAddress
        {
            // Needed to allow the CCP Protocol to create the packet header
            get { return _ecuAddressCCP; }
        }

        /// <summary>
        /// Gets the tester address.
        /// </summary>
        /// <value>
        /// The tester address.
        /// </value>
        public int TesterAddress
        {
            // Needed to allow the CCP Protocol to create the packet header
            get { return _testerAddressCCP; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="CCPProtocol"/> is can29bit.
        /// </summary>
        /// <value>
        /// <c>true</c> if can29bit; otherwise, <c>false</c>.
        /// </value>
        public bool Can29bit
        {
            // Needed to allow the CCP Protocol to create the packet header
            get { return _can29bit; }
        }
        #endregion

        #region Protocol Members

        /// <summary>
        /// Configures the specified config.
        /// </summary>
        /// <returns></returns>
        public override AbstractDataTypes.Errors.Error Configure()
        {
            var error = base.Configure();

            // Map the config values onto protocol specific fields
            if (_config.KeyExists("EcuAddressCCP") && _config.KeyExists("TesterAddressCCP"))
            {
                // CCP-specific keys are used only when both are present. Otherwise the generic
                // keys are used.
                _ecuAddressCCP = ConvertUtil.ToInt32(_config["EcuAddressCCP"]);
                _testerAddressCCP = ConvertUtil.ToInt32(_config["TesterAddressCCP"]);

                // Any address above 2047 cannot fit in 11 bits, so the protocol moves to 29-bit
                // identifiers. _can29bit is never set back to false here.
                if (_ecuAddressCCP > MAXIMUM_11BIT_CAN_ADDRESS || _testerAddressCCP > MAXIMUM_11BIT_CAN_ADDRESS)
                {
                    _can29bit = true;
                }
            }
            else
            {
                // Fall back to the generic ECU and tester address keys
                try
                {
                    // A missing or unparsable generic key replaces the base Configure error with a
                    // major config fault.
                    _ecuAddressCCP = ConvertUtil.ToInt32(_config["EcuAddress"]);
                    _testerAddressCCP = ConvertUtil.ToInt32(_config["TesterAddress"]);

                    if (_ecuAddressCCP > MAXIMUM_11BIT_CAN_ADDRESS || _testerAddressCCP > MAXIMUM_11BIT_CAN_ADDRESS)
                    {
                        _can29bit = true;
                    }
                }
                catch (Exception ex)
                {
                    error = new AbstractDataTypes.Errors.Error(ex, AbstractDataTypes.Errors.ErrorLevel.MajorFault, AbstractDataTypes.Errors.ErrorNumberType.ConfigGeneralError, "Brinetra.ThreeG.Runtime.CommsFramework.Protocols.CCPProtocol.Configure try/catch exception", "Possible config errors - EcuAddress or TesterAddress");
                }
            }

            return error;
        }

        /// <summary>
        /// Add any protocol-specific headers onto the packet in preparation
        /// for transmission over a network. The wrapper can remove them again
        /// later.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <returns></returns>
        public override AbstractDataTypes.Message WrapMessage(AbstractDataTypes.Message msg)
        {
            AbstractDataTypes.Message wrappedMsg = null;

            if (msg != null)
            {
                if (_physicalLayer == PhysicalLayer.CAN || _physicalLayer == PhysicalLayer.SW_CAN)
                {
                    // Zero-length messages get no header and yield null, not the original message.
                    if (msg.Length > 0) //Only add CCP header to real requests, not transport layer requests like TP 1.6 (PRT is not wrapped)
                    {
                        // The ECU address is used as the identifier because requests go to the
                        // ECU.
                        int canAddress = EcuAddress;

                        byte[] canAddressBytes = new byte[4];

                        List<byte> wrappedMsgList = new List<byte>();

                        // Writes the address big-endian into 4 bytes. For example, 0x7E0 becomes
                        // 00 00 07 E0.
                        for (int i = 3; i >= 0; i--)
                        {
                            canAddressBytes[i] = (byte)(canAddress & 0xFF);
                            canAddress >>= 8;
                        }

                        wrappedMsgList.AddRange(canAddressBytes);
                        wrappedMsgList.AddRange(msg.Data);

                        wrappedMsg = new AbstractDataTypes.Message(wrappedMsgList, EcuAddress);
                    }
                }
            }

            return wrappedMsg;
        }

        /// <summary>
        /// Remove any protocol-specific headers that were added onto the packet
        /// for transmission over a network. The wrapper can call this to remove them.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <returns></returns>
        public override AbstractDataTypes.Message UnwrapMessage(AbstractDataTypes.Message msg)
        {
            AbstractDataTypes.Message unwrappedMsg = null;

            if (msg != null)
            {
                if (_physicalLayer == PhysicalLayer.CAN || _physicalLayer == PhysicalLayer.SW_CAN)
                {
                    // At least one data byte must follow the 4-byte address. Anything shorter
                    // unwraps to null.
                    if (msg.Length > CAN_ADDRESS_LENGTH) //4 Bytes are reserved for the Can Address
                    {
                        int canAddress = ExtractCanAddress(msg);

                        // Uses the source address from ExtractCanAddress, which prefers SrcAddr
                        // over the header bytes.
                        byte[] unwrappedMsgBytes = new byte[msg.Data.Length - 4];

                        Array.Copy(msg.Data, CAN_ADDRESS_LENGTH, unwrappedMsgBytes, 0, msg.Data.Length - CAN_ADDRESS_LENGTH);

                        unwrappedMsg = new AbstractDataTypes.Message(unwrappedMsgBytes, canAddress);
                    }
                }
            }

            return unwrappedMsg;
        }

        /// <summary>
        /// Gets the filters.
        /// </summary>
        /// <returns></returns>
        public override List<Filter> GetFilters()
        {
            // 'Normally' would return an empty list, but for CCP Protocol we need to setup filters as appropriate
            List<Filter> filters = new List<Filter>();

            if (_physicalLayer == PhysicalLayer.CAN || _physicalLayer == PhysicalLayer.SW_CAN)
            {
                // In CCP the response is always sent from the ECU address to the Tester Address
                Filter filter = new CanFilter(_testerAddressCCP, _ecuAddressCCP, _can29bit);
                filters.Add(filter);
            }

            return filters;
        }

        /// <summary>
        /// Determines whether [is response pending] [the specified response].
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>
        /// 	<c>true</c> if [is response pending] [the specified response]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsResponsePending(AbstractDataTypes.Message response)
        {
            // CCP has no pending-response state, so this is always false.
            return false;
        }

        /// <summary>
        /// Determines whether [is response repeat request] [the specified response payload].
        /// </summary>
        /// <param name="responsePayload">The response payload.</param>
        /// <returns>
        /// 	<c>true</c> if [is response repeat request] [the specified response payload]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsResponseRepeatRequest(AbstractDataTypes.Message responsePayload)
        {
            // CCP has no repeat-request response, so this is always false.
            return false;
        }

        /// <summary>
        /// Determines whether [is negative response] [the specified response].
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>
        /// 	<c>true</c> if [is negative response] [the specified response]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsNegativeResponse(AbstractDataTypes.Message response)
        {
            // In CCP check the packet id and the Command return code (CRC)
            bool isNegResponse = false;

            // Needs two bytes so both the packet id and the return code can be read.
            if (response != null && response.Length > 1)
            {
                // A packet id of 0xFE, or any nonzero return code in byte 1, counts as negative.
                if (response[0] == 0xFE || response[1] != 0x00)
                {
                    isNegResponse = true;
                }
            }

            return isNegResponse;
        }

        /// <summary>
        /// Negatives the response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        public override AbstractDataTypes.Errors.ErrorNumberType NegativeResponse(AbstractDataTypes.Message response)
        {
            // Returned when the response is null, too short or not negative.
            AbstractDataTypes.Errors.ErrorNumberType responseError = AbstractDataTypes.Errors.ErrorNumberType.ProtocolGeneralError;

            // check that this is a valid message
            if (IsNegativeResponse(response) && response.Length >= 2)
            {
                // The error code is taken from the second data byte, offset into the CCP error number range
                responseError = (AbstractDataTypes.Errors.ErrorNumberType)(long)(0x10011000UL + response[1]);
            }

            return responseError;
        }

        /// <summary>
        /// Responses the matches request.
        /// </summary>
        /// <param name="requestPayload">The request payload.</param>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        public override bool ResponseMatchesRequest(AbstractDataTypes.Message requestPayload, AbstractDataTypes.Message response)
        {
            // this works on the payload, not the topmost datagram
            // we sometimes get messages that bear no resemblance to
            // our request which clog up the works

            bool bResult = false;

            // Check we have something to check against
            if (requestPayload != null && response != null)
            {
                if (_physicalLayer == PhysicalLayer.CAN || _physicalLayer == PhysicalLayer.SW_CAN)
                {
                    // Responses from any other sender are rejected before the payload is examined.
                    if (CheckResponseMatchesCanTesterAddress(response))
                    {
                        // extract the payload of the message for comparison
                        AbstractDataTypes.Message msg = UnwrapMessage(response);

                        if (msg != null)
                        {
                            if (msg.Length > 0 && requestPayload.Length > 0)
                            {
                                // Confirm that the request byte 1 matches byte 2 of the
                                // positive response, i.e. the requestPayload[1] matches the msg[2]
                                if (msg[0] == 0xFF && msg[2] == requestPayload[1])
                                {
                                    bResult = true;
                                }
                                else if (msg[0] == 0xFE)    // Node sends Negative Resp, we don't need to have carried out the request
                                {
                                    // Negative replies match any request, because the node may
                                    // refuse before acting on it.
                                    bResult = true;      
                                }
                            }
                            else if (msg.Length > 0 && msg[0] == 0xFE)  // Node sends Negative Resp, we don't need to have carried out the request
                            {
                                bResult = true;      
                            }
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Check that the response is from the correct address. Only for CAN messages.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        public bool CheckResponseMatchesCanTesterAddress(AbstractDataTypes.Message response)
        {
            bool senderMatch = false;

            // Check we have something to check against
            if (response != null)
            {
                if (_physicalLayer == PhysicalLayer.CAN || _physicalLayer == PhysicalLayer.SW_CAN)
                {
                    // check the sender 
                    if (ExtractCanAddress(response) == _testerAddressCCP)      //The response must come from the desired node
                    {
                        senderMatch = true;
                    }
                }
            }

            return senderMatch;
        }

        /// <summary>
        /// Extracts the can address.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        protected override int ExtractCanAddress(AbstractDataTypes.Message message)
        {
            int address = 0;

            if (message != null)
            {
                if (_physicalLayer == PhysicalLayer.CAN || _physicalLayer == PhysicalLayer.SW_CAN)
                {
                    // A source address already on the message takes priority over the header
                    // bytes.
                    if (message.SrcAddr.HasValue)
                    {
                        address = message.SrcAddr.Value;
                    }
                    else if (message.Length > CAN_ADDRESS_LENGTH)
                    {
                        // Reads the first 4 bytes big-endian. For example, 00 00 07 E8 gives
                        // 0x7E8.
                        for (int i = 0; i < CAN_ADDRESS_LENGTH; i++)
                        {
                            address <<= 8;
                            address += message.Data[i];
                        }
                    }
                }
            }

            // Returns 0 when no address can be found.
            return address;
        }

        #endregion
    }
}
