/*
 * Pairs an integer Value with an Id starting at Guid.Empty and a Text starting as a new TextData.
 */
using System;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class DTCParamData
    {
        // Fields
        public int Value;
        public Guid Id;
        public TextData Text;
        public DTCParamData()
        {
            this.Id = Guid.Empty;
            this.Text= new TextData();
        }
    }
}
