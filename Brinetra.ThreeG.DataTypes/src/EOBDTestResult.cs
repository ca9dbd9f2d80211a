using System;
using System.Globalization;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// One result of an EOBD test: the raw test value and limits with the scaling that turns them
    /// into the values shown.
    /// </summary>
    public class EOBDTestResult
    {
        public int MonitorId { get; set; }
        public int TestId { get; set; }
        public string TestIdDescription { get; set; }
        public byte UnitAndScale { get; set; }
        public ushort TestValue { get; set; }
        public ushort MinTestLimit { get; set; }
        public ushort MaxTestLimit { get; set; }
        public double Scaler { get; set; } = 1;
        public double Offset { get; set; }
        public string Units { get; set; }
        public bool Signed { get; set; }

        public string GetTestValueDisplayString()
        {
            return Display(TestValue);
        }

        public string GetMinTestLimitDisplayString()
        {
            return Display(MinTestLimit);
        }

        public string GetMaxTestLimitDisplayString()
        {
            return Display(MaxTestLimit);
        }

        /// <summary>
        /// Reads the raw value as two's complement when Signed, then applies Scaler and Offset.
        /// </summary>
        private string Display(ushort raw)
        {
            double value = (Signed ? (short)raw : raw) * Scaler + Offset;
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return string.Format("{0} {1} [{2} .. {3}] {4}", TestIdDescription, GetTestValueDisplayString(),
                GetMinTestLimitDisplayString(), GetMaxTestLimitDisplayString(), Units);
        }
    }
}
