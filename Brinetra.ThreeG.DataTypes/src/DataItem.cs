/*
 * Holds the common description of a control-unit data item. Each property simply reads or writes a
 * protected field, so derived classes can use the fields directly. No member here checks, converts
 * or relates its values to each other.
 */
using System;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// What every item read from or written to a control unit shares: its id and mnemonic, the
    /// request that reaches it, and where its bits sit in the response.
    /// </summary>
    public class DataItem
    {
        protected Error _errorContainer;
        protected Guid _uid;
        protected Message _request;
        protected string _mnemonic;
        protected string _shortDescription;
        protected string _units;
        protected bool _isLittleEndian;
        /// <summary>
        /// DataWidth, DataPosition and Mask are stored as given. Nothing in this class reads a
        /// response with them.
        /// </summary>
        protected int _dataWidth;
        protected int _dataPosition;
        protected uint _mask;
        /// <summary>
        /// MinValue and MaxValue are not checked against each other, so a minimum above the maximum
        /// is kept as set.
        /// </summary>
        protected double _minValue;
        protected double _maxValue;

        public Error ErrorContainer { get { return _errorContainer; } set { _errorContainer = value; } }
        public Guid UID { get { return _uid; } set { _uid = value; } }
        public Message Request { get { return _request; } set { _request = value; } }
        public string Mnemonic { get { return _mnemonic; } set { _mnemonic = value; } }
        public string ShortDescription { get { return _shortDescription; } set { _shortDescription = value; } }
        public string Units { get { return _units; } set { _units = value; } }
        public bool IsLittleEndian { get { return _isLittleEndian; } set { _isLittleEndian = value; } }
        public int DataWidth { get { return _dataWidth; } set { _dataWidth = value; } }
        public int DataPosition { get { return _dataPosition; } set { _dataPosition = value; } }
        public uint Mask { get { return _mask; } set { _mask = value; } }
        public double MinValue { get { return _minValue; } set { _minValue = value; } }
        public double MaxValue { get { return _maxValue; } set { _maxValue = value; } }
    }
}
