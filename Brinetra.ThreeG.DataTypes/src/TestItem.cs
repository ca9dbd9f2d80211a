using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// One test a control unit can run or report, with the request that reads its result and the
    /// error met reading it.
    /// </summary>
    public class TestItem
    {
        public TestItem()
        {
        }

        public TestItem(int id, int testId, Message request, string mnemonic, string shortDescription, string longDescription, string units, SystemTestStatus status)
        {
            Id = id;
            TestId = testId;
            Request = request;
            Mnemonic = mnemonic;
            ShortDescription = shortDescription;
            LongDescription = longDescription;
            Units = units;
            Status = status;
        }

        public int Id { get; set; }
        public int TestId { get; set; }
        public Message Request { get; set; }
        public string Mnemonic { get; set; }
        public string ShortDescription { get; set; }
        public string LongDescription { get; set; }
        public string Units { get; set; }
        public SystemTestStatus Status { get; set; }
        public Error ErrorRecord { get; set; }
    }
}
