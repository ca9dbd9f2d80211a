using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// One live value of a control unit: where it sits in the response, how it is scaled, and the
    /// last value read, as a number or as text.
    /// </summary>
    public class LiveDataItem : DataItem
    {
        private List<LiveDataMapping> _displayMappings;

        public LiveDataItem()
        {
        }

        public LiveDataItem(Guid uid, Message request, string mnemonic, string shortDescription, string moreDetail, string units,
                            bool isLittleEndian, bool isSigned, bool isDigital, bool isString, double minValue, double maxValue,
                            int dataWidth, int dataPosition, uint mask, double scaler, double offset, int decimalPlaces)
        {
            _uid = uid;
            _request = request;
            _mnemonic = mnemonic;
            _shortDescription = shortDescription;
            MoreDetail = moreDetail;
            _units = units;
            _isLittleEndian = isLittleEndian;
            IsSigned = isSigned;
            IsDigital = isDigital;
            IsString = isString;
            _minValue = minValue;
            _maxValue = maxValue;
            _dataWidth = dataWidth;
            _dataPosition = dataPosition;
            _mask = mask;
            Scaler = scaler;
            Offset = offset;
            DecimalPlaces = decimalPlaces;
        }

        public string EcuMnemonic { get; set; }
        public string MoreDetail { get; set; }
        public string UnitsMnemonic { get; set; }
        public string UnitsPostText { get; set; }
        public Guid RequestId { get; set; }
        public string OverrideTX { get; set; }
        public string OverrideRX { get; set; }
        public int LidArrayPosition { get; set; }
        public int LidBitPosition { get; set; }
        public bool IsSigned { get; set; }
        public bool IsDigital { get; set; }
        public bool IsString { get; set; }
        public bool IsInterpolated { get; set; }
        public double Scaler { get; set; } = 1;
        public double Offset { get; set; }
        public int ScalingId { get; set; } = -1;
        public int DecimalPlaces { get; set; }
        public int ThreeGDataType { get; set; }
        public string ObdDongleLiveItemType { get; set; }
        public IScaling ScalerClass { get; set; }
        public string RvdScalingClassName { get; set; }

        /// <summary>
        /// The response bytes the value is taken from.
        /// </summary>
        public byte[] RespPayload { get; set; }
        public bool DataValid { get; set; }
        public double ScaledValue { get; set; }
        public string StringValue { get; set; }

        /// <summary>
        /// Loads the text mappings of a digital item the first time they are read.
        /// </summary>
        public Func<List<LiveDataMapping>> DisplayMappingsRetrievalAction { get; set; }

        public List<LiveDataMapping> DisplayMappings
        {
            get
            {
                if (_displayMappings == null)
                {
                    _displayMappings = DisplayMappingsRetrievalAction != null ? DisplayMappingsRetrievalAction() : null;
                }
                return _displayMappings ?? new List<LiveDataMapping>();
            }
            set { _displayMappings = value; }
        }

        /// <summary>
        /// The linear scaling of Scaler and Offset, for items that name no scaling class.
        /// </summary>
        public void CreateDefaultScaling()
        {
            ScalerClass = new Scaling(this);
        }

        /// <summary>
        /// Scales RespPayload into ScaledValue (or StringValue, for a text-mapped scaling). With
        /// no payload, or a payload too short for the item, the value is marked invalid.
        /// </summary>
        public void ProcessandScaleLiveData()
        {
            if (RespPayload == null || RespPayload.Length < _dataPosition + _dataWidth)
            {
                DataValid = false;
                return;
            }
            if (ScalerClass == null)
            {
                CreateDefaultScaling();
            }
            ScaledValue = ScalerClass.scale(RespPayload);
            DataValid = true;
        }
    }
}
