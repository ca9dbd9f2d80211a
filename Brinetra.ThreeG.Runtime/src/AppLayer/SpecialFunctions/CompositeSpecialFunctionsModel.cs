/*
 * Presents one special-functions model to callers while holding two concrete ones, a
 * guided-routine model and an H8 model, and switches between them when the shared hub reports a
 * new current app-layer model. Every event from either inner model is raised again from this
 * object with itself as sender, so subscribers attach only here. Most calls go only to the model
 * that is current and return a neutral default when none is selected, while tab selection and
 * deselection go to both models. The current model stays null until the hub reports a layer of H8
 * or ThreeG, and it goes back to null when any other layer value arrives.
 */
using System;
using System.Collections.Generic;

using Hub = Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;

namespace Brinetra.ThreeG.Runtime.AppLayer.SpecialFunctions
{
    public class CompositeSpecialFunctionsModel : ISpecialFunctionsModel, IAppLayerModelBase, IDisposable
    {
        /// <summary>
        /// Both inner models are built eagerly with this object and live for its whole lifetime;
        /// switching only changes which one _currentModel points at.
        /// </summary>
        private GuidedRoutine.GuidedRoutineModel _threeGSpecialFunctionsModel = new GuidedRoutine.GuidedRoutineModel();
        private SpecialFunctionsModelH8 _h8SpecialFunctionsModel = new SpecialFunctionsModelH8();
        /// <summary>
        /// Null until the first hub update naming a known layer; every member that delegates checks
        /// it first and falls back to a default.
        /// </summary>
        private ISpecialFunctionsModel _currentModel;
        /// <summary>
        /// The hub singleton is the only source of layer and vehicle-selection changes this class
        /// reacts to.
        /// </summary>
        private Hub.IHubAccess _hub = Hub.Hub.Instance;

        #region Constructor
        /// <summary>
        /// Handlers are attached to both models up front, and none of them checks which model is
        /// current, so an event raised by the inactive model still reaches this object's
        /// subscribers.
        /// </summary>
        public CompositeSpecialFunctionsModel()
        {
            _threeGSpecialFunctionsModel.ModelReset += new EventHandler<EventArgs>(_threeGSpecialFunctionsModel_ModelReset);
            _threeGSpecialFunctionsModel.ModelStateChanged += new EventHandler<EventArgs>(_threeGSpecialFunctionsModel_ModelStateChanged);
            _threeGSpecialFunctionsModel.ListReceived += new EventHandler<AppLayerBase.ListReceivedEventArgs>(_threeGSpecialFunctionsModel_ListReceived);
            _threeGSpecialFunctionsModel.AppLayerFeedbackEvent += new EventHandler<DataTypes.Feedback.FeedbackEventArgs>(_threeGSpecialFunctionsModel_AppLayerFeedbackEvent);
            _threeGSpecialFunctionsModel.AppLayerCancelFeedbackEvent += new EventHandler<EventArgs>(_threeGSpecialFunctionsModel_AppLayerCancelFeedbackEvent);
            _threeGSpecialFunctionsModel.AppScreenModeChanged += new EventHandler<AppLayerBase.AppScreenModeEventArgs>(_threeGSpecialFunctionsModel_AppScreenModeChanged);
            _threeGSpecialFunctionsModel.EnableAttachedTab += new EventHandler<EventArgs>(_threeGSpecialFunctionsModel_EnableAttachedTab);
            _threeGSpecialFunctionsModel.DisableAttachedTab += new EventHandler<EventArgs>(_threeGSpecialFunctionsModel_DisableAttachedTab);
            _threeGSpecialFunctionsModel.ErrorEvent += new EventHandler<DataTypes.Errors.ErrorEventArgs>(_threeGSpecialFunctionsModel_ErrorEvent);
            _threeGSpecialFunctionsModel.ShowMainMenu += new EventHandler<AppLayerBase.ListReceivedEventArgs>(_threeGSpecialFunctionsModel_ShowMainMenu);

            _h8SpecialFunctionsModel.ModelReset += new EventHandler<EventArgs>(_h8SpecialFunctionsModel_ModelReset);
            _h8SpecialFunctionsModel.ModelStateChanged += new EventHandler<EventArgs>(_h8SpecialFunctionsModel_ModelStateChanged);
            _h8SpecialFunctionsModel.ListReceived += new EventHandler<AppLayerBase.ListReceivedEventArgs>(_h8SpecialFunctionsModel_ListReceived);
            _h8SpecialFunctionsModel.AppLayerFeedbackEvent += new EventHandler<DataTypes.Feedback.FeedbackEventArgs>(_h8SpecialFunctionsModel_AppLayerFeedbackEvent);
            _h8SpecialFunctionsModel.AppLayerCancelFeedbackEvent += new EventHandler<EventArgs>(_h8SpecialFunctionsModel_AppLayerCancelFeedbackEvent);
            _h8SpecialFunctionsModel.AppScreenModeChanged += new EventHandler<AppLayerBase.AppScreenModeEventArgs>(_h8SpecialFunctionsModel_AppScreenModeChanged);
            _h8SpecialFunctionsModel.EnableAttachedTab += new EventHandler<EventArgs>(_h8SpecialFunctionsModel_EnableAttachedTab);
            _h8SpecialFunctionsModel.DisableAttachedTab += new EventHandler<EventArgs>(_h8SpecialFunctionsModel_DisableAttachedTab);
            _h8SpecialFunctionsModel.ErrorEvent += new EventHandler<DataTypes.Errors.ErrorEventArgs>(_h8SpecialFunctionsModel_ErrorEvent);
            _h8SpecialFunctionsModel.ShowMainMenu += new EventHandler<AppLayerBase.ListReceivedEventArgs>(_h8SpecialFunctionsModel_ShowMainMenu);

            // Only future hub updates are observed; nothing reads the hub's present value here, so
            // ModelInUse reports Null until an update arrives after construction.
            _hub._appModelLayerUpdated += new AppModelLayerUpdatedEventHandler(_hub__appModelLayerUpdated);
            _hub._vehicleSelectionUpdated += new VehicleSelectionUpdatedEventHandler(_hub__vehicleSelectionUpdated);
        }

