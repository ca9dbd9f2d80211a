/*
 * Frames messages for one physical layer and reads the generic shape of diagnostic answers. The
 * constructor merges the physical-layer defaults into the configuration, picks the layer from its
 * PhysicalLayer key and reads the CAN identifiers, which Configure reads again later. WrapMessage
 * prefixes the request identifier on CAN layers, UnwrapMessage strips it and keeps it as the
 * answer's source address, and GetFilters builds the receive filters once from the same
 * identifiers. The response checks look only at the first three payload bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.Utilities.Endianness;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;
using Brinetra.ThreeG.Runtime.CommsFramework.PhysicalLayers;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Protocols
{
    /// <summary>
    /// How requests and answers are framed for one physical layer. The base frames CAN layers
    /// (CAN, ISO15765 and their SW/FT variants) with the 4-byte identifier from "EcuAddress"
    /// (answers come on "TesterAddress"), passes K-line messages as they are, and reads answers
    /// the ISO 14229/15031 way (0x40 added to the service id, 0x7F negative answers).
    /// </summary>
    public class Protocol
    {
        /// <summary>
        /// Length of the identifier prefix in a wrapped CAN message; wrapping adds it and
        /// unwrapping removes it.
        /// </summary>
        public const int CanIdLength = 4;

        protected Configuration _config;
        protected PhysicalLayerSettings _physicalLayerSettings;
        protected PhysicalLayer _physicalLayer;
        protected string _name;
        protected List<Filter> _filters;
        protected Addressing _addressing = Addressing.Physical;
        protected Addressing _startCommsAddressing = Addressing.Physical;
        protected byte _ecuAddress;
        protected byte _testerAddress;
        protected byte _functionalAddress;
        protected byte? _wakeupAddress;
        protected byte _keepAwakeAddress;
        protected Message _keepAwakeMessage;
        protected bool _startCommsAdditionalLength;
        protected bool _extendedAddressing;
        protected bool _can29bit;
        /// <summary>
        /// Request, answer and functional identifiers used when the configuration names none;
        /// ReadAddresses overwrites each one whose key exists.
        /// </summary>
        protected int _ecuCanId = 0x7E0;
        protected int _testerCanId = 0x7E8;
        protected int _functionalCanId = 0x7DF;
        private readonly List<Message> _periodicMessages = new List<Message>();

        public Protocol(Configuration config, PhysicalLayerSettings physicalLayerConfiguration)
        {
            // A null configuration becomes an empty one, so later lookups need no null checks.
            _config = config ?? new Configuration();
            _physicalLayerSettings = physicalLayerConfiguration;
            if (physicalLayerConfiguration != null)
            {
                // Runs before the key lookups below, so values placed by SetDefaults are read by
                // them.
                _config.SetDefaults(physicalLayerConfiguration);
            }

            // A missing or unparseable PhysicalLayer gives None, which is not a CAN layer, so
            // messages pass unwrapped and GetFilters adds no filter.
            if (!_config.KeyExists("PhysicalLayer") || !Enum.TryParse(_config["PhysicalLayer"], true, out _physicalLayer))
            {
                _physicalLayer = PhysicalLayer.None;
            }

            // Name is the layer's enum name, "None" when no layer was found.
            _name = _physicalLayer.ToString();
            ReadAddresses();
        }

        /// <summary>
        /// The protocol name the device connects with, e.g. "ISO15765".
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        public Configuration Config
        {
            get { return _config; }
        }

        public PhysicalLayer PhysicalLayer
        {
            get { return _physicalLayer; }
        }

        /// <summary>
        /// Messages the channel repeats while comms run (e.g. tester present).
        /// </summary>
        public List<Message> PeriodicMessages
        {
            get { return _periodicMessages; }
        }

        public Message KeepAwakeMessage
        {
            get { return _keepAwakeMessage; }
        }

        /// <summary>
        /// Set while the start-communication request is wrapped.
        /// </summary>
        public bool StartCommsMsg { get; set; }

        /// <summary>
        /// Set while the keep-awake message is wrapped.
        /// </summary>
        public bool IsKeepAwakeMessage { get; set; }

        /// <summary>
        /// Reads the settings again; called once communication has started.
        /// </summary>
        public virtual Error Configure()
        {
            Error error = null;
            try
            {
                // Reads the addresses again for settings changed after construction; an exception
                // from a bad value becomes a Fatal protocol error instead of propagating.
                ReadAddresses();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErrorNumberType.ProtocolGeneralError, "Protocol configuration error: " + ex.Message, string.Empty);
            }

            return error;
        }

        public bool IsAnyCanPhysicalLayer()
        {
            switch (_physicalLayer)
            {
                case PhysicalLayer.CAN:
                case PhysicalLayer.ISO15765:
                case PhysicalLayer.SW_CAN:
                case PhysicalLayer.FT_CAN:
                case PhysicalLayer.SW_ISO15765:
                case PhysicalLayer.FT_ISO15765:
                case PhysicalLayer.REQUIRED_CAN500:
                case PhysicalLayer.OPTIONAL_CAN125:
                    return true;
                default:
                    return false;
            }
        }

        public virtual Message WrapMessage(Message message)
        {
            if (message == null || !IsAnyCanPhysicalLayer())
            {
                return message;
            }

            // Functional addressing sends on the functional identifier, for requests several ECUs
            // may answer; anything else uses the ECU identifier.
            int id = _addressing == Addressing.Functional ? _functionalCanId : _ecuCanId;
            // Example: id 0x7E0 and payload 01 00 give 00 00 07 E0 01 00; only the first Length
            // bytes of Data are copied.
            List<byte> bytes = new List<byte>(EndianBitConverter.Big.GetBytes(id));
            bytes.AddRange(message.Data.Take(message.Length));
            return new Message(bytes.ToArray());
        }

        /// <summary>
        /// Takes the CAN identifier off an answer; it stays as the answer's source address (the
        /// ECU that answered).
        /// </summary>
        public virtual Message UnwrapMessage(Message message)
        {
            if (message == null || !IsAnyCanPhysicalLayer())
            {
                return message;
            }

            // A message of four bytes or fewer carries no payload and gives null; otherwise an
            // answer 00 00 07 E8 41 00 ... gives payload 41 00 ... with SrcAddr 0x7E8.
            return message.Length > CanIdLength ? new Message(message.Data.Skip(CanIdLength).Take(message.Length - CanIdLength).ToArray()) { SrcAddr = ExtractCanAddress(message) } : null;
        }

        public virtual List<Filter> GetFilters()
        {
            // Built on the first call only; later calls return the same list.
            if (_filters == null)
            {
                _filters = new List<Filter>();
                // An 11-bit mask unless ReadAddresses found an ECU or tester identifier above
                // 0x7FF.
                byte[] mask = EndianBitConverter.Big.GetBytes(_can29bit ? 0x1FFFFFFF : 0x7FF);
                switch (_physicalLayer)
                {
                    case PhysicalLayer.ISO15765:
                    case PhysicalLayer.SW_ISO15765:
                    case PhysicalLayer.FT_ISO15765:
                        // The pattern matches the tester identifier the answers arrive on, and the
                        // ECU identifier goes out as the flow-control identifier for segmented
                        // transfers.
                        _filters.Add(new Filter(mask, EndianBitConverter.Big.GetBytes(_testerCanId), EndianBitConverter.Big.GetBytes(_ecuCanId), FilterType.FlowControl));
                        break;
                    case PhysicalLayer.CAN:
                    case PhysicalLayer.SW_CAN:
                    case PhysicalLayer.FT_CAN:
                        _filters.Add(new CanFilter(mask, EndianBitConverter.Big.GetBytes(_testerCanId), FilterType.Pass));
                        break;
                    case PhysicalLayer.None:
                        break;
                    default:
                        // Every other layer except None, K-line ones included, gets the one-byte
                        // pass-all filter.
                        _filters.Add(new ISO9141Filter());
                        break;
                }
            }

            return _filters;
        }

        public virtual bool IsNegativeResponse(Message response)
        {
            // The payload here is the unwrapped message, so byte 0 is the service id, byte 1 the
            // rejected service and byte 2 the response code.
            return response != null && response.Length > 0 && response.Data[0] == 0x7F;
        }

        /// <summary>
        /// 0x78: the ECU asks for more time.
        /// </summary>
        public virtual bool IsResponsePending(Message response)
        {
            return IsNegativeResponse(response) && response.Length > 2 && response.Data[2] == 0x78;
        }

        /// <summary>
        /// 0x21: the ECU is busy, the request is to be repeated.
        /// </summary>
        public virtual bool IsResponseRepeatRequest(Message response)
        {
            return IsNegativeResponse(response) && response.Length > 2 && response.Data[2] == 0x21;
        }

        public virtual ErrorNumberType NegativeResponse(Message response)
        {
            return ErrorNumberType.RuntimeLayer_COMM_RESPONSE_NEGATIVE;
        }

        /// <summary>
        /// An answer belongs to a request when its first byte is the request's service id plus
        /// 0x40, or it is a negative answer naming that service.
        /// </summary>
        public virtual bool ResponseMatchesRequest(Message requestPayload, Message response)
        {
            if (requestPayload == null || response == null || requestPayload.Length == 0 || response.Length == 0)
            {
                return false;
            }

            byte sid = requestPayload.Data[0];
            // Byte arithmetic wraps: a request 0x09 matches 0x49, or 7F 09 with any code.
            return response.Data[0] == (byte)(sid + 0x40) || (IsNegativeResponse(response) && response.Length > 1 && response.Data[1] == sid);
        }

        protected virtual int ExtractCanAddress(Message message)
        {
            // Reads the four identifier bytes at the front of a wrapped answer as one big-endian
            // value.
            return EndianBitConverter.Big.ToInt32(message.Data, 0);
        }

        private void ReadAddresses()
        {
            if (_config.KeyExists("Addressing"))
            {
                Enum.TryParse(_config["Addressing"], true, out _addressing);
            }

            if (_config.KeyExists("EcuAddress"))
            {
                _ecuCanId = ConvertUtil.ToInt32(_config["EcuAddress"]);
                // Only the low byte is kept, e.g. 0x7E0 gives 0xE0.
                _ecuAddress = (byte)_ecuCanId;
            }

            if (_config.KeyExists("TesterAddress"))
            {
                _testerCanId = ConvertUtil.ToInt32(_config["TesterAddress"]);
                _testerAddress = (byte)_testerCanId;
            }

            if (_config.KeyExists("FunctionalAddress"))
            {
                _functionalCanId = ConvertUtil.ToInt32(_config["FunctionalAddress"]);
                _functionalAddress = (byte)_functionalCanId;
            }

            // Any ECU or tester identifier above 0x7FF, such as 0x800, makes the identifiers
            // 29-bit; the functional identifier is not considered.
            _can29bit = Math.Max(_ecuCanId, _testerCanId) > 0x7FF;
        }
    }
}
