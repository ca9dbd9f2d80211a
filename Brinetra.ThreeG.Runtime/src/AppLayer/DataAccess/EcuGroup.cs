using System;
using System.Collections.Generic;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class EcuGroup
    {      
        public EcuGroup()
        {
            this.Id = Guid.Empty;
            // SortedList keeps its int keys ordered and unique; adding a duplicate key throws.
            this.ecuList = new SortedList<int, Guid>();
        }

        public Guid Id;

        /// <summary>
        /// The list of ecus that belong to this group
        /// </summary>
        public SortedList<int, Guid> ecuList;

        /// <summary>
        /// The ecuGroup mnemonic
        /// </summary>
        public string Mnemonic;
    }
}
