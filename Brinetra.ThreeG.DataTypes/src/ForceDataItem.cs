using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.ForceData;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// An output of a control unit that can be forced: the request that forces it, the values and
    /// labels offered, and the value the unit reports back.
    /// </summary>
    public class ForceDataItem : DataItem
    {
        /// <summary>
        /// How the user drives the output.
        /// </summary>
        public enum ForceDataControlType
        {
            Unspecified,
            Button,
            Toggle,
            TriState
        }

        protected int _timeout;
        protected bool _forceOnce;
        protected bool _isExclusive;
        protected int _defaultForceValue;
        protected ReqData reqData;

        public ForceDataItem()
        {
        }

        public ForceDataItem(Guid uid, Message request, string mnemonic, string description, string units, int dataWidth,
                             int dataPosition, uint mask, int timeout, bool forceOnce, bool isExclusive, int defaultForceValue)
        {
            _errorContainer = null;
            _uid = uid;
            _request = request;
            _mnemonic = mnemonic;
            _shortDescription = description;
            _units = units;
            _dataWidth = dataWidth;
            _dataPosition = dataPosition;
            _mask = mask;
            _timeout = timeout;
            _forceOnce = forceOnce;
            _isExclusive = isExclusive;
            _defaultForceValue = defaultForceValue;
        }

        public int Timeout { get { return _timeout; } set { _timeout = value; } }
        public bool ForceOnce { get { return _forceOnce; } set { _forceOnce = value; } }
        public bool IsExclusive { get { return _isExclusive; } set { _isExclusive = value; } }
        public int DefaultForceValue { get { return _defaultForceValue; } set { _defaultForceValue = value; } }
        public ReqData ReqData { get { return reqData; } set { reqData = value; } }
        public string EcuMnemonic { get; set; }
        public ForceDataControlType ControlType { get; set; }
        public int ActArrayPosition { get; set; }
        public int ActBitPosition { get; set; }

        /// <summary>
        /// The payloads offered, and beside each (same index) the label shown for it.
        /// </summary>
        public byte[][] ForceDataPair { get; set; }
        public string[] ForceLabelPair { get; set; }
        public List<ForceDataMapping> ActivationMapping { get; set; }
        public double CurrentEcuValue { get; set; }

        /// <summary>
        /// Sets the value the next activation sends: its bytes replace the request's data from
        /// DataPosition on.
        /// </summary>
        public virtual void UpdateValue(byte[] newValue)
        {
            if (_request == null || newValue == null)
                return;
            byte[] data = _request.Data;
            if (data.Length < _dataPosition + newValue.Length)
                Array.Resize(ref data, _dataPosition + newValue.Length);
            Array.Copy(newValue, 0, data, _dataPosition, newValue.Length);
            _request.Data = data;
        }

        /// <summary>
        /// Sends the request through the service; the value the unit reports back is the response
        /// byte at DataPosition.
        /// </summary>
        public virtual Errors.Error Activate(ServiceCallback serviceCallback)
        {
            byte[] response;
            Errors.Error error = serviceCallback(_request, out response);
            if (error == null && response != null && response.Length > _dataPosition)
                CurrentEcuValue = response[_dataPosition];
            return error;
        }
    }
}
