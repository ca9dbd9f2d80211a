/*
 * Describes one ECU identification data item. The constructor stores the request message,
 * mnemonic, short description, endianness, data width, position and mask in the base DataItem
 * fields, and keeps the data type, order, key-byte and unsolicited flags here. The response-side
 * values are not set by the constructor and start as a null RespPayload, a true DataValid, an
 * empty DataString and a false AllowIdentFailResponse. All of these values can be read and
 * replaced later through their properties.
 */
using System;
using System.Diagnostics;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities;


namespace Brinetra.ThreeG.DataTypes
{
    public class EcuIdentItem : DataItem
    {
        protected string _dataType;
        protected int _dataOrder;
        protected bool _useKeyBytes;
        protected bool _isUnsolicited;
        protected byte[] _respPayload;
        /// <summary>
        /// Starts true, so an item counts as valid until something sets it false.
        /// </summary>
        protected bool _dataValid = true;
        protected string _dataString = string.Empty;
        protected bool _allowIdentFailResponse;
        public String DataType { [DebuggerStepThrough] get { return _dataType; } [DebuggerStepThrough] set { _dataType = value; } }
        public int DataOrder { [DebuggerStepThrough] get { return _dataOrder; } [DebuggerStepThrough] set { _dataOrder = value; } }
        public bool UseKeyBytes { [DebuggerStepThrough] get { return _useKeyBytes; } [DebuggerStepThrough] set { _useKeyBytes = value; } }
        public bool IsUnsolicited { [DebuggerStepThrough] get { return _isUnsolicited; } [DebuggerStepThrough] set { _isUnsolicited = value; } }
        public byte[] RespPayload { [DebuggerStepThrough] get { return _respPayload; } [DebuggerStepThrough] set { _respPayload = value; } }
        public bool DataValid { [DebuggerStepThrough] get { return _dataValid; } [DebuggerStepThrough] set { _dataValid = value; } }
        public string DataString { [DebuggerStepThrough] get { return _dataString; } [DebuggerStepThrough] set { _dataString = value; } }
        public bool AllowIdentFailResponse { [DebuggerStepThrough] get { return _allowIdentFailResponse;} [DebuggerStepThrough] set { _allowIdentFailResponse = value; } }

        /// <summary>
        /// The description argument becomes the short description, and dataOrder is kept apart from
        /// the layout values that go into the base fields.
        /// </summary>
        public EcuIdentItem(Guid uid, Message request, string mnemonic, string description, string dataType, bool isLittleEndian, bool useKeyBytes, bool isUnsolicited, int dataWidth, int dataPosition, int dataOrder, uint mask )
        {
            // No error container is attached when the item is created.
            _errorContainer = null;
            _uid = uid;
            _request = request;
            _mnemonic = mnemonic;
            _shortDescription = description;
            _dataType = dataType;
            _isLittleEndian = isLittleEndian;
            _useKeyBytes = useKeyBytes;
            _isUnsolicited = isUnsolicited;
            _dataWidth = dataWidth;
            _dataPosition = dataPosition;
            _dataOrder = dataOrder;
            _mask = mask;

        }
    }
}
