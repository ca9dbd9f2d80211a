using System;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// The request structure of a force data item as the data gives it: its raw text and the
    /// child requests it is built from.
    /// </summary>
    public class ReqData
    {
        protected Guid id;

        public Guid Id { get { return id; } set { id = value; } }
        public string Raw { get; set; }
        public ReqData[] Children { get; set; }
    }
}
