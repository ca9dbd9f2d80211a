/*
 * Presents two vehicle-selection models, a 3G one and an H8 one, as a single
 * IVehicleSelectionModel. The constructor subscribes to every event of both children and re-raises
 * each one with the composite as sender, so listeners see a single source. The _currentModel field
 * decides routing. Once a menu or list item from one source is chosen, most calls go to that child
 * alone. With no current model, the menu, cable and connector lists are merged from both children,
 * and lifecycle calls go to both. SetCurrentAppModelLayer is the one place that changes the
 * current model, and it also publishes the choice to the shared hub.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase;
using System.Collections;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    public class CompositeVehicleSelectionModel : IVehicleSelectionModel
    {
        #region Feedback Events
        /// <summary>
        /// Event registers function to call on AppLayerCancelFeedbackEvent.
        /// </summary>
        public event EventHandler<EventArgs> AppLayerCancelFeedbackEvent;

        /// <summary>
        /// Event registers function to call on AppLayerFeedbackEvent.
        /// </summary>
        public event EventHandler<FeedbackEventArgs> AppLayerFeedbackEvent;

        /// <summary>
        /// Event registers function to call on AppLayerAvailableECUsEvent.
        /// </summary>
        public event EventHandler<AvailableECUsEventArgs> AppLayerAvailableECUsEvent
        {
            // Handlers passed to this add accessor are discarded, so nothing is stored and this
            // class never raises the event; subscribing has no effect.
            add
            {
            }
            // Removing is likewise a no-op, matching the add accessor that never stores a handler.
            remove
            {
            }
        }
        #endregion Feedback Events

        #region Tab events
        /// <summary>
        /// Event registers function to call on DisableAttachedTab.
        /// </summary>
        public event EventHandler<EventArgs> DisableAttachedTab;

        /// <summary>
        /// Event registers function to call on EnableAttachedTab.
        /// </summary>
        public event EventHandler<EventArgs> EnableAttachedTab;
        #endregion Tab events

        #region ModelState
        /// <summary>
        /// Event registers function to call on ModelStateChanged.
        /// </summary>
        public event EventHandler<EventArgs> ModelStateChanged;

        /// <summary>
        /// Event registers function to call on ModelReset.
        /// </summary>
        public event EventHandler<EventArgs> ModelReset;
        #endregion ModelState

        #region Error Events
        /// <summary>
        /// Event registers function to call on when ErrorEvent.
        /// </summary>
        public event EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs> ErrorEvent;
        #endregion Events

        #region Menu
        /// <summary>
        /// Event registers function to call on ListReceived.
        /// </summary>
        public event EventHandler<ListReceivedEventArgs> ListReceived;
        #endregion Menu

        #region Ecu
        /// <summary>
        /// Event registers function to call on AppScreenModeChanged.
        /// </summary>
        public event EventHandler<AppScreenModeEventArgs> AppScreenModeChanged;

        /// <summary>
        /// Event registers function to call on EcuDeselected.
        /// </summary>
        public event EventHandler<EventArgs> EcuDeselected;

        /// <summary>
        /// Event registers function to call on EcuSelected.
        /// </summary>
        public event EventHandler<EventArgs> EcuSelected;
        #endregion Ecu

        #region Language
        /// <summary>
        /// Event registers function to call when the menu state has changed.
        /// </summary>
        public event EventHandler<EventArgs> _menuStateChanged;

        /// <summary>
        /// Event registers function to call when the Cables are Updated.
        /// </summary>
        public event EventHandler<EventArgs> CablesUpdated;

        /// <summary>
        /// Event registers function to call when the Connector Locations Has been updated.
        /// </summary>
        public event EventHandler<EventArgs> ConnectorLocationsUpdated;

        /// <summary>
        /// Event registers function to call on _requestLanguageConfiguration.
        /// </summary>
        public event EventHandler<FeedbackEventLanguageConfig> _requestLanguageConfiguration;

        /// <summary>
        /// Event registers function to call on _startLanguageConfiguration.
        /// </summary>
        public event EventHandler<FeedbackEventLanguageConfig> _startLanguageConfiguration;
        #endregion Language

        /// <summary>
        /// Child model for 3G data. It is the fallback for several merged-mode answers such as
        /// HistoryList, SystemShutdown and CableDataRequired.
        /// </summary>
        private VehicleSelectionModel         _threeGVehicleSelectionModel            = new VehicleSelectionModel();
        /// <summary>
        /// Child model for H8 data. Language requests and start-language setup go only to this
        /// child.
        /// </summary>
        private VehicleSelectionModelH8       _h8VehicleSelectionModel                = new VehicleSelectionModelH8();
        /// <summary>
        /// Shared hub instance. SetCurrentAppModelLayer writes the active layer into it under
        /// HubAccessId.CurrentModelType.
        /// </summary>
        private IHubAccess                    _hub                                    = Hub.Instance;

        /// <summary>
        /// The child that receives routed calls, or null while no source is chosen. Null means
        /// merged mode: menu, cable and connector lists combine both children, and CanGoDown and
        /// CanResetMenu report true.
        /// </summary>
        private IVehicleSelectionModel        _currentModel                           = null;
        /// <summary>
        /// Number of upcoming _menuStateChanged notifications from either child to swallow.
        /// Selecting an item present in both sources sets it to 1, so the two child selections
        /// announce only one menu change. Selecting a single-source item clears it.
        /// </summary>
        private int                           _menuStateChangedIgnoreCount            = 0;

        /// <summary>
        /// Builds both children and wires every child event to a forwarding handler. The handlers
        /// are attached to the instances assigned here, so these are the children that all later
        /// calls use.
        /// </summary>
        public CompositeVehicleSelectionModel()
        {
            this._threeGVehicleSelectionModel = new VehicleSelectionModel();
            this._h8VehicleSelectionModel     = new VehicleSelectionModelH8();

            // 3G subscriptions. Each handler re-raises the matching composite event with this
            // composite as sender. Only the ListReceived and _menuStateChanged handlers add extra
            // logic.
            this._threeGVehicleSelectionModel.ModelReset                            += _threeGVehicleSelectionModel_ModelReset;
            this._threeGVehicleSelectionModel.ModelStateChanged                     += _threeGVehicleSelectionModel_ModelStateChanged;
            this._threeGVehicleSelectionModel._menuStateChanged                     += _threeGVehicleSelectionModel__menuStateChanged;
            this._threeGVehicleSelectionModel.ListReceived                          += _threeGVehicleSelectionModel_ListReceived;
            this._threeGVehicleSelectionModel.AppLayerFeedbackEvent                 += _threeGVehicleSelectionModel_AppLayerFeedbackEvent;
            this._threeGVehicleSelectionModel.AppLayerCancelFeedbackEvent           += _threeGVehicleSelectionModel_AppLayerCancelFeedbackEvent;
            this._threeGVehicleSelectionModel.AppScreenModeChanged                  += _threeGVehicleSelectionModel_AppScreenModeChanged;
            this._threeGVehicleSelectionModel.CablesUpdated                         += _threeGVehicleSelectionModel_CablesUpdated;
            this._threeGVehicleSelectionModel.ConnectorLocationsUpdated             += _threeGVehicleSelectionModel_ConnectorLocationsUpdated;
            this._threeGVehicleSelectionModel.EnableAttachedTab                     += _threeGVehicleSelectionModel_EnableAttachedTab;
            this._threeGVehicleSelectionModel.DisableAttachedTab                    += _threeGVehicleSelectionModel_DisableAttachedTab;
            this._threeGVehicleSelectionModel.EcuSelected                           += _threeGVehicleSelectionModel_EcuSelected;
            this._threeGVehicleSelectionModel.EcuDeselected                         += _threeGVehicleSelectionModel_EcuDeselected;
            this._threeGVehicleSelectionModel.ErrorEvent                            += _threeGVehicleSelectionModel_ErrorEvent;
            this._threeGVehicleSelectionModel._requestLanguageConfiguration         += _threeGVehicleSelectionModel__requestLanguageConfiguration;
            this._threeGVehicleSelectionModel._startLanguageConfiguration           += _threeGVehicleSelectionModel__startLanguageConfiguration;

            // H8 subscriptions mirror the 3G ones. The H8 ListReceived handler also checks which
            // child is current before forwarding.
            this._h8VehicleSelectionModel.ModelReset                                += _h8VehicleSelectionModel_ModelReset;
            this._h8VehicleSelectionModel.ModelStateChanged                         += _h8VehicleSelectionModel_ModelStateChanged;
            this._h8VehicleSelectionModel._menuStateChanged                         += _h8VehicleSelectionModel__menuStateChanged;
            this._h8VehicleSelectionModel.ListReceived                              += _h8VehicleSelectionModel_ListReceived;
            this._h8VehicleSelectionModel.AppLayerFeedbackEvent                     += _h8VehicleSelectionModel_AppLayerFeedbackEvent;
            this._h8VehicleSelectionModel.AppLayerCancelFeedbackEvent               += _h8VehicleSelectionModel_AppLayerCancelFeedbackEvent;
            this._h8VehicleSelectionModel.AppScreenModeChanged                      += _h8VehicleSelectionModel_AppScreenModeChanged;
            this._h8VehicleSelectionModel.CablesUpdated                             += _h8VehicleSelectionModel_CablesUpdated;
            this._h8VehicleSelectionModel.ConnectorLocationsUpdated                 += _h8VehicleSelectionModel_ConnectorLocationsUpdated;
            this._h8VehicleSelectionModel.EnableAttachedTab                         += _h8VehicleSelectionModel_EnableAttachedTab;
            this._h8VehicleSelectionModel.DisableAttachedTab                        += _h8VehicleSelectionModel_DisableAttachedTab;
            this._h8VehicleSelectionModel.EcuSelected                               += _h8VehicleSelectionModel_EcuSelected;
            this._h8VehicleSelectionModel.EcuDeselected                             += _h8VehicleSelectionModel_EcuDeselected;
            this._h8VehicleSelectionModel.ErrorEvent                                += _h8VehicleSelectionModel_ErrorEvent;
            this._h8VehicleSelectionModel._requestLanguageConfiguration             += _h8VehicleSelectionModel__requestLanguageConfiguration;
            this._h8VehicleSelectionModel._startLanguageConfiguration               += _h8VehicleSelectionModel__startLanguageConfiguration; 
        }

        /// <summary>
        /// Switches routing to the requested child and always publishes modelLayer to the hub. Enum
        /// values not handled below still get published, but they leave _currentModel unchanged.
        /// MenuItemSelected, ListItemSelected, MenuReset, MenuUpSelected and Dispose all change the
        /// current model only through this method.
        /// </summary>
        private void SetCurrentAppModelLayer(AppModelLayer modelLayer)
        {
            switch (modelLayer)
            {
                case AppModelLayer.H8:
                this._currentModel                             = this._h8VehicleSelectionModel;
                break;

                case AppModelLayer.ThreeG:
                this._currentModel                             = this._threeGVehicleSelectionModel;
                break;

                case AppModelLayer.None:
                this._currentModel                             = null;
                break;
            }

            // A fresh dictionary is sent on each call, holding only the CurrentModelType entry.
            IDictionary<HubAccessId, Object> dictValues        = new Dictionary<HubAccessId, Object>();
            dictValues.Add(HubAccessId.CurrentModelType, modelLayer);
            this._hub.SetData(dictValues);

        }

        /// <summary>
        /// Forwarded regardless of which child is current. The handlers for ModelReset, ErrorEvent,
        /// the tab, ECU, cable, connector, feedback, screen-mode and language events follow the
        /// same pattern: check for subscribers, then re-raise with the composite as sender.
        /// </summary>
        private void _threeGVehicleSelectionModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (this.ModelStateChanged != null)
            {
                this.ModelStateChanged(this, e);
            }
        }
        private void _h8VehicleSelectionModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (this.ModelStateChanged != null)
            {
                this.ModelStateChanged(this, e);
            }
        }

        private void _threeGVehicleSelectionModel_ModelReset(object sender, EventArgs e)
        {
            if (this.ModelReset != null)
            {
                this.ModelReset(this, e);
            }
        }

        private void _h8VehicleSelectionModel_ModelReset(object sender, EventArgs e)
        {
            if (this.ModelReset != null)
            {
                this.ModelReset(this, e);
            }
        }

        /// <summary>
        /// 3G lists are forwarded whatever the current model is, unlike H8 lists below. The sort
        /// runs only when someone is subscribed. It reorders e.ListItems in place, so any other
        /// holder of that list object sees the new order as well.
        /// </summary>
        private void _threeGVehicleSelectionModel_ListReceived(object sender, ListReceivedEventArgs e)
        {
            if (this.ListReceived != null)
            {
                // Order list elements by MenuItemDisplayOrder
                e.ListItems.Sort(MenuItem3GDisplayOrderComparison);

                this.ListReceived(this, e);
            }
        }
        
        /// <summary>
        /// H8 lists reach ListReceived only while H8 is the current model. In merged mode the list
        /// is not passed on; _menuStateChanged is raised instead, so listeners re-read the merged
        /// MenuItems. While 3G is current, the H8 list is dropped.
        /// </summary>
        private void _h8VehicleSelectionModel_ListReceived(object sender, ListReceivedEventArgs e)
        {
            if (this._currentModel == this._h8VehicleSelectionModel)
            {
                if (this.ListReceived != null)
                {
                    // Order list elements by MenuItemDisplayOrder
                    e.ListItems.Sort(MenuItem3GDisplayOrderComparison);

                    this.ListReceived(this, e);
                }
            }
            else if(this._currentModel == null)
            {
                if (this._menuStateChanged != null)
                {
                    // Sent with a new empty EventArgs rather than e, since the list itself is not
                    // forwarded in merged mode.
                    this._menuStateChanged(this, new EventArgs());
                }
            }
        }

        private void _threeGVehicleSelectionModel_ErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
            if (this.ErrorEvent != null)
            {
                this.ErrorEvent(this, e);
            }
        }

        private void _h8VehicleSelectionModel_ErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
            if (this.ErrorEvent != null)
            {
                this.ErrorEvent(this, e);
            }
        }

        #region Tab events
        private void _threeGVehicleSelectionModel_EnableAttachedTab(object sender, EventArgs e)
        {
            if (this.EnableAttachedTab != null)
            {
                this.EnableAttachedTab(this, e);
            }
        }
        private void _h8VehicleSelectionModel_EnableAttachedTab(object sender, EventArgs e)
        {
            if (this.EnableAttachedTab != null)
            {
                this.EnableAttachedTab(this, e);
            }
        }

        private void _threeGVehicleSelectionModel_DisableAttachedTab(object sender, EventArgs e)
        {
            if (this.DisableAttachedTab != null)
            {
                this.DisableAttachedTab(this, e);
            }
        }
        private void _h8VehicleSelectionModel_DisableAttachedTab(object sender, EventArgs e)
        {
            if (this.DisableAttachedTab != null)
            {
                this.DisableAttachedTab(this, e);
            }
        }

        #endregion Tab events

        #region ECU
        private void _threeGVehicleSelectionModel_EcuSelected(object sender, EventArgs e)
        {
            if (this.EcuSelected != null)
            {
                this.EcuSelected(this, e);
            }
        }

        private void _h8VehicleSelectionModel_EcuSelected(object sender, EventArgs e)
        {
            if (this.EcuSelected != null)
            {
                this.EcuSelected(this, e);
            }
        }

        private void _threeGVehicleSelectionModel_EcuDeselected(object sender, EventArgs e)
        {
            if (this.EcuDeselected != null)
            {
                this.EcuDeselected(this, e);
            }
        }

        private void _h8VehicleSelectionModel_EcuDeselected(object sender, EventArgs e)
        {
            if (this.EcuDeselected != null)
            {
                this.EcuDeselected(this, e);
            }
        }
        #endregion ECU

        #region Cables and Connectors
        private void _threeGVehicleSelectionModel_CablesUpdated(object sender, EventArgs e)
        {
            if (this.CablesUpdated != null)
            {
                this.CablesUpdated(this, e);
            }
        }
        private void _h8VehicleSelectionModel_CablesUpdated(object sender, EventArgs e)
        {
            if (this.CablesUpdated != null)
            {
                this.CablesUpdated(this, e);
            }
        }

        private void _threeGVehicleSelectionModel_ConnectorLocationsUpdated(object sender, EventArgs e)
        {
            if (this.ConnectorLocationsUpdated != null)
            {
                this.ConnectorLocationsUpdated(this, e);
            }
        }
        private void _h8VehicleSelectionModel_ConnectorLocationsUpdated(object sender, EventArgs e)
        {
            if (this.ConnectorLocationsUpdated != null)
            {
                this.ConnectorLocationsUpdated(this, e);
            }
        }
        #endregion Cables and Connectors

        #region Feedback Events
        private void _threeGVehicleSelectionModel_AppScreenModeChanged(object sender, AppScreenModeEventArgs e)
        {
            if (this.AppScreenModeChanged != null)
            {
                this.AppScreenModeChanged(this, e);
            }
        }

        private void _h8VehicleSelectionModel_AppScreenModeChanged(object sender, AppScreenModeEventArgs e)
        {
            if (this.AppScreenModeChanged != null)
            {
                this.AppScreenModeChanged(this, e);
            }
        }

        /// <summary>
        /// Feedback from either child is forwarded even in merged mode, although ResponseSelected
        /// passes responses only to the current model.
        /// </summary>
        private void _threeGVehicleSelectionModel_AppLayerFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (this.AppLayerFeedbackEvent != null)
            {
                this.AppLayerFeedbackEvent(this, e);
            }
        }

        private void _h8VehicleSelectionModel_AppLayerFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (this.AppLayerFeedbackEvent != null)
            {
                this.AppLayerFeedbackEvent(this, e);
            }
        }

        private void _threeGVehicleSelectionModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (this.AppLayerCancelFeedbackEvent != null)
            {
                this.AppLayerCancelFeedbackEvent(this, e);
            }
        }

        private void _h8VehicleSelectionModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (this.AppLayerCancelFeedbackEvent != null)
            {
                this.AppLayerCancelFeedbackEvent(this, e);
            }
        }
        #endregion Feedback Events

        /// <summary>
        /// Swallows one notification per unit of _menuStateChangedIgnoreCount before forwarding
        /// anything. Example: after an item present in both sources is selected, the count is 1.
        /// The first menu-state change from either child is dropped and the second is forwarded, so
        /// listeners get one notification for the paired selection.
        /// </summary>
        private void _threeGVehicleSelectionModel__menuStateChanged(object sender, EventArgs e)
        {
            if (this._menuStateChangedIgnoreCount > 0)
            {
                this._menuStateChangedIgnoreCount--;
                return;
            }
            if (this._menuStateChanged != null)
            {
                this._menuStateChanged(this, e);
            }

        }

        /// <summary>
        /// Shares the same counter as the 3G handler, so whichever child reports first consumes the
        /// pending skip.
        /// </summary>
        private void _h8VehicleSelectionModel__menuStateChanged(object sender, EventArgs e)
        {
            if (this._menuStateChangedIgnoreCount > 0)
            {
                this._menuStateChangedIgnoreCount--;
                return;
            }
            if (this._menuStateChanged != null)
            {
                this._menuStateChanged(this, e);
            }
        }

        #region Language
        /// <summary>
        /// Forwarded from either child, even though the composite itself sends language requests
        /// only while H8 is current.
        /// </summary>
        private void _threeGVehicleSelectionModel__requestLanguageConfiguration(object sender, FeedbackEventLanguageConfig e)
        {
            if (this._requestLanguageConfiguration != null)
            {
                this._requestLanguageConfiguration(this, e);
            }
        }

        private void _h8VehicleSelectionModel__requestLanguageConfiguration(object sender, FeedbackEventLanguageConfig e)
        {
            if (this._requestLanguageConfiguration != null)
            {
                this._requestLanguageConfiguration(this, e);
            }
        }

        private void _threeGVehicleSelectionModel__startLanguageConfiguration(object sender, FeedbackEventLanguageConfig e)
        {
            if (this._startLanguageConfiguration != null)
            {
                this._startLanguageConfiguration(this, e);
            }
        }
        private void _h8VehicleSelectionModel__startLanguageConfiguration(object sender, FeedbackEventLanguageConfig e)
        {
            if (this._startLanguageConfiguration != null)
            {
                this._startLanguageConfiguration(this, e);
            }
        }

        #endregion Language

        /// <summary>
        /// In merged mode this returns a new list: a copy of the 3G connectors, followed by each H8
        /// connector that does not Equal any 3G connector. Example: 3G [A, B] and H8 [B, C] give
        /// [A, B, C]. H8 entries are checked only against 3G entries, so an H8 entry listed twice
        /// is added twice. With a current model, that child's own list object is returned, not a
        /// copy.
        /// </summary>
        public List<Brinetra.ThreeG.DataTypes.ConnectorLocationItem> ConnectorLocationItemList
        {
            get
            {
                if (this._currentModel != null)
                {
                    return this._currentModel.ConnectorLocationItemList;
                }
                else
                {
                    List<Brinetra.ThreeG.DataTypes.ConnectorLocationItem> connectors_3G = new List<Brinetra.ThreeG.DataTypes.ConnectorLocationItem>(this._threeGVehicleSelectionModel.ConnectorLocationItemList);
                    foreach (Brinetra.ThreeG.DataTypes.ConnectorLocationItem h8locn in this._h8VehicleSelectionModel.ConnectorLocationItemList)
                    {
                        // Set to true when the H8 connector already has an equal 3G entry, in
                        // which case the H8 connector is not added.
                        bool add = false;
                        foreach (Brinetra.ThreeG.DataTypes.ConnectorLocationItem d3locn in  this._threeGVehicleSelectionModel.ConnectorLocationItemList)
                        {
                            if (d3locn.Equals(h8locn))
                            {
                                add = true;
                            }
                            
                        }
                        if (!add)
                        {
                            connectors_3G.Add(h8locn);
                        }
                    }
                    return connectors_3G;
                }
            }
        }
        /// <summary>
        /// Same merge as ConnectorLocationItemList, applied to cables: 3G cables first, then H8
        /// cables with no equal 3G cable.
        /// </summary>
        public List<Brinetra.ThreeG.DataTypes.CableItem> CableItemList
        {
            get
            {
                if (this._currentModel != null)
                {
                    return this._currentModel.CableItemList;
                }
                else
                {
                    List<Brinetra.ThreeG.DataTypes.CableItem> cables_3G = new List<Brinetra.ThreeG.DataTypes.CableItem>(this._threeGVehicleSelectionModel.CableItemList);
                    foreach (Brinetra.ThreeG.DataTypes.CableItem h8cable in this._h8VehicleSelectionModel.CableItemList)
                    {
                        bool add = false;
                        foreach (Brinetra.ThreeG.DataTypes.CableItem d3cable in this._threeGVehicleSelectionModel.CableItemList)
                        {
                            if (d3cable.Equals(h8cable))
                            {
                                add = true;
                            }

                        }
                        if (!add)
                        {
                            cables_3G.Add(h8cable);
                        }
                    }
                    return cables_3G;
                }
            }
        }

        /// <summary>
        /// The getter reports true if either child has the flag set. The setter writes both, so
        /// after any set the two children agree. AutoStopCommsOnECUDeselected and
        /// AutoSelectSingleMenuItems work the same way.
        /// </summary>
        public bool AutoSelectSingleManufacturer
        {
            get { return this._threeGVehicleSelectionModel.AutoSelectSingleManufacturer || this._h8VehicleSelectionModel.AutoSelectSingleManufacturer; }
            set
            {
                this._threeGVehicleSelectionModel.AutoSelectSingleManufacturer  = value;
                this._h8VehicleSelectionModel.AutoSelectSingleManufacturer      = value;
            }
        }

        public bool AutoStopCommsOnECUDeselected
        {
            get { return this._threeGVehicleSelectionModel.AutoStopCommsOnECUDeselected || this._h8VehicleSelectionModel.AutoStopCommsOnECUDeselected; }
            set
            {
                this._threeGVehicleSelectionModel.AutoStopCommsOnECUDeselected = value;
                this._h8VehicleSelectionModel.AutoStopCommsOnECUDeselected = value;
            }
        }

        public bool AutoSelectSingleMenuItems
        {
            get { return this._threeGVehicleSelectionModel.AutoSelectSingleMenuItems || this._h8VehicleSelectionModel.AutoSelectSingleMenuItems; }
            set
            {
                this._threeGVehicleSelectionModel.AutoSelectSingleMenuItems = value;
                this._h8VehicleSelectionModel.AutoSelectSingleMenuItems = value;
            }
        }

        /// <summary>
        /// With no current model, this always reports true.
        /// </summary>
        public bool CanGoDown
        {
            get { return this._currentModel == null || this._currentModel.CanGoDown; }
        }

        /// <summary>
        /// In merged mode the composite can go up if either child can. MenuUpSelected then steps up
        /// each child that can.
        /// </summary>
        public bool CanGoUp
        {
            get
            {
                if (this._currentModel != null)
                {
                    return this._currentModel.CanGoUp;
                }
                return this._threeGVehicleSelectionModel.CanGoUp || this._h8VehicleSelectionModel.CanGoUp;
            }
        }

        /// <summary>
        /// Like CanGoDown, this reports true in merged mode.
        /// </summary>
        public bool CanResetMenu
        {
            get { return this._currentModel == null || this._currentModel.CanResetMenu; }
        }

        /// <summary>
        /// An ECU is reported as selected only when a current model exists and that child reports
        /// one.
        /// </summary>
        public bool IsECUSelected
        {
            get { return this._currentModel != null && this._currentModel.IsECUSelected; }
        }

        /// <summary>
        /// The getter reads only the current model and reports false in merged mode. The setter
        /// writes both children, so the value already holds for whichever child becomes current.
        /// </summary>
        public bool IncludeEcuNameInMenuPath
        {
            get { return this._currentModel != null ? this._currentModel.IncludeEcuNameInMenuPath : false; }
            set
            {
                this._h8VehicleSelectionModel.IncludeEcuNameInMenuPath = value;
                this._threeGVehicleSelectionModel.IncludeEcuNameInMenuPath = value;
            }
        }

        /// <summary>
        /// Forwarded only to the H8 child, whatever the current model is.
        /// </summary>
        public void EnableStartLanguageConfiguration()
        {
            this._h8VehicleSelectionModel.EnableStartLanguageConfiguration();
        }

        /// <summary>
        /// Empty string in merged mode.
        /// </summary>
        public string MenuPath
        {
            get { return this._currentModel != null ? this._currentModel.MenuPath : string.Empty; }
        }

        /// <summary>
        /// In merged mode the 3G selections are returned only when both children have non-null
        /// lists of the same, non-zero length; otherwise the result is null. Example: counts 2 and
        /// 2 return the 3G list, while 2 and 1, or 0 and 0, return null.
        /// </summary>
        public List<MenuItem3G> MenuSelections
        {
            get 
            {
                if (this._currentModel != null)
                {
                    return this._currentModel.MenuSelections;
                };
                if ((this._h8VehicleSelectionModel.MenuSelections != null && this._threeGVehicleSelectionModel.MenuSelections != null) &&
                (this._h8VehicleSelectionModel.MenuSelections.Count == this._threeGVehicleSelectionModel.MenuSelections.Count &&
                this._threeGVehicleSelectionModel.MenuSelections.Count > 0))
                {
                    return this._threeGVehicleSelectionModel.MenuSelections;
                }
                return  null;
            }
        }

        /// <summary>
        /// Always the 3G child's history, whatever the current model.
        /// </summary>
        public List<Stack<MenuItem3G>> HistoryList
        {
            get { return this._threeGVehicleSelectionModel.HistoryList; }
        }

        /// <summary>
        /// In merged mode this builds a new list: 3G items first, then each H8 item whose
        /// lowercased text matches no 3G item. The list holds the same item objects as the
        /// children, so the changes below to MenuItemDisplayOrder and DataSource alter the 3G
        /// child's items. When the H8 child has no items, the 3G items are returned unchanged and
        /// unsorted.
        /// </summary>
        public List<Brinetra.ThreeG.DataTypes.MenuItem3G> MenuItems
        {
            get 
            {
                if (this._currentModel != null)
                {
                    return this._currentModel.MenuItems;
                }
                List<Brinetra.ThreeG.DataTypes.MenuItem3G> menuItems = new List<MenuItem3G>();
                if (this._threeGVehicleSelectionModel.MenuItems != null)
                {
                    menuItems.AddRange(this._threeGVehicleSelectionModel.MenuItems);
                }
                if (this._h8VehicleSelectionModel.MenuItems != null)
                {
                    // Set all the MenuItemDisplayOrders to 100 before converting to string array
                    foreach (MenuItem3G menuItem in menuItems)
                    {
                        // Puts every 3G item at order 100, while H8 items keep their own orders.
                        // After sorting, an H8-only item below 100 comes before all 3G items, and
                        // one above 100 comes after them.
                        menuItem.MenuItemDisplayOrder = 100;
                    }
                    // Snapshot of lowercased 3G texts, taken before any H8 items are added, so two
                    // H8 items with the same text are both appended.
                    List<string> stringMenuItemsThreeG = menuItems.ConvertAll(MenuItem3GToString);

                    foreach (MenuItem3G menuItemH8 in this._h8VehicleSelectionModel.MenuItems)
                    {
                        // Example: 3G has "Audi"; H8 has "AUDI" at order 2 and "Ford" at order 3.
                        // "AUDI" matches, so the 3G "Audi" is marked InBoth. "Ford" is appended,
                        // and sorting gives Ford (3) then Audi (100).
                        if (!stringMenuItemsThreeG.Contains(menuItemH8.ToString().ToLower()))
                        {
                            menuItems.Add(menuItemH8);
                        }
                        else
                        {
                            foreach (MenuItem3G menuItemThreeG in menuItems)
                            {
                                if (String.Equals(menuItemThreeG.ToString(), menuItemH8.ToString(), StringComparison.OrdinalIgnoreCase))
                                {
                                    // Marks only the first matching 3G item. MenuItemSelected
                                    // later relies on InBoth to select the item in both children.
                                    menuItemThreeG.DataSource = MenuDataSource.InBoth;
                                    break;
                                }
                            }
                        }
                    }
                    // Sorts by display order, with ties broken by text, as
                    // MenuItem3GDisplayOrderComparison defines.
                    menuItems.Sort(MenuItem3GDisplayOrderComparison);
                }
                return menuItems;
            }
        }

        /// <summary>
        /// Forwarded only to the current model. In merged mode nothing happens and null is
        /// returned.
        /// </summary>
        public Error AutoSelectMenu(List<string> selectionMnemonics)
        {
            Error error = null;
            if (this._currentModel != null)
            {
                error = this._currentModel.AutoSelectMenu(selectionMnemonics);
            }
            return error;
        }

        /// <summary>
        /// Both children are always cleaned up, 3G first, even if the 3G call returns an error.
        /// When both fail, the 3G error is returned and the H8 error is dropped. CloseDownAllComms
        /// and Initialise use the same order and precedence.
        /// </summary>
        public Error CleanUpSystemResources()
        {
            Error error = null;
            Error h8error = null;

            error       = this._threeGVehicleSelectionModel.CleanUpSystemResources();
            h8error     = this._h8VehicleSelectionModel.CleanUpSystemResources();
            
            if (error != null) 
            { 
                return error; 
            }
            
            return h8error;
        }

        public Error CloseDownAllComms()
        {
            Error error = null;
            Error h8error = null;

            error = this._threeGVehicleSelectionModel.CloseDownAllComms();
            h8error = this._h8VehicleSelectionModel.CloseDownAllComms();
            
            if (error != null) 
            { 
                return error; 
            }
             
            return h8error;
        }

        public Error Initialise()
        {
            Error error = null;
            Error h8error = null;

            error = this._threeGVehicleSelectionModel.Initialise();
            h8error = this._h8VehicleSelectionModel.Initialise();
            
            if (error != null) 
            { 
                return error; 
            }
             
            return h8error;
        }

        /// <summary>
        /// Routes by the item's DataSource. A 3G-only or H8-only item makes that child current and
        /// clears the ignore count before forwarding. Errors returned by the child calls are not
        /// kept; only an exception, including one caused by a null menuItem, produces the Severe
        /// error returned here. Any other DataSource value does nothing and returns null.
        /// </summary>
        public Error MenuItemSelected(MenuItem3G menuItem)
        {
            Error error = null;

            try
            {
                if (menuItem.DataSource == MenuDataSource.InThreeG)
                {
                    this.SetCurrentAppModelLayer(AppModelLayer.ThreeG);
                    this._menuStateChangedIgnoreCount = 0;

                    this._threeGVehicleSelectionModel.MenuItemSelected(menuItem);
                }
                else if (menuItem.DataSource == MenuDataSource.InH8)
                {
                    this.SetCurrentAppModelLayer(AppModelLayer.H8);
                    this._menuStateChangedIgnoreCount = 0;

                    this._h8VehicleSelectionModel.MenuItemSelected(menuItem);
                }
                else if (menuItem.DataSource == MenuDataSource.InBoth)
                {
                    // When the item is common to H8 and 3G. 3G take precedent because some items under H8 do not have an associated module
                    // Need to hit the item for 3G and then hit the equivalent item for H8

                    this._menuStateChangedIgnoreCount = 1;
                    // The current model is left as it was, possibly null, so the composite stays
                    // in merged mode after selecting a shared item. The ignore count of 1 set just
                    // above makes this pair of selections produce one forwarded menu-state change.
                    this._threeGVehicleSelectionModel.MenuItemSelected(menuItem);

                    // The H8 counterpart is found by case-insensitive text, the same match
                    // MenuItems used when marking the item InBoth. If none matches, only the 3G
                    // child receives the selection.
                    foreach (MenuItem3G menu_item in this._h8VehicleSelectionModel.MenuItems)
                    {
                        if (String.Equals(menuItem.ToString(), menu_item.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            menu_item.DataSource = MenuDataSource.InBoth;   // Make sure the datasource for the H8 models is set that the H8 version of the model can process
                            this._h8VehicleSelectionModel.MenuItemSelected(menu_item);
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                error = new Error(exception, ErrorLevel.Severe, ErrorNumberType.VehicleSelectionMenuItemSelectionError, "Exception in MenuItemSelected().", "");
            }

            return error;
        }

        /// <summary>
        /// Replays a path of selections. Enumerating a Stack yields items from the top down, in pop
        /// order, so the most recently pushed item is selected first. Every item is attempted even
        /// after a failure, and the last non-null error is returned.
        /// </summary>
        public Error MenuItemSelected(Stack<MenuItem3G> menuItems)
        {
            Error error = null;
            Error errorFinal = null;

            foreach(MenuItem3G item in menuItems)
            {
                error = this.MenuItemSelected(item);

                if (error != null)
                {
                    errorFinal = error;
                }
            }

            return errorFinal;
        }

        /// <summary>
        /// Resets both children, returns to merged mode and raises _menuStateChanged once from
        /// here. The ignore count is not changed, so a pending skip still applies to the next child
        /// notification. Errors returned by the child resets are not kept; only an exception yields
        /// the Severe error.
        /// </summary>
        public Error MenuReset()
        {
            Error error = null;

            try
            {
                this._threeGVehicleSelectionModel.MenuReset();
                this._h8VehicleSelectionModel.MenuReset();

                this.SetCurrentAppModelLayer(AppModelLayer.None);

                if (this._menuStateChanged != null)
                {
                    this._menuStateChanged(this, new EventArgs());
                }
            }
            catch (Exception exception)
            {
                error = new Error(exception, ErrorLevel.Severe, ErrorNumberType.VehicleSelectionMenuResetError, "Exception in MenuReset().", "");
            }

            return error;
        }

        /// <summary>
        /// Forwarded only to the current model; null in merged mode.
        /// </summary>
        public Error SetSelectedSystemDetails(Guid ecuId)
        {
            Error error = null;

            if (this._currentModel != null)
            {
                error = this._currentModel.SetSelectedSystemDetails(ecuId);
            }

            return error;
        }

        /// <summary>
        /// The composite does not support this; any call throws NotSupportedException.
        /// </summary>
        public void SetSelectionFromHealthCheck(Guid ecuId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Language requests are forwarded only while H8 is the current model. Otherwise nothing is
        /// sent and null is returned. RequestLanguageChange and StartLanguage follow the same rule.
        /// </summary>
        public Error RequestLanguage()
        {
            Error error = null;

            if ((this._currentModel != null) && (this._currentModel == this._h8VehicleSelectionModel))
            {
                error = this._currentModel.RequestLanguage();
            }

            return error;
        }

        public Error RequestLanguageChange()
        {
            Error error = null;

            if ((this._currentModel != null) && (this._currentModel == this._h8VehicleSelectionModel))
            {
                error = this._currentModel.RequestLanguageChange();
            }

            return error;
        }

        public Error StartLanguage()
        {
            Error error = null;

            if ((this._currentModel != null) && (this._currentModel == this._h8VehicleSelectionModel))
            {
                error = this._currentModel.StartLanguage();
            }

            return error;
        }

        /// <summary>
        /// In merged mode the 3G value is reported for both children. The setter writes both
        /// children. ConnectorDataRequired works the same way.
        /// </summary>
        public bool CableDataRequired
        {
            get
            {
                if (this._currentModel != null)
                {
                    return this._currentModel.CableDataRequired;
                }
                else
                {
                    return this._threeGVehicleSelectionModel.CableDataRequired;
                }
            }

            set
            {
                this._h8VehicleSelectionModel.CableDataRequired = value;
                this._threeGVehicleSelectionModel.CableDataRequired = value;
            }
        }

        public bool ConnectorDataRequired
        {
            get
            {
                if (this._currentModel != null)
                {
                    return this._currentModel.ConnectorDataRequired;
                }
                else
                {
                    return this._threeGVehicleSelectionModel.ConnectorDataRequired;
                }
            }

            set
            {
                this._h8VehicleSelectionModel.ConnectorDataRequired = value;
                this._threeGVehicleSelectionModel.ConnectorDataRequired = value;
            }
        }

        /// <summary>
        /// Both children search, H8 first here, unlike the other paired calls. The 3G error still
        /// takes precedence over the H8 one.
        /// </summary>
        public Error SearchKTypNr( string kTypNr )
        {
            Error error = null;
            Error h8error = null;

            h8error = this._h8VehicleSelectionModel.SearchKTypNr( kTypNr );
            error = this._threeGVehicleSelectionModel.SearchKTypNr( kTypNr );
            
            if (error != null) 
            { 
                return error; 
            }

            return h8error;
        }

        /// <summary>
        /// Forwarded only to the current model. In merged mode no VCI is reset and null is
        /// returned; StopVCI behaves the same.
        /// </summary>
        public Error ResetVCI()
        {
            Error error = null;

            if (this._currentModel != null)
            {
                error = this._currentModel.ResetVCI();
            }

            return error;


        }

        public Error StopVCI()
        {
            Error error = null;

            if (this._currentModel != null)
            {
                error = this._currentModel.StopVCI();
            }

            return error;
        }

        /// <summary>
        /// Unlike ResetVCI, merged mode does not skip the call: the 3G child handles the shutdown.
        /// </summary>
        public Error SystemShutdown(bool confirmationRequired)
        {
            Error error = null;

            if (this._currentModel != null)
            {
                error = this._currentModel.SystemShutdown(confirmationRequired);
            }
            else
            {
                error = this._threeGVehicleSelectionModel.SystemShutdown(confirmationRequired);
            }

            return error;
        }

        /// <summary>
        /// Both children are notified, 3G first. The 3G result is held in h8error and takes
        /// precedence over the H8 result when both fail. TabSelected works the same way.
        /// </summary>
        public Error TabDeselected()
        {
            Error error = null;
            Error h8error = null;

            h8error = this._threeGVehicleSelectionModel.TabDeselected();
            error = this._h8VehicleSelectionModel.TabDeselected();
            
            if (h8error != null) 
            { 
                return h8error; 
            }
            
            return error;
        }

        public Error TabSelected()
        {
            Error error = null;
            Error h8error = null;
            
            h8error = this._threeGVehicleSelectionModel.TabSelected();
            error = this._h8VehicleSelectionModel.TabSelected();

            if (h8error != null) 
            { 
                return h8error; 
            }
            
            return error;
        }

        /// <summary>
        /// Steps one level up the menu. With a current model and the TecDocMenu setting off, only
        /// that child moves. In merged mode, or whenever TecDocMenu is on, each child that can go
        /// up moves up.
        /// </summary>
        public Error MenuUpSelected()
        {
            Error error = null;
            Error h8error = null;

            if (this._currentModel != null && !TecDocMenu ())
            {
                error = this._currentModel.MenuUpSelected();
            }
            else
            {
                if (this._threeGVehicleSelectionModel.CanGoUp == true)
                {
                    error = this._threeGVehicleSelectionModel.MenuUpSelected();
                }

                if (this._h8VehicleSelectionModel.CanGoUp == true)
                {
                    h8error = this._h8VehicleSelectionModel.MenuUpSelected();
                }
            }

            // Falls back to merged mode and tells listeners the menu changed in three cases: there
            // is no current model, it can go no higher, or its last selection came from both
            // sources. The check reads the last entry of MenuSelections, so it expects that list
            // to be non-empty whenever the current model can go up.
            if (this._currentModel == null || !this._currentModel.CanGoUp || 
                this._currentModel.MenuSelections[this._currentModel.MenuSelections.Count - 1].DataSource == MenuDataSource.InBoth)
            {
                this.SetCurrentAppModelLayer(AppModelLayer.None);

                if (this._menuStateChanged != null)
                {
                    this._menuStateChanged(this, new EventArgs());
                }
            }

            // The error from the current or 3G child takes precedence over the H8 one.
            if (error != null)
            { 
                return error; 
            }

            return h8error;
        }

        /// <summary>
        /// Only 3G-only and H8-only items switch the current model. An InBoth item leaves it
        /// unchanged: in merged mode it is not forwarded and null is returned, while with a current
        /// model it goes to that child.
        /// </summary>
        public Error ListItemSelected(MenuItem3G menuOption)
        {
            Error error = null;
            if (menuOption.DataSource == MenuDataSource.InThreeG)
            {
                this.SetCurrentAppModelLayer(AppModelLayer.ThreeG);
            }
            else if (menuOption.DataSource == MenuDataSource.InH8)
            {
                this.SetCurrentAppModelLayer(AppModelLayer.H8);
            }
            
            if (this._currentModel != null)
            {
                error = this._currentModel.ListItemSelected(menuOption);
            }

            return error;
        }

        /// <summary>
        /// Forwarded only to the current model. The explicit cast throws InvalidCastException if
        /// that child does not implement IAppLayerModelBase, and that exception is not caught here.
        /// </summary>
        public Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response)
        {
            Error error = null;

            if (this._currentModel != null)
            {
                error = ((IAppLayerModelBase)this._currentModel).ResponseSelected(feedbackIdentifier, response);
            }

            return error;
        }

        public Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response, List<byte> responseData)
        {
            Error error = null;

            if (this._currentModel != null)
            {
                error = ((IAppLayerModelBase)this._currentModel).ResponseSelected(feedbackIdentifier, response, responseData);
            }

            return error;
        }

        /// <summary>
        /// Publishes None to the hub before disposing both children. The composite's subscriptions
        /// to the children's events are not removed.
        /// </summary>
        public void Dispose()
        {
            this.SetCurrentAppModelLayer(AppModelLayer.None);
            this._threeGVehicleSelectionModel.Dispose();
            this._h8VehicleSelectionModel.Dispose();
        }

        /// <summary>
        /// Lowercases with the current culture. MenuItems compares these strings by exact match.
        /// </summary>
        private string MenuItem3GToString(MenuItem3G menuItem3G)
        {
            return menuItem3G.ToString().ToLower();

        }
        /// <summary>
        /// A negative result sorts menuItem1 first. Example: orders 3 and 100 give 3 - 100 = -97,
        /// so the order-3 item comes first. Equal orders fall through to the text comparison.
        /// </summary>
        private int MenuItem3GDisplayOrderComparison(MenuItem3G menuItem1, MenuItem3G menuItem2)
        {
            if (menuItem1.MenuItemDisplayOrder != menuItem2.MenuItemDisplayOrder)
            {
                return menuItem1.MenuItemDisplayOrder - menuItem2.MenuItemDisplayOrder;
            }
            else
            {
                // Ties are broken by culture-sensitive, case-sensitive text order. For example,
                // two items both at order 100 sort as "Audi" before "IXVIVAN".
                return string.Compare(menuItem1.ToString(), menuItem2.ToString());
            }
        }

        /// <summary>
        /// Reads the TecDocMenu app setting on every call. A missing setting converts to false. A
        /// value that is not a boolean string throws inside the try, and that also yields false.
        /// </summary>
        private bool TecDocMenu()
        {
            bool return_value = false;
            try
            {
                return_value = Convert.ToBoolean(ConfigurationSettings.AppSettings["TecDocMenu"]);
            }
            catch
            {
            }
            return return_value;
        }

        /// <summary>
        /// Reports Null in merged mode, matching the None value published to the hub in that state.
        /// </summary>
        public CurrentModelType ModelInUse
        {
            get
            {
                CurrentModelType retval = CurrentModelType.Null;
                if (this._currentModel != null)
                {
                    // A current H8 model reports H8. The 3G model and any other type report
                    // ThreeG.
                    retval = this._currentModel.GetType() == typeof(VehicleSelectionModelH8) ? CurrentModelType.H8 : CurrentModelType.ThreeG;
                }
                return retval;
            }
        }
    }
}