        /// <summary>
        /// Scans every key in the update and acts only on CurrentAppLayerModel, whose boxed value
        /// must be an AppModelLayer or the cast throws.
        /// </summary>
        void _hub__appModelLayerUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId id in e._data.Keys)
            {
                if (id == HubAccessId.CurrentAppLayerModel)
                {
                    ISpecialFunctionsModel model;

                    if ((AppModelLayer)e._data[id] == AppModelLayer.H8)
                        model = _h8SpecialFunctionsModel;

                    else if ((AppModelLayer)e._data[id] == AppModelLayer.ThreeG)
                        model = _threeGSpecialFunctionsModel;

                    else
                        model = null;

                    // A reset is raised only on an actual change: reporting H8 twice switches once
                    // and the second update is a no-op, while moving from H8 to an unrecognised
                    // layer sets the model to null and still raises a reset so the screen can
                    // clear.
                    if (_currentModel != model)
                    {
                        _currentModel = model;

                        OnModelReset(new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to the PreConstructEOBDVehicle key; its value is turned into text and parsed
        /// as a boolean.
        /// </summary>
        void _hub__vehicleSelectionUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId id in e._data.Keys)
            {
                if (id == HubAccessId.PreConstructEOBDVehicle)
                {
                    bool parsed;

                    if (Utilities.Parse.ParseUtil.TryParse(e._data[id].ToString(), out parsed))
                    {
                        // Only a true value does anything; false or text that fails to parse is
                        // ignored, so nothing in this handler ever hides the EOBD functions or
                        // disables the tab.
                        if (parsed)
                        {
                            if (ShowEOBDFunctions != null)
                                ShowEOBDFunctions(this, EventArgs.Empty);

                            // The hub's own update arguments are passed on as the EventArgs of
                            // EnableAttachedTab.
                            if (EnableAttachedTab != null)
                                EnableAttachedTab(this, e);
                        }
                    }
                }
            }
        }
        #endregion

        #region Model event handlers

        /// <summary>
        /// ShowMainMenu is raised directly here rather than through an On method, but follows the
        /// same null check so no subscribers means no call.
        /// </summary>
        void _threeGSpecialFunctionsModel_ShowMainMenu(object sender, AppLayerBase.ListReceivedEventArgs e)
        {
            if (ShowMainMenu != null)
                ShowMainMenu(this, e);
        }

        void _h8SpecialFunctionsModel_ShowMainMenu(object sender, AppLayerBase.ListReceivedEventArgs e)
        {
            if (ShowMainMenu != null)
                ShowMainMenu(this, e);
        }

        /// <summary>
        /// These forwarding handlers swap the sender for this object and pass the arguments through
        /// unchanged, whichever inner model raised them.
        /// </summary>
        private void _threeGSpecialFunctionsModel_ModelStateChanged(object sender, EventArgs e)
        {
            OnModelStateChanged(e);
        }

        private void _h8SpecialFunctionsModel_ModelStateChanged(object sender, EventArgs e)
        {
            OnModelStateChanged(e);
        }

        private void _threeGSpecialFunctionsModel_ModelReset(object sender, EventArgs e)
        {
            OnModelReset(e);
        }

        private void _h8SpecialFunctionsModel_ModelReset(object sender, EventArgs e)
        {
            OnModelReset(e);
        }

        void _threeGSpecialFunctionsModel_ListReceived(object sender, AppLayerBase.ListReceivedEventArgs e)
        {
            OnListReceived(e);
        }

        void _h8SpecialFunctionsModel_ListReceived(object sender, AppLayerBase.ListReceivedEventArgs e)
        {
            OnListReceived(e);
        }

        void _threeGSpecialFunctionsModel_ErrorEvent(object sender, DataTypes.Errors.ErrorEventArgs e)
        {
            OnErrorEvent(e);
        }

        void _h8SpecialFunctionsModel_ErrorEvent(object sender, DataTypes.Errors.ErrorEventArgs e)
        {
            OnErrorEvent(e);
        }

        void _threeGSpecialFunctionsModel_EnableAttachedTab(object sender, EventArgs e)
        {
            OnEnableAttachedTab(e);
        }

        void _h8SpecialFunctionsModel_EnableAttachedTab(object sender, EventArgs e)
        {
            OnEnableAttachedTab(e);
        }

        void _threeGSpecialFunctionsModel_DisableAttachedTab(object sender, EventArgs e)
        {
            OnDisableAttachedTab(e);
        }

        void _h8SpecialFunctionsModel_DisableAttachedTab(object sender, EventArgs e)
        {
            OnDisableAttachedTab(e);
        }

        void _threeGSpecialFunctionsModel_AppScreenModeChanged(object sender, AppLayerBase.AppScreenModeEventArgs e)
        {
            OnAppScreenModeChanged(e);
        }

        void _h8SpecialFunctionsModel_AppScreenModeChanged(object sender, AppLayerBase.AppScreenModeEventArgs e)
        {
            OnAppScreenModeChanged(e);
        }

        void _threeGSpecialFunctionsModel_AppLayerFeedbackEvent(object sender, DataTypes.Feedback.FeedbackEventArgs e)
        {
            OnAppLayerFeedbackEvent(e);
        }

        void _h8SpecialFunctionsModel_AppLayerFeedbackEvent(object sender, DataTypes.Feedback.FeedbackEventArgs e)
        {
            OnAppLayerFeedbackEvent(e);
        }

        void _threeGSpecialFunctionsModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            OnAppLayerCancelFeedbackEvent(e);
        }

        void _h8SpecialFunctionsModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            OnAppLayerCancelFeedbackEvent(e);
        }

