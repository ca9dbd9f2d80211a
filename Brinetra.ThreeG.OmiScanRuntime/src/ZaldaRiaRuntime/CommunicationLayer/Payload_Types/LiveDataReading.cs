/*
 * Holds one live-data value as display text plus its units, either copied from another reading or
 * decoded from a message. The byte constructor reads the line index and unique id from indices 2
 * and 4, turns the remaining bytes into a string, and ConvertToValueUnitPair splits that string
 * into a value and trailing units. IsAnalogue is true exactly when units were found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class LiveDataReading
    {
        /// <summary>
        /// A message shorter than six bytes is ignored, leaving index and id at zero and value and
        /// units empty.
        /// </summary>
        private const int _minSize = 6;
        private const int _indexIdx = 2;
        private const int _uniqueIdIdx = 4;
        private const int _liveDataIdx = 6;

        private string _value = string.Empty;

        private string _units = string.Empty;

        private int _index;
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        private int _uniqueId;
        public int UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public bool IsAnalogue
        {
            get { return _units.Length > 0; }
        }

        /// <summary>
        /// Returns the same field as Index and has no setter of its own.
        /// </summary>
        public int LCDLineIdx { get { return _index; } }

        public LiveDataReading()
        {
        }

        /// <summary>
        /// A null source leaves every field at its default, so the copy is an empty reading with
        /// empty strings.
        /// </summary>
        public LiveDataReading(LiveDataReading dataReading)
        {
            if (dataReading != null)
            {
                _index = dataReading.Index;
                _uniqueId = dataReading.UniqueId;
                _value = dataReading.Value;
                _units = dataReading.Units;
            }
        }



        public LiveDataReading(List<byte> messageBytes)
        {
            if (messageBytes != null)
            {
                if (messageBytes.Count >= _minSize)
                {
                    
                    _index = ScanMath.IntFrom2ScanBytes(messageBytes, _indexIdx);
                    _uniqueId = ScanMath.IntFrom2ScanBytes(messageBytes, _uniqueIdIdx);

                    List<byte> liveDataBytes = messageBytes.GetRange(_liveDataIdx, messageBytes.Count - _liveDataIdx);
                    
                    if (liveDataBytes.Count >= 0)
                    {
                        string dataReading = ScanMath.List2String(liveDataBytes);

                        ConvertToValueUnitPair(dataReading);
                    }
                }
            }
        }

        /// <summary>
        /// Called only from the byte constructor, so _units is still empty on entry and is set only
        /// when a split succeeds.
        /// </summary>
        private void ConvertToValueUnitPair(string reading)
        {
            reading = reading.Trim();
            _value = string.Empty;

            if (!string.IsNullOrEmpty(reading))
            {
                // Text that does not start with a digit, sign, point or comma is kept whole as the
                // value with no units, for example 'OPEN'.
                if (CharIsNumeric(reading[0]))
                {
                    for (int ix = 0; ix < reading.Length; ix++)
                    {
                        char p = reading[ix];

                        // Spaces are collected along with the digits, so the value stops only at
                        // the first letter or other symbol. If every character qualifies, as in
                        // '42', the loop ends with the value '42' and no units.
                        if (CharIsNumeric(p) || p.ToString().Trim() == string.Empty)
                        {
                            _value += reading[ix].ToString();
                        }
                        else
                        {                             
                            if (_value.Length > 0)
                            {
                                if (reading.Length > ix)
                                {
                                    double testvalue;

                                    // The value is parsed and stored with the invariant culture.
                                    // For example, "12.50 kPa" gives the value
                                    // "12.5" and the units "kPa".
                                    if (double.TryParse(_value, NumberStyles.Float, CultureInfo.InvariantCulture, out testvalue))
                                    {
                                        _value = testvalue.ToString(CultureInfo.InvariantCulture);
                                        _units = reading.Substring(ix).Trim();
                                        break;
                                    }
                                    else
                                    {
                                        // A parse failure falls back to splitting on spaces.
                                        // '1,234 rpm' fails the invariant parse because of the
                                        // comma, but it splits into exactly two parts: value
                                        // '1,234' and units 'rpm'. With any other part count, the
                                        // collected text is kept as the value and the units stay
                                        // empty.
                                        string[] split = reading.Split(new char[] {' '});
                                        if (split.Length == 2)
                                        {
                                            _value = split[0].Trim();
                                            _units = split[1].Trim();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(_value))
                {
                    _value = reading;
                }
            }
        }

        private static bool CharIsNumeric(char p_chr)
        {
            // char.IsNumber also accepts non-ASCII digits and other Unicode number characters, and
            // '-' and '+' count at any position, not only at the start.
            return char.IsNumber(p_chr) || p_chr == '-' || p_chr == '.' || p_chr == ',' || p_chr == '+';
        }

        public override string ToString()
        {
            return "Lcd Line Idx: " + _index.ToString(CultureInfo.InvariantCulture)
                    + " Unique Id: " + _uniqueId.ToString(CultureInfo.InvariantCulture)
                         + " Value: " + _value + " Units: " + _units;
        }
    }
}
