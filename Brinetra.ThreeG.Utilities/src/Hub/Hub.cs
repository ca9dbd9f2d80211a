namespace Brinetra.ThreeG.Utilities.Hub
{

    /// <summary>Dictionary storage for Dynamic HUB Data transfers. This implements IHubAccess Singleton Pattern and contains 
    /// no application logic.
    /// The Keys in the Dictionary are defined by HubAccessIdBase values. 
    /// These are bitwise or combined with incremental HubAccessIdBase values to give them a class base range.
    /// The application is constructed around an event model where component(s) post data events
    /// and components(s) subscribe-to listen for those data events.
    /// </summary>
    public class Hub :IHubAccess
    {
        #region Singleton
        /// <summary>Singleton instance of the Hub.</summary> 
        private static readonly Hub instance = new Hub();
 
        /// <summary> Provides access to the singleton IHubAccess Interface.
        /// </summary>
        public static IHubAccess Instance
        {
            get
            {
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Storage of the Hub data items keyed by access id
        /// </summary>
        private System.Collections.Generic.Dictionary<HubAccessId, object> _data;

        /// <summary>
        /// Constructor 
        /// </summary>
        public Hub()
        {
        }

        #region Event Handling
        /// <summary>
        /// Event indicating that there are updates to the Language data pool
        /// </summary>
        public event LanguageUpdatedEventHandler _languageUpdated;

        /// <summary>
        /// Event indicating that there are updates to the VehicleSelection data pool
        /// </summary>
        /// 
        public event VehicleSelectionUpdatedEventHandler _vehicleSelectionUpdated;

        /// <summary>
        /// Event indicating that there are updates to the VehicleDetails data pool
        /// </summary>
        public event VehicleDetailsUpdatedEventHandler _vehicleDetailsUpdated;

        /// <summary>
        /// Event indicating that there are updates to the PitComms data pool
        /// </summary>
		public event FaultAnalysisUpdatedEventHandler _faultAnalysisDetailsUpdated;
     

        /// <summary>
        /// Event indicating that there are updates to the Messages data pool
        /// </summary>
        public event MessagesUpdatedEventHandler _messagesUpdated;

        /// <summary>
        /// Event indicating that there are updates to the Application Model data pool
        /// </summary>
        public event AppModelLayerUpdatedEventHandler _appModelLayerUpdated;

        /// <summary>
        /// Event indicating that there are updates to the User data pool
        /// </summary>
        public event UserDataUpdatedEventHandler _userDataUpdated;

        /// <summary>
        /// Event indicating that there are updates to the PartsList data pool
        /// </summary>
        public event PartsListUpdatedEventHandler _partsListUpdated;
        #endregion

        #region User Methods

        protected bool _hubInitialised = false;

        /// <summary>
        /// Method enabling the Hub storage to be populated with initial start-up language selection.
        /// </summary>
        public void Initialise()
        { 
            // Calling this again does nothing, so existing data is never reset. Before the first
            // call, _data is null: GetData(id) returns null, and SetData stores nothing but still
            // raises events.
            if (!_hubInitialised)
            {
                _data = new System.Collections.Generic.Dictionary<HubAccessId, object>();
                _data.Add(HubAccessId.lbLanguageName, "English");
                _data.Add(HubAccessId.lbLanguageCultureName, "en-GB");
                _data.Add(HubAccessId.lbLanguageCultureId, (int)2057);

                _hubInitialised = true;
            }
        }

        #endregion

        #region IHubAccess Interface Methods

        /// <summary>
        /// Given an array of multiple <c>HubAccessId</c> keys, extract the current <c>HubData</c> across the entire range.
        /// </summary>
        /// <param name="ids"><c>HubAccessId[]</c> array of keys</param>
        /// <returns><c>IDictionary<HubAccessId, object></c>
        /// Hub Data <c>HubData</c> items</returns>
        public System.Collections.Generic.IDictionary<HubAccessId, object> GetData(HubAccessId[] ids)
        {
            System.Collections.Generic.IDictionary<HubAccessId, object> hd = new System.Collections.Generic.Dictionary<HubAccessId, object>();
            foreach (HubAccessId id in ids)
            {
                try 
                {   
                    object item;
                    // Ids with no stored item are left out of the result rather than mapped to
                    // null.
                    if(_data.TryGetValue(id, out item)) hd.Add(id, item);
                }
                catch ( System.Collections.Generic.KeyNotFoundException )
                {
                    // key doesn't exist, but that's ok for the data reserved for:
                    // VehicleSelection, VehicleDetails etc
                }
            }

            return hd;
        }

        /// <summary>
        /// Method to return the data item for the specified access id. 
        /// If an data item has not been specified with the access id, then null will be returned.
        /// </summary>
        /// <param name="id">The id used to access the data for</param>
        /// <returns>
        /// Data Object. If no object is stored with the request access id, null is returned.
        /// </returns>
        public object GetData(HubAccessId id)
        {
            try
            {
                if (_data.ContainsKey(id))
                    return _data[id];
                return null;
            }
            catch
            {
                //id not in Hub
                return null;
            }
        }

        /// <summary>
        /// Copies the contents of a dictionary containing access ids and updated data to the current Hub. Raises event 
        /// based on data groupings.
        /// </summary>
        /// <param name="newData">A dictionary of access ids to data objects</param>
        public void SetData(System.Collections.Generic.IDictionary<HubAccessId, object> newData)
        {
            // make local child dictionaries of the data    
            System.Collections.Generic.IDictionary<HubAccessId, object> hdLanguage = new System.Collections.Generic.Dictionary<HubAccessId, object>();
            System.Collections.Generic.IDictionary<HubAccessId, object> hdVehicleSelection = new System.Collections.Generic.Dictionary<HubAccessId, object>();
            System.Collections.Generic.IDictionary<HubAccessId, object> hdVehicleDetails = new System.Collections.Generic.Dictionary<HubAccessId, object>();
            System.Collections.Generic.IDictionary<HubAccessId, object> hdPitComms = new System.Collections.Generic.Dictionary<HubAccessId, object>();
            System.Collections.Generic.IDictionary<HubAccessId, object> hdMessages = new System.Collections.Generic.Dictionary<HubAccessId, object>();
            System.Collections.Generic.IDictionary<HubAccessId, object> hdAppModel = new System.Collections.Generic.Dictionary<HubAccessId, object>();
            System.Collections.Generic.IDictionary<HubAccessId, object> hdUser = new System.Collections.Generic.Dictionary<HubAccessId, object>();
            System.Collections.Generic.IDictionary<HubAccessId, object> hdPartsList = new System.Collections.Generic.Dictionary<HubAccessId, object>();

            // Build local child dictionaries of data from the complete data
            foreach (HubAccessId key in newData.Keys)
            {
                try
                {
                    // update the class dictionary for _data items only. If key doesn't exist, then add new.
                    if (_data != null)
                    {
                        object item;
                        if (_data.TryGetValue(key, out item))
                        {

                            // do they have different data in there and are they same type?
                            if (item == null || newData[key] == null)
                            {
                                _data[key] = newData[key];
                            }
                            else if (newData[key].GetType() != item.GetType())
                            {
                                // do not update this item if thay are not of the same time
                            }
                            else if ((_data[key] != newData[key]) || ((int)key&0xE000) >0)
                            {
                                // Type 'string' is easier to compare like this than using Equals.
                                _data[key] = newData[key];
                            }
                            else
                            {
                                // Data has not changed for this key.
                                continue;
                            }
                        }
                        else
                        {
                            _data.Add(key, newData[key]);
                        }
                    }

                    // The masked key selects the event group. A key matching no case is still
                    // stored but raises no event.
                    switch (key & HubAccessId.BaseMask)
                    {
                        case HubAccessId.lbLanguageBase:
                        case HubAccessId.lbLanguageCultureInfo:
                            hdLanguage.Add(key, newData[key]);
                            break;

                        case HubAccessId.vsVehicleSelectionBase:
                            hdVehicleSelection.Add(key, newData[key]);
                            break;

                        case HubAccessId.vdVehicleDetailsBase:
                            hdVehicleDetails.Add(key, newData[key]);
                            break;

                        case HubAccessId.faFaultAnalysisBase:
                            hdPitComms.Add(key, newData[key]);
                            break;

                        case HubAccessId.msgMessageBase:
                            hdMessages.Add(key, newData[key]);
                            break;

                        case HubAccessId.apAppModelBase:
                            hdAppModel.Add(key, newData[key]);
                            break;

                        case HubAccessId.usrUserBase:
                            hdUser.Add(key, newData[key]);
                            break;

                        case HubAccessId.paPartsListBase:
                            hdPartsList.Add(key, newData[key]);
                            break;
                    }
                }
                catch
                {
                    // caused by attempt to add key where key exists. Shouldn't happen because check was made before Add.
                }
            }

            // Call respective Data Event for each data grouping
            if (hdLanguage.Keys.Count > 0)
                LanguageUpdated(hdLanguage);

            if (hdVehicleSelection.Keys.Count > 0)
                VehicleSelectionUpdated(hdVehicleSelection);

            if (hdVehicleDetails.Keys.Count > 0)
                VehicleDetailsUpdated(hdVehicleDetails);

            if (hdPitComms.Keys.Count > 0)
                FaultAnalysisDetailsUpdated(hdPitComms);

            if (hdMessages.Keys.Count > 0)
                MessagesUpdated(hdMessages);

            if (hdAppModel.Keys.Count > 0)
                AppModelLayerUpdated(hdAppModel);

            if (hdUser.Keys.Count > 0)
                UserDataUpdated(hdUser);

            if (hdPartsList.Keys.Count > 0)
                PartsListUpdated(hdPartsList);
        }
        #endregion  

        #region Private Methods

        /// <summary>
        /// Method to handle the issue of language updated data notifications
        /// </summary>
        /// <param name="languageData">A collection of keys and language data objects</param>
        private void LanguageUpdated(System.Collections.Generic.IDictionary<HubAccessId, object> languageData)
        {
            // Subscribers receive only the changed keys of this group, in the dictionary built by
            // SetData.
            HubUpdateEventArgs hd = new HubUpdateEventArgs(languageData);
            if (_languageUpdated != null)
            {
                //tell all subscribers of the language updated event that an update has occurred
                _languageUpdated(this, hd);
            }
        }

        /// <summary>
        /// Method to handle the issue of VehicleSelection updated data notifications
        /// </summary>
        /// <param name="vehicleSelectionData">A collection of keys and peripheral data objects</param>
        private void VehicleSelectionUpdated(System.Collections.Generic.IDictionary<HubAccessId, object> vehicleSelectionData)
        {
            HubUpdateEventArgs hd = new HubUpdateEventArgs(vehicleSelectionData);
            if (_vehicleSelectionUpdated != null)
            {
                // Just inform all other applications that the Vehicle Selection has been updated.
                _vehicleSelectionUpdated(this, hd);
            }
        }


        /// <summary>
        /// Method to handle the issue of VehicleDetails data notifications
        /// </summary>
        /// <param name="vehicleDetailsData">A collection of keys and vehicle detail data objects</param>
        private void VehicleDetailsUpdated(System.Collections.Generic.IDictionary<HubAccessId, object> vehicleDetailsData)
        {
            HubUpdateEventArgs hd = new HubUpdateEventArgs(vehicleDetailsData);
            if (_vehicleDetailsUpdated != null)
            {
                _vehicleDetailsUpdated(this, hd);
            }
        }

        /// <summary>
        /// Method to handle the issue of fault analysis data notifications
        /// </summary>
        /// <param name="vehicleDetailsData">A collection of keys and vehicle detail data objects</param>
        private void FaultAnalysisDetailsUpdated(System.Collections.Generic.IDictionary<HubAccessId, object> vehicleDetailsData)
        {
            HubUpdateEventArgs hd = new HubUpdateEventArgs(vehicleDetailsData);
            if (_faultAnalysisDetailsUpdated != null)
                _faultAnalysisDetailsUpdated(this, hd);
        }

        /// <summary>
        /// Method to handle the issue of message updated data notifications
        /// </summary>
        /// <param name="messageData">A collection of keys and message data objects</param>
        private void MessagesUpdated(System.Collections.Generic.IDictionary<HubAccessId, object> messageData)
        {
            HubUpdateEventArgs hd = new HubUpdateEventArgs(messageData);
            if (_messagesUpdated != null)
            {
                // Just inform all other applications that the Vehicle Message has been generated.
                _messagesUpdated(this, hd);
            }
        }

        /// <summary>
        /// Method to handle the issue of AppModelLayer data notifications
        /// </summary>
        /// <param name="appModelLayerData">A collection of keys and AppModelLayerData objects</param>
        private void AppModelLayerUpdated(System.Collections.Generic.IDictionary<HubAccessId, object> appModelLayerData)
        {
            HubUpdateEventArgs hd = new HubUpdateEventArgs(appModelLayerData);
            if (_appModelLayerUpdated != null)
            {
                //tell all subscribers of the data updated event that
                //user log on updates have occured
                _appModelLayerUpdated(this, hd);
            }
        }

        /// <summary>
        /// Method to handle the issue of user data notifications
        /// </summary>
        /// <param name="userData">A collection of keys and User data objects</param>
        private void UserDataUpdated(System.Collections.Generic.IDictionary<HubAccessId, object> userData)
        {
            HubUpdateEventArgs hd = new HubUpdateEventArgs(userData);
            if (_userDataUpdated != null)
            {
                _userDataUpdated(this, hd);
            }
        }



        /// <summary>
        /// Partslist data
        /// </summary>
        /// <param name="partsData"></param>
        private void PartsListUpdated(System.Collections.Generic.IDictionary<HubAccessId, object> partsData)
        {
            HubUpdateEventArgs hd = new HubUpdateEventArgs(partsData);
            if (_partsListUpdated != null)
            {
                _partsListUpdated(this, hd);
            }
        }
        #endregion
    }
}