        #endregion

        #region Properties
        /// <summary>
        /// With no current model the answer is false, so the back action stays unavailable until a
        /// layer has been chosen.
        /// </summary>
        public bool CanNavigateBack 
        {
            get
            {
                bool ret = false;

                if (_currentModel != null)
                    ret = _currentModel.CanNavigateBack;

                return ret;
            }
        }

        /// <summary>
        /// Same pattern as CanNavigateBack: false when no model is current.
        /// </summary>
        public bool CanStart 
        {
            get
            {
                bool ret = false;

                if (_currentModel != null)
                    ret = _currentModel.CanStart;

                return ret;
            }
        }

        /// <summary>
        /// Empty string rather than null when no model is current, so callers can show it without a
        /// null check.
        /// </summary>
        public string CurrentMenu 
        {
            get
            {
                string ret = String.Empty;

                if (_currentModel != null)
                    ret = _currentModel.CurrentMenu;

                return ret;
            }
        }

        /// <summary>
        /// Always taken from the guided-routine model, even while the H8 model is current or none
        /// is.
        /// </summary>
        public IGuidedRoutineController GuidedRoutineController
        {
            get
            {
                return _threeGSpecialFunctionsModel.GuidedRoutineController;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when no model is current.
        /// </summary>
        public void ReturnToMainMenu()
        {
            if (_currentModel != null)
                _currentModel.ReturnToMainMenu();
        }

        /// <summary>
        /// Unlike the other delegating calls, a missing model is reported as a Critical error
        /// instead of returning null.
        /// </summary>
        public DataTypes.Errors.Error ResetVCI()
        {
            DataTypes.Errors.Error err = null;

            if (_currentModel != null)
                err = _currentModel.ResetVCI();
            else
                err = new DataTypes.Errors.Error(new Exception("Current Model is NUll"), DataTypes.Errors.ErrorLevel.Critical, DataTypes.Errors.ErrorNumbersH8.CriticalApplicationModelTypeNull, "Current Model is NUll" ,String.Empty);

            return err;
        }

        /// <summary>
        /// Returns null when no model is current, the same value a model returns when it has
        /// nothing to report.
        /// </summary>
        public DataTypes.Errors.Error StopVCI()
        {
            DataTypes.Errors.Error err = null;

            if (_currentModel != null)
                err = _currentModel.StopVCI();

            return err;
        }

        /// <summary>
        /// With no current model the guided-routine model still receives the shutdown, so a
        /// shutdown request is never dropped.
        /// </summary>
        public DataTypes.Errors.Error SystemShutdown(bool confirmationRequired)
        {
            DataTypes.Errors.Error err = null;

            if (_currentModel != null)
                err = _currentModel.SystemShutdown(confirmationRequired);
            else
                err = _threeGSpecialFunctionsModel.SystemShutdown(confirmationRequired);

            return err;
        }

        /// <summary>
        /// Both models are told, and both calls run even if the first returns an error. The
        /// guided-routine error takes priority: if it returns A and the H8 model returns B, A is
        /// returned; if it returns null, B is returned, and null only when both are null.
        /// </summary>
        public DataTypes.Errors.Error TabDeselected()
        {
            DataTypes.Errors.Error threeGError = _threeGSpecialFunctionsModel.TabDeselected();
            DataTypes.Errors.Error h8Error = _h8SpecialFunctionsModel.TabDeselected();

            if (threeGError != null)
                return threeGError;

            return h8Error;
        }

        /// <summary>
        /// Same ordering and priority as TabDeselected, so both models see every selection
        /// regardless of which one is current.
        /// </summary>
        public DataTypes.Errors.Error TabSelected()
        {
            DataTypes.Errors.Error threeGError = _threeGSpecialFunctionsModel.TabSelected();
            DataTypes.Errors.Error h8Error = _h8SpecialFunctionsModel.TabSelected();

            if (threeGError != null)
                return threeGError;

            return h8Error;
        }

        /// <summary>
        /// This and the list, response and menu calls below forward only to the current model and
        /// return null when there is none.
        /// </summary>
        public DataTypes.Errors.Error MenuUpSelected()
        {
            DataTypes.Errors.Error err = null;

            if (_currentModel != null)
                err = _currentModel.MenuUpSelected();

            return err;
        }

        public DataTypes.Errors.Error ListItemSelected(DataTypes.MenuItem3G menuOption)
        {
            DataTypes.Errors.Error err = null;

            if (_currentModel != null)
                err = _currentModel.ListItemSelected(menuOption);

            return err;
        }

        public DataTypes.Errors.Error ResponseSelected(string feedbackIdentifier, DataTypes.Feedback.FeedbackEventResponse response)
        {
            DataTypes.Errors.Error err = null;

            if (_currentModel != null)
                err = _currentModel.ResponseSelected(feedbackIdentifier, response);

            return err;
        }

        /// <summary>
        /// The overload that carries extra response data follows the same rule and passes the list
        /// on as received.
        /// </summary>
        public DataTypes.Errors.Error ResponseSelected(string feedbackIdentifier, DataTypes.Feedback.FeedbackEventResponse response, List<byte> responseData)
        {
            DataTypes.Errors.Error err = null;

            if (_currentModel != null)
                err = _currentModel.ResponseSelected(feedbackIdentifier, response, responseData);

            return err;
        }

        /// <summary>
        /// Matches the exact runtime type, so any non-null model other than SpecialFunctionsModelH8
        /// is reported as ThreeG; no current model gives CurrentModelType.Null.
        /// </summary>
        public CurrentModelType ModelInUse 
        {
            get 
            {
                CurrentModelType modelType = CurrentModelType.Null;

                if (_currentModel != null)
                {
                    if (_currentModel.GetType() == typeof(SpecialFunctionsModelH8))
                        modelType = CurrentModelType.H8;
                    else
                        modelType = CurrentModelType.ThreeG;
                }

                return modelType;
            }
        }

        /// <summary>
        /// Does nothing when no model is current.
        /// </summary>
        public void SpecialFunctionsMenuItemSelected(DataTypes.MenuItem3G menuItem)
        {
            if (_currentModel != null)
                _currentModel.SpecialFunctionsMenuItemSelected(menuItem);
        }

        /// <summary>
        /// Removing a freshly built delegate works because delegates with the same target and
        /// method compare equal. The inner models are disposed after the detach, so a layer update
        /// can no longer select a disposed model through this handler.
        /// </summary>
        public void Dispose()
        {
            _hub._appModelLayerUpdated -= new AppModelLayerUpdatedEventHandler(_hub__appModelLayerUpdated);
            _threeGSpecialFunctionsModel.Dispose();
            _h8SpecialFunctionsModel.Dispose();
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Each On method below checks for subscribers first, so raising an event nobody listens to
        /// is a no-op rather than a null dereference.
        /// </summary>
        public event EventHandler<DataTypes.Feedback.FeedbackEventArgs> AppLayerFeedbackEvent;

        private void OnAppLayerFeedbackEvent(DataTypes.Feedback.FeedbackEventArgs e)
        {
            if (AppLayerFeedbackEvent != null)
                AppLayerFeedbackEvent(this, e);            
        }

        /// <summary>
        /// Raised when either inner model withdraws feedback it raised through
        /// AppLayerFeedbackEvent.
        /// </summary>
        public event EventHandler<EventArgs> AppLayerCancelFeedbackEvent;

        private void OnAppLayerCancelFeedbackEvent(EventArgs e)
        {
            if (AppLayerCancelFeedbackEvent != null)
                AppLayerCancelFeedbackEvent(this, e);
        }

        /// <summary>
        /// Raised only when an inner model asks for the tab to be disabled; the vehicle-selection
        /// handler never raises it.
        /// </summary>
        public event EventHandler<EventArgs> DisableAttachedTab;

        private void OnDisableAttachedTab(EventArgs e)
        {
            if (DisableAttachedTab != null)
                DisableAttachedTab(this, e);            
        }

        /// <summary>
        /// Raised either on request from an inner model or when the hub marks a pre-construct EOBD
        /// vehicle as true.
        /// </summary>
        public event EventHandler<EventArgs> EnableAttachedTab;

        private void OnEnableAttachedTab(EventArgs e)
        {
            if (EnableAttachedTab != null)
                EnableAttachedTab(this, e);            
        }

        /// <summary>
        /// Event is raised when new information is available for display in the app layer
        /// </summary>
        public event EventHandler<EventArgs> ModelStateChanged;

        private void OnModelStateChanged(EventArgs e)
        {
            if (ModelStateChanged != null)
                ModelStateChanged(this, e);
        }

        /// <summary>
        /// Event is raised when the app layer has reset itself
        /// </summary>
        public event EventHandler<EventArgs> ModelReset;

        /// <summary>
        /// Also raised from the layer handler when the current model changes, not only when an
        /// inner model resets itself.
        /// </summary>
        private void OnModelReset(EventArgs e)
        {
            if (ModelReset != null)
                ModelReset(this, e);
        }

        /// <summary>
        /// Event is raised when an error has occured in the app layer
        /// </summary>
        public event EventHandler<DataTypes.Errors.ErrorEventArgs> ErrorEvent;

        private void OnErrorEvent(DataTypes.Errors.ErrorEventArgs e)
        {
            if (ErrorEvent != null)
                ErrorEvent(this, e);
        }

        /// <summary>
        /// Event is raised when a list is recieved for the app layer
        /// </summary>
        public event EventHandler<AppLayerBase.ListReceivedEventArgs> ListReceived;

        private void OnListReceived(AppLayerBase.ListReceivedEventArgs e)
        {
            if (ListReceived != null)
                ListReceived(this, e);
        }

        /// <summary>
        /// Event raised when a new screen is to be displayed for the app
        /// </summary>
        public event EventHandler<AppLayerBase.AppScreenModeEventArgs> AppScreenModeChanged;

        private void OnAppScreenModeChanged(AppLayerBase.AppScreenModeEventArgs e)
        {
            if (AppScreenModeChanged != null)
                AppScreenModeChanged(this, e);
        }

        /// <summary>
        /// Carries the list arguments from whichever inner model asked for the main menu.
        /// </summary>
        public event EventHandler<AppLayerBase.ListReceivedEventArgs> ShowMainMenu;

        /// <summary>
        /// Event raised to indicate that the EOBD functions should be shown
        /// </summary>
        public event EventHandler<EventArgs> ShowEOBDFunctions;

        #endregion
    }
}
