/*
 * Holds a group mnemonic and member Guids kept sorted by integer key.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;


namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class EcuGroup
    {
        public Guid Id = Guid.Empty;

        public string Mnemonic;

        public SortedList<int, Guid> ecuList;

        public EcuGroup()
        {
            // Built in the constructor so ecuList is never null on a new instance.
            ecuList = new SortedList<int, Guid>();
        }
    }
}
