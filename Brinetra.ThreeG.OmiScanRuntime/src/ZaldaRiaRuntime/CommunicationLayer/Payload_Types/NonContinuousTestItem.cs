/*
 * Decodes one non-continuous test result message of exactly ten bytes into an index, component id,
 * live value, specified limit, limit kind and status. Any other length leaves all of them at their
 * defaults.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class NonContinuousTestItem
    {
        /// <summary>
        /// Index values that mark the first and the last message of a list (the values are not given by the code).
        /// </summary>
        public enum ItemType
        {
            StartOfListItems = 0x00,
            EndOfListItems = 0xFF
        }

        /// <summary>
        /// Offsets 4 and 6 each start a 16-bit read through ScanMath.GetInt16, which is why the
        /// single-byte limit and status sit at 8 and 9.
        /// </summary>
        private const int _size = 10;

        private const int _indexIdx = 2;
        private const int _obdComponentIdIdx = 3;
        private const int _liveValueIdx = 4;
        private const int _specifiedLimitIdx = 6;
        private const int _limitIdx = 8;
        private const int _statusIdx = 9;

        private int _index;
        private int _obdComponentId;
        private int _liveValue;
        private int _specifiedLimit;

        /// <summary>
        /// Both enums are cast from raw bytes without a range check, so a byte with no named member
        /// is kept as an unnamed enum value.
        /// </summary>
        private NonContinousLimit _limit;
        private NonContinuousStatus _status;

        public int Index
        {
            get { return _index; }
        }
        public int OBDComponentId
        {
            get { return _obdComponentId; }
        }
        public int LiveValue
        {
            get { return _liveValue; }
        }
        public int SpecifiedLimit
        {
            get { return _specifiedLimit; }
        }
        public NonContinousLimit Limit
        {
            get { return _limit; }
        }
        public NonContinuousStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// All fields are read-only through their properties and are set only here, so an item
        /// never changes after construction.
        /// </summary>
        public NonContinuousTestItem(List<byte> messageBytes)
        {
            if (messageBytes.Count == _size)
            {
                _index = messageBytes[_indexIdx];

                _obdComponentId = messageBytes[_obdComponentIdIdx];

                _liveValue = ScanMath.GetInt16(messageBytes, _liveValueIdx);

                _specifiedLimit = ScanMath.GetInt16(messageBytes, _specifiedLimitIdx);

                _status = (NonContinuousStatus)messageBytes[_statusIdx];

                _limit = (NonContinousLimit)messageBytes[_limitIdx];
            }
        }
    }
}
