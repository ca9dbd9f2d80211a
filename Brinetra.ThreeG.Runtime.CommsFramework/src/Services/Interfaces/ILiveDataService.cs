/*
 * Contract for live data: one call takes the item list, the other processes the items, and both
 * return an Error.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Interfaces
{
    public interface ILiveDataService
    {
        Error InitialiseStartReadDataItems(List<LiveDataItem> dataItems);
        Error ProcessLiveDataItems();
    }
}
