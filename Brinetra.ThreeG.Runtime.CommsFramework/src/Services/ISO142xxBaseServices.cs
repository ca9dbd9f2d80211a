/*
 * Builds diagnostic requests for one ECU channel and sends them through the inherited
 * DoServiceTransaction, returning Transaction objects or Error values. A session runs StartComms,
 * then service requests, then StopComms. StartComms wakes the channel, decodes the key bytes into
 * configuration defaults, configures the protocol and starts periodic messages. StopComms stops
 * those messages, resets the addressing settings and clears the recorded diagnostic mode. The
 * typed service methods pack their arguments into big-endian request bytes, and the GR helpers
 * convert hex text or integer identifiers before calling the overridden ReadData, WriteData and
 * ReadMemory methods, which in turn call those service methods.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    using Brinetra.ThreeG.DataTypes;
    using Brinetra.ThreeG.DataTypes.Errors;
    using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
    using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
    using Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes;
    using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
    using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;
    using Brinetra.ThreeG.Utilities.Attributes;
    using Brinetra.ThreeG.Utilities.Conversion;
    using Brinetra.ThreeG.Utilities.Endianness;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Service class for ISO14229-1 (UDS) services
    /// </summary>
    public class ISO142xxBaseServices : Service
    {
        /// <summary>
        /// Positive replies carry the request's service id with this bit set.
        /// StartDiagnosticSession ORs it with 0x10 and expects 0x50 as the first response byte.
        /// </summary>
        public const byte PositiveResponse = 0x40;
        public const byte NegativeResponse = 0x7F;
        protected byte _diagnosticModeId;
        /// <summary>
        /// Holds the diagnostic session mode the ECU last accepted. StartDiagnosticSession writes
        /// it only on a positive reply, and StopComms sets it back to 0, so 0 means no session has
        /// been recorded since the last stop.
        /// </summary>
        protected byte _inDiagMode = 0;
        protected bool _faultsRead = false;

        /// <summary>
        /// Service identifier for ISO142/229.
        /// </summary>
        public enum ServiceID : byte
        {
            /// <summary>
            /// Each value is the service byte that goes first in a request. Most methods below cast
            /// it to byte and pass it to DoServiceTransaction; AccessTimingParameters instead puts
            /// 0x83 into the message itself.
            /// </summary>
            ClearAllDiagnosticInformation = 0x04,
            ReadEmissionRelatedDiagnosticTroubleCodes = 0x07,
            StartDiagnosticSession = 0x10,
            ECUReset = 0x11,
            ReadDiagnosticTroubleCodes = 0x13,
            ClearDiagnosticInformation = 0x14,
            ReadStatusOfDiagnosticTroubleCodes = 0x17,
            ReadDiagnosticTroubleCodesByStatus = 0x18,
            ReadDTCInformation = 0x19,
            ReadDataByLocalIdentifier = 0x21,
            ReadDataByIdentifier = 0x22,
            ReadMemoryByAddress = 0x23,
            SecurityAccess = 0x27,
            DynamicallyDefineLocalIdentifier = 0x2C,
            WriteDataByIdentifier = 0x2E,
            InputOutputControlByCommonIdentifier = 0x2F,
            RoutineControl = 0x31,
            RoutineControlStop = 0x32,
            RequestDownload = 0x34,
            RequestUpload = 0x35,
            TransferData = 0x36,
            RequestTransferExit = 0x37,
            WriteDataByLocalIdentifier = 0x3B,
            WriteMemoryByAddress = 0x3D,
            TesterPresent = 0x3E,
            StartCommunication = 0x81,
            StopCommunication = 0x82,
            AccessTimingParameters = 0x83,
        }

        /// <summary>
        /// Diagnostic session mode
        /// </summary>
        public enum AccessMode : byte
        {
            #region 0 Prog Session
            /// <summary>
            /// Values come in pairs: an odd request-seed byte followed by the even send-key byte of
            /// the same level. SecurityAccess sends the chosen value as the first byte after the
            /// service id.
            /// </summary>
            RequestSeed = 0x01,
            SendKey = 0x02,
            #endregion

            #region 1 Ext Session
            RequestSeed3 = 0x03,
            SendKey4 = 0x04,
            #endregion

            #region 2 SR Modify
            RequestSeed5 = 0x05,
            SendKey6 = 0x06,
            #endregion

            #region 4 Modify
            RequestSeed7 = 0x07,
            SendKey8 = 0x08,
            #endregion

            #region 5 ?
            RequestSeed9 = 0x09,
            SendKeyA = 0x0A,
            #endregion

            #region 7 ECU Bootstrap
            RequestSeedB = 0x0B,
            SendKeyC = 0x0C,
            #endregion

            #region 8 Program Session
            RequestSeedx11 = 0x11,
            SendKeyx12 = 0x12,
            #endregion
        }

        /// <summary>
        /// reset mode diagnostic security access
        /// </summary>
        public enum ResetMode : byte
        {
            /// <summary>
            /// None makes ECUReset send the service with no sub-function byte; every other value is
            /// sent as that one byte.
            /// </summary>
            None = 0x00,
            Hard = 0x01,
            KeyOffOn = 0x02,
            Soft = 0x03
        }

        /// <summary>
        /// tester present mode
        /// </summary>
        public enum TesterPresentMode : byte
        {
            /// <summary>
            /// TesterPresent(TesterPresentMode) sends the chosen value as the only payload byte,
            /// while the parameterless TesterPresent sends no byte at all.
            /// </summary>
            ZeroSubFunction = 0x00,
            ResponseRequiredYes = 0x01,
            ResponseRequiredNo = 0x02,
            NoResponseRequired = 0x80
        }

        /// <summary>
        /// Timing parameter identifier mode for ISO142/283 CAN
        /// </summary>
        public enum TimingParameterIdentifier : byte
        {
            /// <summary>
            /// AccessTimingParameters takes the identifier as a plain byte, and DoAccessTimings
            /// passes 0, the ReadLimits value.
            /// </summary>
            ReadLimits = 0x00,
            SetParametersToDefaultValues = 0x01,
            ReadCurrentValues = 0x02,
            SetValues = 0x03
        }

        /// <summary>
        /// Control the said dtc is on or off
        /// </summary>
        public enum ControlDTCSettingMode : byte
        {
            On = 0x01,
            Off = 0x02
        }

        public enum DynamicallyDefineDataIdMode : byte
        {
            /// <summary>
            /// DynamicallyDefineDataId sends the chosen value as the only byte after service 0x2C.
            /// </summary>
            DefineById = 0x01,
            DefineByMemoryAddress = 0x02,
            ClearDynamicallyDefinedDataId = 0x03
        }

        /// <summary>
        /// SetStatusGroupsFromConfig runs after the base constructor, so DTC service ids and status
        /// groups named in the configuration take effect before any service call.
        /// </summary>
        public ISO142xxBaseServices(Channel channel, FaultCodeDecoder faultCodeDecoder, Configuration config)
            :base(channel,faultCodeDecoder,config)
        {
            SetStatusGroupsFromConfig();
        }

        /// <summary>
        /// Initialises communication with ecu
        /// </summary>
        /// <param name="keyBytes"></param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Error StartComms(out byte[][] keyBytes)
        {
            // keyBytes stays null unless the channel start succeeds. A later Configure failure
            // still leaves it filled in while an error is returned.
            keyBytes = null;
            Error err;
            Message toWrite = null;
            // The mnemonic is copied to the channel before the channel is started.
            _channel.EcuMnemonic = this.EcuMnemonic;
            try
            {
                // An explicit StartCommunication request (0x81) is built only for non-CAN physical
                // layers whose wake-up is neither five-baud nor Svc. In every other case toWrite
                // stays null and null is passed to the channel.
                if (!_channel.Protocol.IsAnyCanPhysicalLayer() &&
                    _channel.WakeUpMode != WakeUpType.FiveBaudInit &&
                    _channel.WakeUpMode != WakeUpType.Svc)
                {
                    toWrite = new Message(new byte[] { (byte)ServiceID.StartCommunication });
                }

                Message received;
                // The reply from the channel start is the message DecodeKeyBytes reads the key
                // word from.
                err = _channel.StartComms(toWrite, out received);
                if (err == null)
                {
                    // The decoded key word is split low byte first, so 0x1234 gives { 0x34, 0x12
                    // }. That is the same little-endian order in which DecodeKeyBytes read it.
                    ushort keyWord = this.DecodeKeyBytes(received);
                    keyBytes = new byte[1][];
                    keyBytes[0] = new byte[2] { (byte)(keyWord & 0x00ff), (byte)((keyWord & 0xff00) >> 8) };
                    
                    // Configure runs after DecodeKeyBytes, so any AddressingMode or CurrentDefault
                    // AdditionalLength value written there is already in the configuration.
                    err = _channel.Protocol.Configure();

                }

            }
            catch (Exception ex)
            {
                // Any exception from the channel, key decoding or protocol configuration becomes a
                // HardFail Error instead of propagating to the caller.
                err = new Error(ex, ErrorLevel.HardFail, ErrorNumberType.HardFail, "StartComms try/catch Exception");
            }
            // Periodic messages are started only when the whole start sequence returned no error,
            // and their start error becomes the method result.
            if (err == null && Channel.Protocol.PeriodicMessages.Count >= 0)
            {
                err = StartAllPeriodMessages();
            }
            return err;
        }
        
        /// <summary>
        /// Runs a ReadLimits (identifier 0) timing request only when the AccessTimingParameters
        /// configuration key exists and converts to true. Otherwise it returns null without
        /// contacting the ECU. Convert.ToBoolean throws on any text other than true or false in
        /// some letter case.
        /// </summary>
        private Error DoAccessTimings()
        {
            Error err = null;
            //Making the ECU's session timings available for decoding by the Diagnostic Executor.
            if (_config.KeyExists("AccessTimingParameters") && Convert.ToBoolean(_config["AccessTimingParameters"]))
            {
                err = AccessTimingParameters(0, null).Error;
            }
            return err;
        }

        /// <summary>
        /// Returns 0 for a missing or empty reply. For three or more bytes the first byte is
        /// skipped and the next two are read little-endian, so { 0xAA, 0x34, 0x12 } gives 0x1234. A
        /// two-byte reply { 0x34, 0x12 } gives the same word.
        /// </summary>
        protected virtual ushort DecodeKeyBytes(Message msg)
        {
            if (msg == null || msg.Data.Length == 0)
            {
                return 0;
            }

            EndianBinaryReader br = new EndianBinaryReader(EndianBitConverter.Little, new MemoryStream(msg.Data));

            if (msg.Length >= 3)
            {
                br.ReadByte();
            }
            
            ushort inverseSerivceId = br.ReadUInt16();
            string val = string.Empty;

            // The word drives two configuration updates. Some key-byte patterns force
            // AddressingMode to None, and each listed pattern chooses TRUE or FALSE for
            // AdditionalLength. A word matching no case leaves val empty, so nothing is added.
            switch ((KWKeybytes)inverseSerivceId)
            {
                case KWKeybytes.EXTENDED_NO_ADDRESSING_BOTH_LENGTH_MODES:
                case KWKeybytes.NORMAL_BOTH_ADDRESS_MODES_FORMAT_BYTE:
                case KWKeybytes.NO_INFORMATION_GIVEN:
                case KWKeybytes.NORMAL_NO_ADDRESSING_FORMAT_BYTE:
                    _config["AddressingMode"] = "None";
                    val = "FALSE";
                    break;
                case KWKeybytes.NORMAL_NO_ADDRESSING_BOTH_LENGTH_MODES:
                case KWKeybytes.NORMAL_NO_ADDRESSING_LENGTH_BYTE:
                    _config["AddressingMode"] = "None";
                    val = "TRUE";
                    break;
                case KWKeybytes.NORMAL_ADDRESSING_BOTH_LENGTH_MODES:
                case KWKeybytes.NORMAL_ADDRESSING_LENGTH_BYTE:
                    val = "TRUE";
                    break;
                case KWKeybytes.NORMAL_ADDRESSING_FORMAT_BYTE:
                    val = "FALSE";
                    break;
            }
            // add keybyte defaults to config
            if (!_config.KeyExists("CurrentDefault", "AdditionalLength") && !string.IsNullOrEmpty(val))
            {
                _config.Add("CurrentDefault", "AdditionalLength", val);
            }
            // The raw word is returned whether or not it matched a case.
            return inverseSerivceId;
        }
        

        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Brinetra.ThreeG.DataTypes.Errors.Error StopComms(out byte[] responseData)
        {
            Error err;
            Message toWrite = null;
            Message received = null;
            // The mode is cleared before anything is sent, so the recorded session is dropped even
            // when the stop fails.
            _inDiagMode = 0;
            // Only a fast-init link gets an explicit StopCommunication (0x82) request; otherwise
            // null goes to the channel.
            if (_channel.WakeUpMode == WakeUpType.FastInit)
            {
                toWrite = new Message(new byte[] { (byte)ISO142xxBaseServices.ServiceID.StopCommunication });
            }

            // Periodic messages are stopped before the channel stop and outside the try block, so
            // an exception thrown here is not caught by this method.
            Error err2 = StopAllPeriodicMessages();
            
            try
            {
                err = Channel.StopComms(toWrite, out received);
                
                //Reseting AdditionalLength and Addressing mode settings - ISO14230.DLL, ISO14230.CAN.DLL, ISO15765.DLL
                _config["AdditionalLength"] = false.ToString();
                // These resets sit inside the try block after the channel stop, so they are
                // skipped when that stop throws. AdditionalLength is written as "False", the text
                // of false.ToString().
                _config["Addressing"] = "Physical";
            }
            catch (Exception ex)
            {
                err = new Error(ex, ErrorLevel.HardFail, ErrorNumberType.HardFail, "StopComms try/catch Exception");
            }

            // Response bytes are returned only for an error-free stop that produced a non-empty
            // reply; otherwise responseData is null.
            if (err == null && received != null && received.Length > 0)
            {
                responseData = received.Data;
            }
            else
            {
                responseData = null;
            }
            
            // A channel error wins over a periodic-stop error. The periodic error is reported only
            // when the channel stop itself succeeded.
            if (err != null)
                return err;
            else
                return err2;            
        }

        /// <summary>
        /// Applies configured overrides for both the erase and the request DTC service. The boolean
        /// result of SetFaultCodeConfigs is ignored here, unlike in PopulateReqDTCStatusGroupBytes.
        /// </summary>
        protected void SetStatusGroupsFromConfig()
        {
            //if service IDs are specified in configuration - override the default values
            SetFaultCodeConfigs(0, "DTCEraseServiceID", "DTCEraseStatusGroup");
            SetFaultCodeConfigs(0, "DTCRequestServiceID", "DTCRequestStatusGroup");
        }

        /// <summary>
        /// Gives the default status-group bytes for a DTC read service: 0x19 gives { 0x02, 0x2D },
        /// 0x18 gives { 0x02, 0xFF, 0x00 }, 0x17 gives { 0xFF, 0x00 }, and any other id gives null.
        /// A new array is made on each call, so callers may change the result freely.
        /// </summary>
        protected byte[] PopulateStatusGroupBytesFromRequest(byte dtcServiceId)
        {
            // This local shares its name with the inherited field but is separate from it; only
            // the return value leaves the method.
            byte[] _requestStatusGroupOfDtc=null;

            switch (dtcServiceId)
            {
                case (byte)ServiceID.ReadDTCInformation:
                    _requestStatusGroupOfDtc = new byte[]{0x02,0x2D};
                    break;
                case (byte)ServiceID.ReadDiagnosticTroubleCodesByStatus:
                    _requestStatusGroupOfDtc = new byte[] { 0x02, 0xff, 0x00 };
                    break;
                case (byte)ServiceID.ReadStatusOfDiagnosticTroubleCodes:
                    _requestStatusGroupOfDtc = new byte[] { 0xff, 0x00 };
                    break;
                default:
                    _requestStatusGroupOfDtc = null;
                    break;
            }

            return _requestStatusGroupOfDtc;
        }

        /// <summary>
        /// Populates status group bytes from config or based on ServiceID
        /// </summary>
        /// <param name="dtcReqId"></param>
        protected void PopulateReqDTCStatusGroupBytes(byte dtcReqId)
        {
            // Configuration takes priority. The table in PopulateStatusGroupBytesFromRequest is
            // used only when SetFaultCodeConfigs reports false, and the field then becomes null
            // for any id the table does not list.
            if (!SetFaultCodeConfigs(0, "DTCRequestServiceID", "DTCRequestStatusGroup"))
                _requestStatusGroupOfDtc = PopulateStatusGroupBytesFromRequest(dtcReqId);
        }

        /// <summary>
        /// INPUT/OUTPUT – CONTROL BY LOCAL IDENTIFIER
        /// </summary>
        /// <param name="lid">Local Identifier (LocalIdentifier)</param>
        /// <param name="payload">Payload of the request in hex e.g. 00000219</param>
        /// <returns></returns>
        public virtual Error GRInputOutputControlByCommonId(byte lid, string payload)
        {
            Error err = null;
            // Because lid is a byte, the byte overload of InputOutputControlByCommonIdentifier is
            // chosen and the identifier goes out as one byte. The hex text becomes the control
            // bytes, so "00000219" gives four bytes after the identifier. Null or empty text
            // returns a HardFail error and sends nothing.
            if (!string.IsNullOrEmpty(payload))
            {
                err = this.InputOutputControlByCommonIdentifier(lid, ConvertUtil.ToByteArray(payload)).Error;
            }
            else
            {
                err = new Error(new Exception("Null Payload"), ErrorLevel.HardFail, ErrorNumberType.HardFail, "Null Payload");
            }
            return err;
        }

        /// <summary>
        /// [$2E] WRITE DATA BY IDENTIFIER
        /// </summary>
        /// <param name="lid">DataIdentifier</param>
        /// <param name="payload">Payload of the request in hex e.g. 00000219</param>
        /// <returns></returns>
        public virtual Error GRWriteDataByID(int lid, string payload)
        {
            Error err = null;
            // The int identifier goes through WriteData(int, byte[]), which hex-encodes it into at
            // least two big-endian bytes. A null or empty payload fails without sending anything.
            if (!string.IsNullOrEmpty(payload))
            {
                err = this.WriteData(lid, ConvertUtil.ToByteArray(payload));
            }
            else
            {
                err = new Error(new Exception("Null Payload"), ErrorLevel.HardFail, ErrorNumberType.HardFail, "Null Payload");
            }
            return err;           
        }

        /// <summary>
        /// Reads data by identifier and returns the last bytes of the response as a hex string.
        /// </summary>
        /// <param name="lid">DataIdentifier</param>
        /// <param name="length">Number of data bytes to return.</param>
        /// <param name="payload">The data in hex.</param>
        /// <returns></returns>
        public virtual Error GRReadData(int lid, int length, out string payload)
        {
            Error err = null;
            payload = string.Empty;
            byte[] data;
            // The int overload of ReadData is chosen, so the identifier is sent as hex-derived
            // bytes through ReadDataByIdentifier.
            err = ReadData(lid, length, out data);
            if (err == null)
            {
                // Only the last length bytes are kept, so a 5-byte reply with length 3 loses its
                // first 2 bytes. The reply must be strictly longer than length; an equal or
                // shorter reply yields Invalid Payload and leaves payload empty.
                if (data.Length > length)
                {
                    List<byte> l_data = new List<byte>(data);
                    l_data.RemoveRange(0, data.Length - length);            // shrink the data length to required length
                    payload = ConvertUtil.HexBytestoStr(length, false, l_data.ToArray());
                }
                else
                {
                    err = new Error(new Exception("Invalid Payload"), ErrorLevel.HardFail, ErrorNumberType.HardFail, "Invalid Payload");
                }

            }
            return err;
        }

        /// <summary>
        /// X2 gives at least two upper-case digits, and an odd count gets one leading zero so the
        /// text splits into whole bytes: 0x1A2 becomes "1A2", then "01A2", then "01 A2". A negative
        /// value formats as its 32-bit two's complement, so -1 gives "FF FF FF FF".
        /// </summary>
        public void GRConvertInt32ToHexString(int value, out string outHexString)
        {
            string StringValue = string.Format("{0:X2}", value);
            outHexString = string.Empty;
            // Dividing by 2.0 and taking the remainder of 1 is an odd-length test: 3 / 2.0 = 1.5,
            // which leaves 0.5.
            if (StringValue.Length / 2.0 % 1 != 0)
            {
                StringValue = StringValue.PadLeft(StringValue.Length + 1, '0');
            }
            for (int i = 0; i < StringValue.Length; i += 2)
            {
                outHexString += StringValue.Substring(i, 2) + " ";
            }
            outHexString = outHexString.Trim();
        }

        /// <summary>
        /// [$2C] DynamicallyDefineDataId
        /// </summary>
        /// <param name="dynamicallyDefineDataIdMode"></param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction DynamicallyDefineDataId(DynamicallyDefineDataIdMode dynamicallyDefineDataIdMode)
        {
            // Only the mode byte follows the service id 0x2C; no identifier or definition bytes
            // are added.
            return DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.DynamicallyDefineLocalIdentifier, ai, _dataOffset, new byte[]{(byte)dynamicallyDefineDataIdMode});
        }

        /// <summary>
        /// [$41] Read status of DTC
        /// </summary>
        /// <param name="dtcReqId">service id of the request</param>
        /// <param name="readReqData">request data</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        [Obsolete("Use either ReadFaults or RequestDiagnosticService method")]
        public virtual Transaction ReadDiagnosticTroubleCodes(byte dtcReqId, byte[] readReqData)
        {
            // The caller supplies the service id itself, so whatever id is passed is sent with the
            // given request bytes. The text is the failure message handed to
            // RequestDiagnosticService.
            return RequestDiagnosticService(dtcReqId, readReqData, "ISO142xxBaseServices ReadDiagnosticTroubleCodes fail");            
        }

        /// <summary>
        /// [$07] READ EMISSION RELATED DIAGNOSTIC TROUBLE CODES
        /// </summary>
        /// <param name="requestStatusGroupOfDtc">request status group of dtc</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        [Obsolete("Use either ReadFaults or RequestDiagnosticService method")]
        public virtual Transaction ReadEmissionRelatedDiagnosticTroubleCodes(byte[] requestStatusGroupOfDtc)
        {
            // Each of these obsolete wrappers differs only in the fixed service id and failure
            // text it hands to RequestDiagnosticService.
            return RequestDiagnosticService((byte)ServiceID.ReadEmissionRelatedDiagnosticTroubleCodes, requestStatusGroupOfDtc, "ISO142xxBaseServices ReadEmissionRelatedDiagnosticTroubleCodes fail");
        }

        /// <summary>
        /// [$13] READ DIAGNOSTIC TROUBLE CODE
        /// </summary>
        /// <param name="requestStatusGroupOfDtc">request status group of dtc</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        [Obsolete("Use either ReadFaults or RequestDiagnosticService method")]
        public virtual Transaction ReadDiagnosticTroubleCodes(byte[] requestStatusGroupOfDtc)
        {
            return RequestDiagnosticService((byte)ServiceID.ReadDiagnosticTroubleCodes, requestStatusGroupOfDtc, "ISO142xxBaseServices ReadDiagnosticTroubleCodes fail");
        }

        /// <summary>
        /// [$17] READ STATUS OF DIAGNOSTIC TROUBLE CODE
        /// </summary>
        /// <param name="requestStatusGroupOfDtc">request status group of dtc</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        [Obsolete("Use either ReadFaults or RequestDiagnosticService method")]
        public virtual Transaction ReadStatusOfDiagnosticTroubleCodes(byte[] requestStatusGroupOfDtc)
        {
            return RequestDiagnosticService((byte)ServiceID.ReadStatusOfDiagnosticTroubleCodes, requestStatusGroupOfDtc, "ISO142xxBaseServices ReadStatusOfDiagnosticTroubleCodes fail");
        }

        /// <summary>
        /// [$18] READ DIAGNOSTIC TROUBLE CODES BY STATUS
        /// </summary>
        /// <param name="requestStatusGroupOfDtc">request status group of dtc</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        [Obsolete("Use either ReadFaults or RequestDiagnosticService method")]
        public virtual Transaction ReadDiagnosticTroubleCodesByStatus(byte[] requestStatusGroupOfDtc)
        {
            return RequestDiagnosticService((byte)ServiceID.ReadDiagnosticTroubleCodesByStatus, requestStatusGroupOfDtc, "ISO142xxBaseServices ReadDiagnosticTroubleCodesByStatus fail");      
        }

        /// <summary>
        /// [$19] READ DTC INFORMATION
        /// </summary>
        /// <param name="requestStatusGroupOfDtc">request status group of dtc</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        [Obsolete("Use either ReadFaults or RequestDiagnosticService method")]
        public virtual Transaction ReadDTCInformation(byte[] requestStatusGroupOfDtc)
        {
            return RequestDiagnosticService((byte)ServiceID.ReadDTCInformation, requestStatusGroupOfDtc, "ISO142xxBaseServices ReadDTCInformation fail");        
        }


        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        [Obsolete("Use either ReadFaults or RequestDiagnosticService method")]
        public virtual Transaction ReadDataByLocalIdentifier(byte[] requestStatusGroupOfDtc)
        {
            // Unlike ReadDataByLocalIdentifier(byte), this overload sends 0x21 through
            // RequestDiagnosticService, with the byte array as the request data.
            return RequestDiagnosticService((byte)ServiceID.ReadDataByLocalIdentifier, requestStatusGroupOfDtc, "ISO142xxBaseServices ReadDataByLocalIdentifier fail");
        }

        /// <summary>
        /// [$14] Clear the Diagnostic Trouble Codes
        /// </summary>
        /// <param name="dtcReqId">service id of the request</param>
        /// <param name="clearRequestData">request data</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        [Obsolete("Use either ClearFaults or RequestDiagnosticService method")]
        public virtual Transaction ClearDiagnosticTroubleCodes(byte dtcReqId, byte[] clearRequestData)
        {
            // As in ReadDiagnosticTroubleCodes(byte, byte[]), the service id comes from the
            // caller, so whatever id is passed in is sent.
            return RequestDiagnosticService(dtcReqId, clearRequestData, "ISO142xxBaseServices ClearDiagnosticTroubleCodes fail");
        }

        /// <summary>
        /// [$04] Clear the Diagnostic All Information
        /// </summary>
        /// <param name="eraseStatusGroupOfDTC">request status group of dtc</param>
        /// <returns>Message received from ECU</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        [Obsolete("Use either ClearFaults or RequestDiagnosticService method")]
        public virtual Transaction ClearAllDiagnosticInformation(byte[] eraseStatusGroupOfDTC)
        {
            return RequestDiagnosticService((byte)ServiceID.ClearAllDiagnosticInformation, eraseStatusGroupOfDTC, "ISO142xxBaseServices ClearAllDiagnosticInformation fail");
        }

        /// <summary>
        /// [$14] CLEAR DIAGNOSTIC INFORMATION
        /// </summary>
        /// <param name="eraseStatusGroupOfDTC">request status group of dtc</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        [Obsolete("Use either ClearFaults or RequestDiagnosticService method")]
        public virtual Transaction ClearDiagnosticInformation(byte[] eraseStatusGroupOfDTC)
        {
            return RequestDiagnosticService((byte)ServiceID.ClearDiagnosticInformation, eraseStatusGroupOfDTC, "ISO142xxBaseServices ClearDiagnosticInformation fail");
        }
        
        public override Error ReadIdent(out Ident ident)
        {
            ident = null;
            return new Error(new NotImplementedException(), ErrorLevel.HardFail, ErrorNumberType.TransactionError, "14229Services ReadIdent");
        }

        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Error ResetEcu(params byte[] resetMode)
        {
            ResetMode mode;
            // Only the first byte is used and any extra bytes are ignored. Any byte value casts to
            // ResetMode unchanged, so 0x05 is sent as 0x05 although no member names it. A call
            // with no arguments falls back to Hard.
            if (resetMode.Length > 0)
                mode = (ResetMode)resetMode[0];
            else // default to hard reset (because a non-specified operation is usually actually a hard reset)
                mode = ResetMode.Hard;

            return this.ECUReset(mode).Error;     
        }
        /// <summary>
        /// Read Data method based on Local Identifer for ISO14229
        /// </summary>
        /// <param name="id">DID</param>
        /// <param name="length">Data length of the response excluding positive/negative service response and identifier echoed.</param>
        /// <param name="data">The returned data in byte array</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Error ReadData(byte id, int length, out byte[] data)
        {
            // The length argument is not passed on, so the whole payload is returned. The
            // local-identifier request is built with 0 instead of _dataOffset.
            Transaction t = this.ReadDataByLocalIdentifier(id);
            data = t.PayloadData;
            return t.Error;            
        }

        /// <summary>
        /// Read Data method based on Common Identifer or DID for ISO14229
        /// </summary>
        /// <param name="id">DID</param>
        /// <param name="length">Data length of the response excluding positive/negative service response and identifier echoed.</param>
        /// <param name="data">The returned data in byte array</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Error ReadData(int id, int length, out byte[] data)
        {
            // The hex text gives one byte for each pair of digits. For example 0xF190 gives "F190"
            // and the bytes { 0xF1, 0x90 }, so the identifier is sent big-endian in at least two
            // bytes.
            string didHex = id.ToString("X4");
            // Padding matters only above 0xFFFF: 0x12345 gives "12345", which becomes "012345" and
            // three identifier bytes. A negative id formats as eight digits, so -1 gives
            // "FFFFFFFF" and four bytes.
            if (didHex.Length % 2 != 0)
                didHex = "0" + didHex;
            byte[] didByte = ConvertUtil.ToByteArray(didHex);
            Transaction t = this.ReadDataByIdentifier(didByte);
            data = t.PayloadData;
            return t.Error;
        }

        /// <summary>
        /// Read Data method based on Common Identifer or DID for ISO14229
        /// </summary>
        /// <param name="id">DID</param>
        /// <param name="length">Data length of the response excluding positive/negative service response and identifier echoed.</param>
        /// <param name="data">The returned data in byte array</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Error ReadData(ushort id, int length, out byte[] data)
        {
            // A ushort never exceeds four hex digits, so X4 always gives exactly two bytes, high
            // byte first, and no padding step is needed.
            byte[] didByte = ConvertUtil.ToByteArray(id.ToString("X4"));
            Transaction t = this.ReadDataByIdentifier(didByte);
            data = t.PayloadData;
            return t.Error;
        }
        
        /// <summary>
        /// Read ECU Memory by Address
        /// Accepts up to 0xFF bytes and 0x00FFFFFF of memory at a time
        /// </summary>
        /// <param name="address">memory address</param>
        /// <param name="length">length of bytes to read</param>
        /// <param name="data">The data retrieved by memory by address</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Error ReadMemory(int address, int length, out byte[] data)
        {
            // Only the low byte of length is sent, so 300 (0x12C) requests 0x2C, which is 44
            // bytes.
            byte size = (byte)(length & 0xff); // Can only request 0xFF bytes up to 0x00FFFFFF

            data = null;

            Transaction t = this.ReadMemoryByAddress(address, size);
            
            if (t.Error == null)
            {
                // The first response byte, the one StartDiagnosticSession compares against the
                // positive-response id, is dropped and the rest is copied out. data stays null
                // when the transaction reports an error.
                int dataLen = t.ResponsePayload.Length - 1;
                data = new byte[dataLen];
                Array.Copy(t.ResponsePayload.Data, 1, data, 0, data.Length);
            }

            return t.Error;
        }

        /// <summary>
        /// This function could only write data up to 255 bytes.
        /// </summary>
        /// <param name="address">Starting memory address</param>
        /// <param name="data">Byte array of data to write</param>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Error WriteMemory(int address, byte[] data)
        {
            // The count is cast to byte to fill the single size byte that WriteMemoryByAddress
            // writes, so 256 bytes would cast to 0.
            byte length = (byte)data.Length;

            Transaction t = this.WriteMemoryByAddress(address, length, data);
            data = t.PayloadData;

            return t.Error;
        }

        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Error WriteData(int id, byte[] data)
        {
            // Uses the same identifier encoding as ReadData(int): at least four hex digits,
            // zero-padded to an even length, then one byte per pair.
            string didHex = id.ToString("X4");
            if (didHex.Length % 2 != 0)
                didHex = "0" + didHex;
            return WriteDataByIdentifier(ConvertUtil.ToByteArray(didHex), data).Error;
        }

        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesGR)]
        public override Error WriteData(byte id, byte[] data)
        {
            // A byte identifier goes out as a single byte rather than in the two-byte form of the
            // int overload.
            return WriteDataByIdentifier(new byte[]{id},data).Error;
        }
        #region Service functions

        /// <summary>
        /// [$10] START DIAGNOSTIC SESSION
        /// </summary>
        /// <param name="diagnosticMode">diagnostic mode</param>
        /// <param name="additionalModes">additional mode</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction StartDiagnosticSession(byte diagnosticMode, params byte[] additionalModes)
        {
            // The request payload is the mode byte followed by any additional modes. A null array,
            // possible when passed explicitly, is skipped.
            List<byte> dataToSend = new List<byte>();

            dataToSend.Add(diagnosticMode);

            if (additionalModes != null)
            {
                dataToSend.AddRange(additionalModes);
            }

            Transaction ret = this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.StartDiagnosticSession, ai, _dataOffset, dataToSend.ToArray());
            if (ret.Error == null)
            {
                // A transaction that ended without error but not in Complete status is turned into
                // a HardFail error, so callers only need to check Error.
                if (ret.Status != Transaction.TransactionStatus.Complete)
                {
                    ret.Error = new Error(new Exception("ISO142xxBaseServices StartDiagnosticSession fail"), ErrorLevel.HardFail, ErrorNumberType.OtherHardFail, "ISO142xxBaseServices StartDiagnosticSession fail");
                }
                else
                {
                    // The session is recorded only when the first reply byte is 0x40 | 0x10 =
                    // 0x50. A complete reply that starts with any other byte leaves _inDiagMode
                    // unchanged.
                    if (ret.ResponsePayload[0] == (PositiveResponse | (byte)ISO142xxBaseServices.ServiceID.StartDiagnosticSession))
                        this._inDiagMode = diagnosticMode;
                }
            }
            return ret;
        }

        /// <summary>
        /// [$11] ECU RESET
        /// </summary>
        /// <param name="resetMode">reset mode</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction ECUReset(ResetMode resetMode)
        {
            Transaction ret;
            // Any mode other than None, Hard (0x01) for example, is sent as one byte, while None
            // sends an empty payload so the request carries no sub-function byte.
            if (resetMode != ResetMode.None)
            {
                ret = this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.ECUReset, ai, _dataOffset, new byte[] { (byte)resetMode });
            }
            else
            {
                ret = this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.ECUReset, ai, _dataOffset, new byte[] { });
            }
            return ret;
        }

        /// <summary>
        /// [$21] READ DATA BY LOCAL IDENTIFIER
        /// </summary>
        /// <param name="localId">local identifier</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction ReadDataByLocalIdentifier(byte localId)
        {
            // This request passes 0 where the other service methods pass _dataOffset.
            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.ReadDataByLocalIdentifier, ai, 0, new byte[] { localId });
        }

        /// <summary>
        /// [$22] READ DATA BY IDENTIFIER
        /// </summary>
        /// <param name="recordCommonIdentifier">record common identifier</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction ReadDataByIdentifier(byte[] recordCommonIdentifier)
        {
            // The identifier bytes are sent exactly as given, with no length check.
            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.ReadDataByIdentifier, ai, _dataOffset, recordCommonIdentifier);
        }

        /// <summary>
        /// [$22] READ DATA BY IDENTIFIER
        /// </summary>
        /// <param name="recordCommonIdentifier">record common identifier</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction ReadDataByIdentifier(short recordCommonIdentifier)
        {
            // The MemoryStream wraps didByte itself, so the big-endian write fills that two-byte
            // array: 0x1234 gives { 0x12, 0x34 }.
            byte[] didByte = new byte[2];
            MemoryStream ms = new MemoryStream(didByte);
            EndianBinaryWriter wr = new EndianBinaryWriter(EndianBitConverter.Big, ms);
            wr.Write(recordCommonIdentifier);
            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.ReadDataByIdentifier, ai, _dataOffset, didByte);
        }

        /// <summary>
        /// [$23] READ MEMORY BY ADDRESS
        /// </summary>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction ReadMemoryByAddress(int memoryAddress, byte memorySize)
        {
            // The address fills the first three bytes, big-endian, and the size byte follows in
            // the fourth, written straight into the array the stream wraps. Address 0x123456 with
            // size 0x10 gives { 0x12, 0x34, 0x56, 0x10 }.
            byte[] request = new byte[4];
            MemoryStream ms = new MemoryStream(request);
            EndianBinaryWriter wr = new EndianBinaryWriter(EndianBitConverter.Big, ms);
            wr.Write24BitWord(memoryAddress);
            wr.Write(memorySize);

            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.ReadMemoryByAddress, ai, _dataOffset, request);
        }

        /// <summary>
        /// [$27] SECURITY ACCESS
        /// </summary>
        /// <param name="accessMode">access mode</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction SecurityAccess(AccessMode accessMode)
        {
            byte[] request = new byte[1];
            // The mode alone is the payload, as when asking for a seed.
            request[0] = (byte)accessMode;
            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.SecurityAccess, ai, _dataOffset, request);
        }

        /// <summary>
        /// [$27] SECURITY ACCESS
        /// </summary>
        /// <param name="accessMode">access mode</param>
        /// <param name="key">key</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction SecurityAccess(AccessMode accessMode, byte[] key)
        {
            // The buffer is sized to exactly 1 + key length, with the mode first and the key
            // unchanged after it. SendKey (0x02) with key { 0xAB, 0xCD } gives { 0x02, 0xAB, 0xCD
            // }.
            byte[] request = new byte[1 + key.Length];
            MemoryStream ms = new MemoryStream(request);
            EndianBinaryWriter wr = new EndianBinaryWriter(EndianBitConverter.Big, ms);
            wr.Write((byte)accessMode);
            wr.Write(key);

            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.SecurityAccess, ai, _dataOffset, request);
        }

        /// <summary>
        /// [$2E] WRITE DATA BY IDENTIFIER
        /// </summary>
        /// <param name="dataIdentifier">data identifier</param>
        /// <param name="recordValue">record value</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public Transaction WriteDataByIdentifier(byte[] dataIdentifier, byte[] recordValue)
        {
            // Not virtual, unlike most service methods, so both WriteData overloads always reach
            // this body. The identifier bytes come first, then the record, and a null record sends
            // the identifier alone.
            List<byte> request = new List<byte>();
            request.AddRange(dataIdentifier);

            if (recordValue != null)
            {
                request.AddRange(recordValue);
            }

            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.WriteDataByIdentifier, ai, _dataOffset, request.ToArray());
        }

        /// <summary>
        /// [$2F] INPUT/OUTPUT – CONTROL BY COMMON IDENTIFIER
        /// </summary>
        /// <param name="inputOutputCommonIdentifier">input output common identifier</param>
        /// <param name="controlOption">control option</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction InputOutputControlByCommonIdentifier(short inputOutputCommonIdentifier, params byte[] controlOption)
        {
            // A two-byte big-endian identifier is followed by the control options, so 0x0102 with
            // { 0x03 } gives { 0x01, 0x02, 0x03 }. A byte argument binds to the overload below
            // instead.
            byte[] request = new byte[2 + controlOption.Length];
            MemoryStream ms = new MemoryStream(request);
            EndianBinaryWriter wr = new EndianBinaryWriter(EndianBitConverter.Big, ms);
            wr.Write(inputOutputCommonIdentifier);
            wr.Write(controlOption);

            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.InputOutputControlByCommonIdentifier, ai, _dataOffset, request);
        }

        public virtual Transaction InputOutputControlByCommonIdentifier(byte inputOutputCommonIdentifier, params byte[] controlOption)
        {
            // Same layout with a one-byte identifier; GRInputOutputControlByCommonId reaches this
            // overload.
            byte[] request = new byte[1 + controlOption.Length];
            MemoryStream ms = new MemoryStream(request);
            EndianBinaryWriter wr = new EndianBinaryWriter(EndianBitConverter.Big, ms);
            wr.Write(inputOutputCommonIdentifier);
            wr.Write(controlOption);

            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.InputOutputControlByCommonIdentifier, ai, _dataOffset, request);
        }

        /// <summary>
        /// [$34] REQUEST DOWNLOAD
        /// </summary>
        /// <param name="transferRequestParameter">Parameters of the request.</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction RequestDownload(params byte[] transferRequestParameter)
        {
            // Parameters are forwarded unchanged, with no address or length fields formatted here.
            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.RequestDownload, ai, (int)this._dataOffset, transferRequestParameter);
        }

        /// <summary>
        /// [$35] REQUEST UPLOAD
        /// </summary>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public Transaction RequestUpload()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// [$36] TRANSFER DATA
        /// </summary>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction TransferData(params byte[] transferRequestParameter)
        {
            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.TransferData, ai, (int)this._dataOffset, transferRequestParameter);
        }

        /// <summary>
        /// [$37] REQUEST TRANSFER EXIT
        /// </summary>
        /// <param name="transferRequestParameter">Parameters of the request.</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction RequestTransferExit(params byte[] transferRequestParameter)
        {
            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.RequestTransferExit, ai, (int)this._dataOffset, transferRequestParameter);
        }

        /// <summary>
        /// [$3D] WRITE MEMORY BY ADDRESS
        /// </summary>
        /// <param name="memoryAddress">memory address</param>
        /// <param name="memorySize">memory size</param>
        /// <param name="data">data</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction WriteMemoryByAddress(int memoryAddress, byte memorySize, byte[] data)
        {
            // The array is sized from memorySize, not from data, and a MemoryStream over a fixed
            // array cannot grow, so data must not be longer than memorySize. Shorter data leaves
            // trailing zero bytes. The layout matches ReadMemoryByAddress with the data appended:
            // address 0x123456, size 2 and data { 0xAA, 0xBB } give { 0x12, 0x34, 0x56, 0x02,
            // 0xAA, 0xBB }.
            byte[] request = new byte[memorySize + 4];
            MemoryStream ms = new MemoryStream(request);
            EndianBinaryWriter wr = new EndianBinaryWriter(EndianBitConverter.Big, ms);
            wr.Write24BitWord(memoryAddress);
            wr.Write(memorySize);
            wr.Write(data);

            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.WriteMemoryByAddress, ai, _dataOffset, request);
        }

        /// <summary>
        /// [$3E] TESTER PRESENT
        /// </summary>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction TesterPresent()
        {
            // Uses the DoServiceTransaction overload without ai and sends the service id with no
            // sub-function byte.
            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.TesterPresent, (int)this._dataOffset, new byte[] { });
        }

        /// <summary>
        /// [$3E] TESTER PRESENT
        /// </summary>
        /// <param name="testerPresentMode">tester present mode</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction TesterPresent(TesterPresentMode testerPresentMode)
        {
            // Same overload as above, with the mode as the only payload byte; NoResponseRequired,
            // for example, sends 0x80.
            return this.DoServiceTransaction((byte)ISO142xxBaseServices.ServiceID.TesterPresent, (int)this._dataOffset, new byte[] { (byte)testerPresentMode });
        }

        /// <summary>
        /// [$83] ACCESS TIMING PARAMETERS
        /// </summary>
        /// <param name="timingParameterIdentifier">timing parameter identifier</param>
        /// <param name="timings">timings</param>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction AccessTimingParameters(byte timingParameterIdentifier, params byte[] timings)
        {
            // Unlike the other service methods, the service id 0x83 is placed in the message here
            // and the Message overload of DoServiceTransaction is used. Identifier 0x00 with no
            // timings gives { 0x83, 0x00 }.
            List<byte> data = new List<byte>();
            data.Add((byte)ISO142xxBaseServices.ServiceID.AccessTimingParameters);
            data.Add(timingParameterIdentifier);

            if (timings != null)
            {
                data.AddRange(timings);
            }

            Message msg = new Message(data.ToArray());
            Transaction ret = this.DoServiceTransaction(msg, ai, _dataOffset);            
            if (ret.Error == null)
            {
                // As in StartDiagnosticSession, an error-free but incomplete transaction becomes a
                // HardFail error.
                if (ret.Status != Transaction.TransactionStatus.Complete)
                    ret.Error = new Error(new Exception("ISO142xxBaseServices AccessTimingParameters fail"), ErrorLevel.HardFail, ErrorNumberType.OtherHardFail, "ISO142xxBaseServices AccessTimingParameters fail");
            }
            return ret;
        }

        /// <summary>
        /// [$85] CONTROL DTC SETTING
        /// </summary>
        /// <returns></returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServicesTransactions)]
        public virtual Transaction ControlDTCSetting(ControlDTCSettingMode controlDTCSettingMode)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
       
        public override Error StopForceDataItems()
        {
            // The base stop runs first. The per-item return-control calls follow only when it
            // succeeded and UseReturnControlEcu is configured true.
            Error err = base.StopForceDataItems();
            if (this._config.KeyExists("UseReturnControlEcu") && Convert.ToBoolean(this._config["UseReturnControlEcu"]) && err == null)
            {
                List<Message> requests = new List<Message>();
                // Items that share a request, as judged by List.Contains through Equals, get a
                // single ReturnControlEcu call. The first error stops the loop and is returned,
                // and a request is recorded only after its call succeeded.
                foreach (ForceDataItem item in this._forceDataItems)
                {
                    if (requests.Contains(((DataItem)item).Request))
                        continue;
                    err = this.ReturnControlEcu(item);
                    if (err != null)
                        break;
                    requests.Add(((DataItem)item).Request);
                }
            }

            return err;
        }

        /// <summary>
        /// Returns null here, so with this class alone the loop in StopForceDataItems sends nothing
        /// for any item. A derived class can override it to act per item.
        /// </summary>
        protected virtual Error ReturnControlEcu(ForceDataItem item)
        {
            return null;
        }
    }
}
