namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// An EOBD test (mode $05 oxygen sensor or mode $06 on-board monitor) and the results read for
    /// it.
    /// </summary>
    public class EOBDTestItem : TestItem
    {
        public EOBDTestItem(int id, int testId, Message request, string mnemonic, string shortDescription, string longDescription, string units, SystemTestStatus status)
            : base(id, testId, request, mnemonic, shortDescription, longDescription, units, status)
        {
            Scaling = 1;
        }

        /// <summary>
        /// An oxygen sensor test, whose results all take the one scaling and units given here.
        /// </summary>
        public EOBDTestItem(int id, int testId, Message request, string description, float scaling, string units, SystemTestStatus status)
            : base(id, testId, request, string.Empty, description, description, units, status)
        {
            Scaling = scaling;
        }

        public double Scaling { get; set; }
        public EOBDTestResult[] EOBDTestResults { get; set; } = new EOBDTestResult[0];
    }
}
