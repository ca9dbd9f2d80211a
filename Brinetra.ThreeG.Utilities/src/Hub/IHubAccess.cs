namespace Brinetra.ThreeG.Utilities.Hub
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface defines the common act of all the data buffers that
    /// make up the application models hub.
    /// </summary>
    public interface IHubAccess
    {
        /// <summary>
        /// One update event per data group, matching the group bases in HubAccessId.
        /// </summary>
        event LanguageUpdatedEventHandler _languageUpdated;
        event VehicleSelectionUpdatedEventHandler _vehicleSelectionUpdated;
        event VehicleDetailsUpdatedEventHandler _vehicleDetailsUpdated;
        event FaultAnalysisUpdatedEventHandler _faultAnalysisDetailsUpdated;
        event MessagesUpdatedEventHandler _messagesUpdated;
        event AppModelLayerUpdatedEventHandler _appModelLayerUpdated;
        event UserDataUpdatedEventHandler _userDataUpdated;
        event PartsListUpdatedEventHandler _partsListUpdated;

        /// <summary>
        /// Handles any initialisation that the hub object requires after construction.
        /// </summary>
        void Initialise();

        /// <summary>
        /// Returns the data that is associated with the specified hub access id.
        /// </summary>
        /// <param name="id">The hub id.</param>
        /// <returns>the data that was stored with that id.</returns>
        object GetData(HubAccessId id);

        /// <summary>
        /// Returns the data that is associated with the specified array of hub access ids.
        /// </summary>
        /// <param name="ids">An array of hub ids to be stored</param>
        /// <returns>An dictionary of propertyId and it's value.</returns>
        IDictionary<HubAccessId, object> GetData(HubAccessId[] ids);

        /// <summary>
        /// Stores the specified data using it's hub access id.  If the hub access id exists, it's data is replaced, otherwise
        /// the id and data are added to the hub.
        /// </summary>
        /// <param name="data">A dictionary of propertyids and the associated collection of values to sore against them.</param>
        void SetData(IDictionary<HubAccessId, object> data);
    }
}
