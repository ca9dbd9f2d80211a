/*
 * Holds a fixed table of unit scalings keyed by a byte id and turns a raw value into an
 * engineering value with raw × scaler + offset. The table is a static dictionary that
 * CreateEOBDScalingList builds. ScaleValue and ScaleValueSimple build it on first use if it is
 * still null. Each entry is an instance of the same class, so the scale methods write RawValue and
 * ScaledValue back onto the shared table entry. In the table as written, unsigned entries have ids
 * 1 to 67 and signed entries have ids 129 and above.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.Scalings
{
    /// <summary>
    /// One instance is one table row, with its unit, description and limits. The scale methods are
    /// instance methods but work only on the static table, so any instance can be used to call
    /// them.
    /// </summary>
    public class EOBDScaling
    {
        #region Local_Variables
        /// <summary>
        /// Always equal to the dictionary key the entry is stored under in CreateEOBDScalingList.
        /// </summary>
        private byte _unitScalingId;
        private string _description;
        private string _unit;
        /// <summary>
        /// The value of one raw count. Many are given as float literals, so as doubles they carry
        /// float precision; for example 0.1f widens to about 0.100000001.
        /// </summary>
        private double _scaler;
        /// <summary>
        /// Added after multiplying, so it is in engineering units rather than raw counts.
        /// </summary>
        private double _offset;
        /// <summary>
        /// When true, the scale methods treat the raw value as 16-bit two's complement before
        /// multiplying; when false, the raw value is used as it is.
        /// </summary>
        private bool _signed;
        /// <summary>
        /// Together with MaxValue, this gives the range the entry can produce from a 16-bit raw
        /// value. The shown scale methods do not clamp results to this range.
        /// </summary>
        private double _minValue;
        private double _maxValue;
        /// <summary>
        /// Written by the scale methods on the shared table entry, so each call overwrites the
        /// value from the previous call for the same id.
        /// </summary>
        private double _scaledValue;
        private double _rawValue;

        /// <summary>
        /// Null until CreateEOBDScalingList runs, which is done lazily by either scale method. Each
        /// call to that method replaces the dictionary with new entries.
        /// </summary>
        public static Dictionary<byte, EOBDScaling> _eobdScalingList;
        #endregion
        #region AccessMethods

        public byte UnitScalingId
        {
            get { return _unitScalingId; }
            set { _unitScalingId = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public double Scaler
        {
            get { return _scaler; }
            set { _scaler = value; }
        }

        public double Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public bool Signed
        {
            get { return _signed; }
            set { _signed = value; }
        }

        public double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        public double ScaledValue
        {
            get { return _scaledValue; }
            set { _scaledValue = value; }
        }

        public double RawValue
        {
            get { return _rawValue; }
            set { _rawValue = value; }
        }

        #endregion
        #region Constructor
        /// <summary>
        /// The perBitScale argument becomes Scaler; ScaledValue and RawValue start at zero until a
        /// scale method runs.
        /// </summary>
        public EOBDScaling(byte id, string description, string unit, double perBitScale, double offset, bool signed, double minValue, double maxValue)
        {
            _unitScalingId = id;
            _description = description;
            _unit = unit;
            _scaler = perBitScale;
            _offset = offset;
            _signed = signed;
            _minValue = minValue;
            _maxValue = maxValue;        
        }
        #endregion

        #region Operations
        /// <summary>
        /// Looks up the entry for scaleId, stores the raw value, computes ScaledValue, and returns
        /// the shared entry itself rather than a copy.
        /// </summary>
        public EOBDScaling ScaleValue(byte scaleId, double testValue)
        {
            if (_eobdScalingList == null)
            {
                CreateEOBDScalingList();
            }
            // The Dictionary indexer throws KeyNotFoundException for an id that is not in the
            // table, such as 0, 68 or 136.
            EOBDScaling eobdScaling = _eobdScalingList[scaleId];
            eobdScaling.RawValue = testValue;
            if (!eobdScaling.Signed)
            {
                // Unsigned example: id 7 with raw 3000 gives 3000 × 0.25 + 0 = 750 RPM.
                eobdScaling.ScaledValue = testValue * eobdScaling.Scaler + eobdScaling.Offset;
            }
            else
            {
                // Signed entries take the raw value as 16-bit two's complement.
                double signedRaw = testValue > 32767 ? testValue - 65536 : testValue;
                // Signed example: id 131 with raw 65436 becomes 65436 − 65536 = −100, then −100 ×
                // 0.01 ≈ −1.00. Raw values from 0 to 32767 pass through unchanged.
                eobdScaling.ScaledValue = signedRaw * eobdScaling.Scaler + eobdScaling.Offset;
            }
            // Because the shared entry is returned, a caller that keeps it will see its
            // ScaledValue change on the next call for the same id.
            return eobdScaling;
        }
        /// <summary>
        /// First Phase scaling that KWP Pid's use
        /// </summary>
        /// <param name="scaleId"></param>
        /// <param name="testValue"></param>
        /// <returns></returns>
        public double ScaleValueSimple(byte scaleId, double testValue)
        {
            // Uses the same lookup and arithmetic as ScaleValue, including the shared-entry write,
            // but returns only the scaled number.
            if (_eobdScalingList == null)
            {
                CreateEOBDScalingList();
            }
            EOBDScaling eobdScaling = _eobdScalingList[scaleId];
            eobdScaling.RawValue = testValue;
            if (!eobdScaling.Signed)
            {
                eobdScaling.ScaledValue = testValue * eobdScaling.Scaler + eobdScaling.Offset;
            }
            else
            {
                // Values from 32768 to 65535 map to −32768 to −1; a value above 65535 is shifted
                // by 65536 only once.
                double signedRaw = testValue > 32767 ? testValue - 65536 : testValue;
                eobdScaling.ScaledValue = signedRaw * eobdScaling.Scaler + eobdScaling.Offset;
            }
            return eobdScaling.ScaledValue;
        }

        /// <summary>
        /// Builds a new dictionary and assigns it to the static field before adding entries.
        /// Dictionary.Add throws on a repeated key, so each new id must be unique.
        /// </summary>
        public static Dictionary<byte, EOBDScaling> CreateEOBDScalingList()
        {
            _eobdScalingList = new Dictionary<byte, EOBDScaling>();
            // Ids 1 to 6 are unitless raw values at decreasing resolution; each maximum is 65535 ×
            // scaler, for example 65535 × 0.1 = 6553.5 for id 2.
            _eobdScalingList.Add(1, new EOBDScaling(1, "Raw Value", "", 1.0f, 0, false, 0, 65535));
            _eobdScalingList.Add(2, new EOBDScaling(2, "Raw Value", "", 0.1f, 0, false, 0, 6553.5f));
            _eobdScalingList.Add(3, new EOBDScaling(3, "Raw Value", "", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(4, new EOBDScaling(4, "Raw Value", "", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(5, new EOBDScaling(5, "Raw Value", "", 0.00003050f, 0, false, 0, 1.9990f));
            _eobdScalingList.Add(6, new EOBDScaling(6, "Raw Value", "", 0.0003050f, 0, false, 0, 19.9980f));
            _eobdScalingList.Add(7, new EOBDScaling(7, "Rotational Frequency", "RPM", 0.25f, 0, false, 0, 16383.75f));
            _eobdScalingList.Add(8, new EOBDScaling(8, "Speed", "KM/H", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(9, new EOBDScaling(9, "Speed", "KM/H", 1, 0, false, 0, 65535));
            _eobdScalingList.Add(10, new EOBDScaling(10, "Voltage", "V", 0.000122f, 0, false, 0, 7.99f));
            _eobdScalingList.Add(11, new EOBDScaling(11, "Voltage", "V", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(12, new EOBDScaling(12, "Voltage", "V", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(13, new EOBDScaling(13, "Current", "mA", 0.00390625f, 0, false, 0, 255.996f));
            _eobdScalingList.Add(14, new EOBDScaling(14, "Current", "A", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(15, new EOBDScaling(15, "Current", "A", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(16, new EOBDScaling(16, "Time", "ms", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(17, new EOBDScaling(17, "Time", "ms", 0.1f, 0, false, 0, 6553.5f));
            _eobdScalingList.Add(18, new EOBDScaling(18, "Time", "s", 1, 0, false, 0, 65535));
            _eobdScalingList.Add(19, new EOBDScaling(19, "Resistance", "Ohm", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(20, new EOBDScaling(20, "Resistance", "kOhm", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(21, new EOBDScaling(21, "Resistance", "kOhm", 1, 0, false, 0, 65535));
            // The offset shifts the range down by 40; for example, raw 600 gives 600 × 0.1 − 40 ≈
            // 20 DegC, and raw 65535 gives the stated maximum of 6513.5.
            _eobdScalingList.Add(22, new EOBDScaling(22, "Temperature", "DegC", 0.1f, -40, false, -40, 6513.5f));
            _eobdScalingList.Add(23, new EOBDScaling(23, "Pressure(Gauge)", "kPa", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(24, new EOBDScaling(24, "Pressure(Air)", "kPa", 0.0117f, 0, false, 0, 766.76f));
            _eobdScalingList.Add(25, new EOBDScaling(25, "Pressure(Fuel)", "kPa", 0.079f, 0, false, 0, 5177.27f));
            _eobdScalingList.Add(26, new EOBDScaling(26, "Pressure(Gauge)", "kPa", 1f, 0, false, 0, 65535));
            // A scaler above 1 means each count is worth 10 kPa, so the maximum is 65535 × 10 =
            // 655350.
            _eobdScalingList.Add(27, new EOBDScaling(27, "Pressure(Diesel)", "kPa", 10f, 0, false, 0, 655350));
            _eobdScalingList.Add(28, new EOBDScaling(28, "Angle", "Degrees", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(29, new EOBDScaling(29, "Angle", "Degrees", 0.5f, 0, false, 0, 32767.5f));
            _eobdScalingList.Add(30, new EOBDScaling(30, "Equlvalence Ratio", "", 0.0000305f, 0, false, 0, 1.999f));
            _eobdScalingList.Add(31, new EOBDScaling(31, "Air/Fuel Ratio", "", 0.05f, 0, false, 0, 3276.75f));
            _eobdScalingList.Add(32, new EOBDScaling(32, "Ratio", "", 0.0039062f, 0, false, 0, 255.993f));
            _eobdScalingList.Add(33, new EOBDScaling(33, "Frequency", "mHz", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(34, new EOBDScaling(34, "Frequency", "Hz", 1f, 0, false, 0, 65535));
            // Has the same description, unit, scaler and limits as id 33, so either id gives the
            // same result.
            _eobdScalingList.Add(35, new EOBDScaling(35, "Frequency", "mHz", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(36, new EOBDScaling(36, "Counts", "count", 1f, 0, false, 0, 65535));
            _eobdScalingList.Add(37, new EOBDScaling(37, "Distance", "km", 1, 0, false, 0, 65535));
            _eobdScalingList.Add(38, new EOBDScaling(38, "Voltage Per Time", "mV/ms", 0.0001f, 0, false, 0, 6.5535f));
            _eobdScalingList.Add(39, new EOBDScaling(39, "Mass Per Time", "g/s", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(40, new EOBDScaling(40, "Mass Per Time", "g/s", 1f, 0, false, 0, 65535));
            _eobdScalingList.Add(41, new EOBDScaling(41, "Pressure Per Time", "Pa/s", 0.00025f, 0, false, 0, 16.384f));
            _eobdScalingList.Add(42, new EOBDScaling(42, "Mass Per Time", "kg/s", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(43, new EOBDScaling(43, "Switches", "", 1f, 0, false, 0, 65535));
            _eobdScalingList.Add(44, new EOBDScaling(44, "Mass Per Cylinder", "g/cyl", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(45, new EOBDScaling(45, "Mass Per Stroke", "mg/str", 0.01f, 0, false, 0, 655.35f));
            // With scaler 1 and no offset, the raw value passes through unchanged; the limits of 0
            // to 1 are not enforced by the scale methods.
            _eobdScalingList.Add(46, new EOBDScaling(46, "True/False", "", 1f, 0, false, 0, 1));
            _eobdScalingList.Add(47, new EOBDScaling(47, "Percent", "%", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(48, new EOBDScaling(48, "Percent", "%", 0.001526f, 0, false, 0, 100));
            _eobdScalingList.Add(49, new EOBDScaling(49, "Volume", "L", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(50, new EOBDScaling(50, "Length", "Inch", 0.00077470f, 0, false, 0, 50.799f));
            _eobdScalingList.Add(51, new EOBDScaling(51, "Equivalence Ratio", "LAMBDA", 0.00024414f, 0, false, 0, 15.99975f));
            _eobdScalingList.Add(52, new EOBDScaling(52, "Time", "m", 1f, 0, false, 0, 65535));
            _eobdScalingList.Add(53, new EOBDScaling(53, "Time", "s", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(54, new EOBDScaling(54, "Weight", "g", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(55, new EOBDScaling(55, "Weight", "g", 0.1f, 0, false, 0, 6553.5f));
            _eobdScalingList.Add(56, new EOBDScaling(56, "Weight", "g", 1f, 0, false, 0, 65535));
            // The raw value is unsigned with a centring offset: raw 32768 gives 32768 × 0.01 −
            // 327.68 ≈ 0, raw 0 gives −327.68, and raw 65535 gives about 327.67.
            _eobdScalingList.Add(57, new EOBDScaling(57, "Percent", "%", 0.01f, -327.68, false, -327.68f, 327.67f));
            _eobdScalingList.Add(58, new EOBDScaling(58, "Weight", "g", 0.001f, 0, false, 0, 65.535f));
            _eobdScalingList.Add(59, new EOBDScaling(59, "Weight", "g", 0.0001f, 0, false, 0, 6.5535f));
            _eobdScalingList.Add(60, new EOBDScaling(60, "Time", "mic_s", 0.1f, 0, false, 0, 6553.5f));
            _eobdScalingList.Add(61, new EOBDScaling(61, "Current", "mA", 0.01f, 0, false, 0, 655.35f));
            // The scaler is close to 2⁻¹⁴, so the maximum is 65535 × 2⁻¹⁴ = 3.99993896484375.
            _eobdScalingList.Add(62, new EOBDScaling(62, "Area", "mm_sq", 0.00006103516f, 0, false, 0, 3.99993896484375f));
            _eobdScalingList.Add(63, new EOBDScaling(63, "Volume", "L", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(64, new EOBDScaling(64, "Parts Per Million", "ppm", 1f, 0, false, 0, 65535));
            _eobdScalingList.Add(65, new EOBDScaling(65, "Current", "mA", 0.01f, 0, false, 0, 655.35f));
            _eobdScalingList.Add(66, new EOBDScaling(66, "Energy", "KJ", 0.1f, 0, false, 0, 6553.5f));
            _eobdScalingList.Add(67, new EOBDScaling(67, "Mass Per Energy", "G_WH", 0.00024414f, 0, false, 0, 15.99975f));

            // The signed section starts here; in this table every entry with an id of 128 or more
            // has Signed set to true.
            _eobdScalingList.Add(129, new EOBDScaling(129, "Raw Value", "", 1, 0, true, -32768, 32767));
            _eobdScalingList.Add(130, new EOBDScaling(130, "Raw Value", "", 0.1f, 0, true, -3276.8f, 3276.8f));
            _eobdScalingList.Add(131, new EOBDScaling(131, "Raw Value", "", 0.01f, 0, true, -327.68f, 327.68f));
            _eobdScalingList.Add(132, new EOBDScaling(132, "Raw Value", "", 0.001f, 0, true, -32.768f, 32.768f));
            _eobdScalingList.Add(133, new EOBDScaling(133, "Raw Value", "", 0.00003050f, 0, true, -0.9990f, 0.9990f));
            _eobdScalingList.Add(134, new EOBDScaling(134, "Raw Value", "", 0.0003050f, 0, true, -9.9940f, 9.994f));
            _eobdScalingList.Add(135, new EOBDScaling(135, "Parts Per Million", "ppm", 1f, 0, true, -32768, 32767));
            // These limits are written out at float precision, so they read as slightly off round
            // decimals, for example −32.768001556396484 for −32.768.
            _eobdScalingList.Add(138, new EOBDScaling(138, "Voltage", "V", 0.000122f, 0, true, -3.9976999759674072, 3.9976000785827637));
            _eobdScalingList.Add(139, new EOBDScaling(139, "Voltage", "V", 0.001f, 0, true, -32.768001556396484, 32.766998291015625));
            _eobdScalingList.Add(140, new EOBDScaling(140, "Voltage", "V", 0.01f, 0, true, -327.67999267578125, 327.6700134277344));
            _eobdScalingList.Add(141, new EOBDScaling(141, "Current", "mA", 0.003906250, 0, true, -128, 127.99600219726562));
            _eobdScalingList.Add(142, new EOBDScaling(142, "Current", "A", 0.001f, 0, true, -32.768001556396484, 32.766998291015625));
            _eobdScalingList.Add(143, new EOBDScaling(143, "Time", "mic_s", 1.0f, 0, true, -32768, 32767));
            _eobdScalingList.Add(144, new EOBDScaling(144, "Time", "s", 0.001f, 0, true, -32.768001556396484, 32.766998291015625));
            _eobdScalingList.Add(145, new EOBDScaling(145, "Time", "s", 0.1f, 0, true, -3276.8000488281250, 3276.6999511718750));
            // Example: raw 32768 is read as −32768, giving −32768 × 0.1 ≈ −3276.8 Nm, which
            // matches the minimum.
            _eobdScalingList.Add(146, new EOBDScaling(146, "Torque", "nM", 0.1f, 0, true, -3276.8000488281250, 3276.6999511718750));
            _eobdScalingList.Add(150, new EOBDScaling(150, "Temperature", "DegreesC", 0.1f, 0, true, -3276.8000488281250, 3276.6999511718750));
            _eobdScalingList.Add(151, new EOBDScaling(151, "Temperature Per Time", "DegreesC_S", 0.01f, 0, true, -327.68f, 327.67f));
            _eobdScalingList.Add(152, new EOBDScaling(152, "Mass Per Stroke", "g/str", 1.0f, 0, true, -32768, 32767));
            _eobdScalingList.Add(153, new EOBDScaling(153, "Pressure", "kPa", 0.1f, 0, true, -3276.8000488281250, 3276.6999511718750));
            _eobdScalingList.Add(156, new EOBDScaling(156, "Angle", "Degrees", 0.01f, 0, true, -327.68f, 327.67f));
            _eobdScalingList.Add(157, new EOBDScaling(157, "Angle", "Degrees", 0.5, 0, true, -16384, 16383.5));
            _eobdScalingList.Add(168, new EOBDScaling(168, "Mass Per Time", "G/S", 1.0f, 0, true, -32768, 32767));
            _eobdScalingList.Add(169, new EOBDScaling(169, "Pressure Per Time", "pa_s", 0.25f, 0, true, -8192, 8191.75));
            _eobdScalingList.Add(173, new EOBDScaling(173, "Mass Per Stroke", "mg_str", 0.010f, 0, true, -327.6799926757813, 327.67f));
            _eobdScalingList.Add(174, new EOBDScaling(174, "Mass Per Stroke", "mg_str", 0.10f, 0, true, -3276.8000488281250, 3276.6999511718750));
            _eobdScalingList.Add(175, new EOBDScaling(175, "Percent", "%", 0.01f, 0, true, -327.6799926757813, 327.67f));
            _eobdScalingList.Add(176, new EOBDScaling(176, "Percent", "%", 0.003052f, 0, true, -100.01000213623047, 100));
            // A scaler of 2 doubles the signed range: raw 32767 gives 65534, and raw 32768, read
            // as −32768, gives −65536.
            _eobdScalingList.Add(177, new EOBDScaling(177, "Voltage Per Time", "mV/s", 2, 0, true, -65536, 65534));
            // Each count is worth 10 kPa signed, so the range −32768 to 32767 becomes −327680 to
            // 327670.
            _eobdScalingList.Add(251, new EOBDScaling(251, "Pressure", "kPa", 10.0f, 0, true, -327680, 327670));
            _eobdScalingList.Add(252, new EOBDScaling(252, "Pressure", "kPa", 0.010f, 0, true, -327.6799926757813, 327.67f));
            _eobdScalingList.Add(253, new EOBDScaling(253, "Pressure", "kPa", 0.001f, 0, true, -32.768001556396484, 32.766998291015625));
            _eobdScalingList.Add(254, new EOBDScaling(254, "Pressure", "pa", 0.25f, 0, true, -8192, 8191.75));
            // The same dictionary is also stored in the static field, so callers and the scale
            // methods share one table.
            return _eobdScalingList;
        }
        #endregion

    }
}
