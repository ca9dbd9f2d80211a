using System;
using System.Xml.Serialization;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Utilities.Conversion;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// Single Live Data Item
    /// </summary>
    [Serializable]
    public class XmlLiveDataItem
    {
        private Guid _uid;
        private string _bus;
        private string _mnemonic;
        private string _text;
        private double _min;
        private double _max;
        private string _units;
        /// <summary>
        /// Written only by the AddressRaw setter. The getter rebuilds bytes from the text form
        /// instead.
        /// </summary>
        private byte[] _address;
        private string _addressText;
        private int _dataPosition;
        private int _dataSize;
        private uint _dataMask;
        private bool _isDigital;
        private bool _isString;
        private bool _isSigned;
        private bool _isLittleEndian;
        private double _simpleScale;
        private double _simpleOffset;
        private int _decimalPlaces;
        private XmlLiveDisplayMaps _displayMappings;
        private string _complexScaleClassName;
        private string _complexScaleNameSpace;
        private string _complexScaleDll;
        /// <summary>
        /// Read from the ComplexScaleGuid attribute as an int, not a Guid.
        /// </summary>
        private int _complexScaleGuid;


        /// <summary>
        /// Required Empty Constructor
        /// </summary>
        public XmlLiveDataItem()
        {
        }

        /// <summary>
        /// Constructor to populate a live data item from the xml file
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="bus"></param>
        /// <param name="mnemonic"></param>
        /// <param name="text"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="units"></param>
        /// <param name="address"></param>
        /// <param name="dataPosition"></param>
        /// <param name="dataSize"></param>
        /// <param name="dataMask"></param>
        /// <param name="isDigital"></param>
        /// <param name="isString"></param>
        /// <param name="isSigned"></param>
        /// <param name="isLittleEndian"></param>
        /// <param name="simpleScale"></param>
        /// <param name="simpleOffset"></param>
        /// <param name="complexScale"></param>
        /// <param name="decimalPlaces"></param>
        /// <param name="displayMappings"></param>
        public XmlLiveDataItem( Guid uid, string bus, string mnemonic, string text,
            double min, double max, string units,
            byte[] address, int dataPosition, int dataSize,
            uint dataMask, bool isDigital, bool isString, bool isSigned,
            bool isLittleEndian,
            double simpleScale, double simpleOffset,
            string complexScale,
            int decimalPlaces, XmlLiveDisplayMaps displayMappings )
        {
            _uid = uid;
            _bus = bus;
            _mnemonic = mnemonic;
            _text = text;
            _min = min;
            _max = max;
            _units = units;
            // Set through the property so the hex text used for the Address attribute is filled
            // too. Address must not be null, because its Length is read.
            AddressRaw = address;
            _dataPosition = dataPosition;
            _dataSize = dataSize;
            _dataMask = dataMask;
            _isDigital = isDigital;
            _isString = isString;
            _isSigned = isSigned;
            _isLittleEndian = isLittleEndian;

            _simpleScale = simpleScale;
            _simpleOffset = simpleOffset;

            // Check for removal of null scales
            if (complexScale != null) {
                // "NULL" in any letter case is treated as no complex scale.
                ComplexScaleClassName = complexScale.ToUpper() == "NULL" ? null : complexScale;
            }
            else {
                _complexScaleClassName = null;
            }

            _decimalPlaces = decimalPlaces;
            _displayMappings = displayMappings;
        }


        /// <summary>
        /// List contains all of the Display Value mappings for STRING live data items
        /// </summary>
        [XmlElement("DisplayMappings")]
        public XmlLiveDisplayMaps DisplayMappings
        {
            get => _displayMappings;
            set => _displayMappings = value;
        }

        /// <summary>
        /// Unique Identifier given to each Live Data Item
        /// </summary>
        [XmlAttribute("UID")]
        public Guid Uid
        {
            // UID is the value RealTimeGroupItem.Uid refers to.
            get => _uid;
            set => _uid = value;
        }

        /// <summary>
        /// Gets / Sets FK_LiveItemBuses
        /// </summary>
        [XmlAttribute("System")]
        public string Bus
        {
            get => _bus;
            set => _bus = value;
        }

        /// <summary>
        /// Mnemonic Name
        /// </summary>
        [XmlAttribute("Mnemonic")]
        public string Mnemonic
        {
            get => _mnemonic;
            set => _mnemonic = value;
        }

        /// <summary>
        /// Display Text for Mnemonic
        /// </summary>
        [XmlAttribute("Text")]
        public string Text
        {
            get => _text;
            set => _text = value;
        }

        /// <summary>
        /// Minimum Value for Mnemonic
        /// </summary>
        [XmlAttribute("min")]
        public double Min
        {
            get => _min;
            set => _min = value;
        }

        /// <summary>
        /// Maximum Value for Mnemonic
        /// </summary>
        [XmlAttribute("max")]
        public double Max
        {
            get => _max;
            set => _max = value;
        }

        /// <summary>
        /// Live Data Units
        /// </summary>
        [XmlAttribute("Units")]
        public string Units
        {
            get => _units;
            set => _units = value;
        }

        /// <summary>
        /// Returns Mnemonic Address as Hex String
        /// </summary>
        [XmlAttribute("Address")]
        public string Address
        {
            get => this._addressText;
            set => this._addressText = value;
        }

        /// <summary>
        /// Returns Mnemonic Address as Byte Array
        /// </summary>
        [XmlIgnore]
        public byte[] AddressRaw
        {
            // Parsed from the Address text on every read, so it reflects the attribute loaded from
            // XML.
            get => ConvertUtil.ToByteArray(this._addressText);
            set
            {
                this._address = value;
                // Text form of the bytes, built by ConvertUtil, and the only form saved to XML.
                this._addressText = ConvertUtil.HexBytestoStr(value.Length, true, value);
            }
        }

        /// <summary>
        /// Location of incoming data bytes
        /// </summary>
        [XmlAttribute("DataPostition")]
        public int DataPosition
        {
            // The attribute name "DataPostition" is the spelling the files use. Changing it stops
            // existing files from loading this value.
            get => _dataPosition;
            set => _dataPosition = value;
        }

        /// <summary>
        /// Size of data bytes
        /// </summary>
        [XmlAttribute("DataSize")]
        public int DataSize
        {
            get => _dataSize;
            set => _dataSize = value;
        }

        /// <summary>
        /// If mnemonic require masking, details the masking
        /// </summary>
        [XmlAttribute("Mask")]
        public uint DataMask
        {
            get => _dataMask;
            set => _dataMask = value;
        }

        /// <summary>
        /// Is this a Digital item?
        /// </summary>
        [XmlAttribute("isDigital")]
        public bool IsDigital
        {
            get => _isDigital;
            set => _isDigital = value;
        }

        /// <summary>
        /// Is this a string item?
        /// requires a display value mapping
        /// </summary>
        [XmlAttribute("isString")]
        public bool IsString
        {
            get => _isString;
            set => _isString = value;
        }

        /// <summary>
        /// Is this a signed data item
        /// </summary>
        [XmlAttribute("isSigned")]
        public bool IsSigned
        {
            get => _isSigned;
            set => _isSigned = value;
        }

        /// <summary>
        /// Does this data item contain LittleEndian Data
        /// </summary>
        [XmlAttribute("isLittleEndian")]
        public bool IsLittleEndian
        {
            get => _isLittleEndian;
            set => _isLittleEndian = value;
        }

        /// <summary>
        /// Allows data to be scaled
        /// </summary>
        [XmlAttribute("SimpleScale")]
        public double SimpleScale
        {
            get => _simpleScale;
            set => _simpleScale = value;
        }

        /// <summary>
        /// Allows data to be offseted
        /// </summary>
        [XmlAttribute("SimpleOffset")]
        public double SimpleOffset
        {
            get => _simpleOffset;
            set => _simpleOffset = value;
        }

        /// <summary>
        /// Required for data that is complex and required different calculations to obtain result
        /// </summary>
        [XmlAttribute("ComplexScaleClassName")]
        public string ComplexScaleClassName
        {
            get => _complexScaleClassName;
            set => _complexScaleClassName = value;
        }

        /// <summary>
        /// dll name for the class name definition
        /// </summary>
        [XmlAttribute("ComplexScaleNameSpace")]
        public string ComplexScaleNameSpace
        {
            get => _complexScaleNameSpace;
            set => _complexScaleNameSpace = value;
        }

        [XmlAttribute("ComplexScaleDll")]
        public string ComplexScaleDll
        {
            get => _complexScaleDll;
            set => _complexScaleDll = value;
        }

        /// <summary>
        /// An int attribute read as-is from the file.
        /// </summary>
        [XmlAttribute("ComplexScaleGuid")]

        public int ComplexScaleGuid
        {
            get => _complexScaleGuid;
            set => _complexScaleGuid = value;
        }

        /// <summary>
        /// How many decimal places to display the data as
        /// </summary>
        [XmlAttribute("DecimalPlaces")]
        public int DecimalPlaces
        {
            get => _decimalPlaces;
            set => _decimalPlaces = value;
        }
    }
}
