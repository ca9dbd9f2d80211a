using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Runtime.CommsFramework;


namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    /// <summary>
    /// this model is a wrapper for determining which model should be
    /// controlling the system configuration
    /// </summary>
    public class CompositeSystemConfigurationModel : ISystemConfigurationModel
    {
        #region Fields

        
        /// <summary>
        /// Both models are built eagerly and live as long as the composite. Only one is current at
        /// a time, but both stay subscribed, so events from either one are forwarded whichever is
        /// current.
        /// </summary>
        SystemConfigurationModel _threeGSystemConfigurationModel = new SystemConfigurationModel();
        SystemConfigurationModelH8 _h8SystemConfigurationModel = new SystemConfigurationModelH8();
        /// <summary>
        /// Assigned only in _hub__appModelLayerUpdated, so this is null until the hub reports an
        /// AppModelLayer. While it is null, properties and RequestLanguageChange go to the H8
        /// model, the VCI calls return CURRENT_MODEL_NULL, and SystemShutdown uses the dealer
        /// model.
        /// </summary>
        ISystemConfigurationModel _currentModel;//The main current model that will be controlling the system configuration

        /// <summary>
        /// The application's hub instance.
        /// </summary>
        private IHubAccess _hub = Hub.Instance;
        #endregion

        #region CSTR
        /// <summary>
        /// Each child event is forwarded with this composite as sender, so views see one model
        /// whichever child raised it. Only the dealer model supplies _updateMailSending. Only the
        /// H8 model supplies IPAddressConfiguration and LanguageConfiguration.
        /// </summary>
        public CompositeSystemConfigurationModel()
        {
            _threeGSystemConfigurationModel._updateMailSending               += new EventHandler<MailStateEventArgs>(_threeGSystemConfigurationModel__updateMailSending);
            _threeGSystemConfigurationModel.AppLayerCancelFeedbackEvent      += new EventHandler<EventArgs>(_threeGSystemConfigurationModel_AppLayerCancelFeedbackEvent);
            _threeGSystemConfigurationModel.AppLayerFeedbackEvent            += new EventHandler<FeedbackEventArgs>(_threeGSystemConfigurationModel_AppLayerFeedbackEvent);
            _threeGSystemConfigurationModel.AppScreenModeChanged             += new EventHandler<AppScreenModeEventArgs>(_threeGSystemConfigurationModel_AppScreenModeChanged);
            _threeGSystemConfigurationModel.DisableAttachedTab               += new EventHandler<EventArgs>(_threeGSystemConfigurationModel_DisableAttachedTab);
            _threeGSystemConfigurationModel.EnableAttachedTab                += new EventHandler<EventArgs>(_threeGSystemConfigurationModel_EnableAttachedTab);
            _threeGSystemConfigurationModel.ErrorEvent                       += new EventHandler<ErrorEventArgs>(_threeGSystemConfigurationModel_ErrorEvent);
            _threeGSystemConfigurationModel.ListReceived                     += new EventHandler<ListReceivedEventArgs>(_threeGSystemConfigurationModel_ListReceived);
            _threeGSystemConfigurationModel.ModelReset                       += new EventHandler<EventArgs>(_threeGSystemConfigurationModel_ModelReset);
            _threeGSystemConfigurationModel.ModelStateChanged                += new EventHandler<EventArgs>(_threeGSystemConfigurationModel_ModelStateChanged);

            _h8SystemConfigurationModel.AppLayerCancelFeedbackEvent          += new EventHandler<EventArgs>(_h8SystemConfigurationModel_AppLayerCancelFeedbackEvent);
            _h8SystemConfigurationModel.AppLayerFeedbackEvent                += new EventHandler<FeedbackEventArgs>(_h8SystemConfigurationModel_AppLayerFeedbackEvent);
            _h8SystemConfigurationModel.AppScreenModeChanged                 += new EventHandler<AppScreenModeEventArgs>(_h8SystemConfigurationModel_AppScreenModeChanged);
            _h8SystemConfigurationModel.DisableAttachedTab                   += new EventHandler<EventArgs>(_h8SystemConfigurationModel_DisableAttachedTab);
            _h8SystemConfigurationModel.EnableAttachedTab                    += new EventHandler<EventArgs>(_h8SystemConfigurationModel_EnableAttachedTab);
            _h8SystemConfigurationModel.ErrorEvent                           += new EventHandler<ErrorEventArgs>(_h8SystemConfigurationModel_ErrorEvent);
            _h8SystemConfigurationModel.IPAddressConfiguration               += new EventHandler<FeedbackEventIPAddressConfig>(_h8SystemConfigurationModel_IPAddressConfiguration);
            _h8SystemConfigurationModel.LanguageConfiguration                += new EventHandler<FeedbackEventLanguageConfig>(_h8SystemConfigurationModel_LanguageConfiguration);
            _h8SystemConfigurationModel.ListReceived                         += new EventHandler<ListReceivedEventArgs>(_h8SystemConfigurationModel_ListReceived);
            _h8SystemConfigurationModel.ModelReset                           += new EventHandler<EventArgs>(_h8SystemConfigurationModel_ModelReset);
            _h8SystemConfigurationModel.ModelStateChanged                    += new EventHandler<EventArgs>(_h8SystemConfigurationModel_ModelStateChanged);
        
            // The current model is chosen only when the hub publishes an AppModelLayer value.
            // Construction alone leaves _currentModel null.
            _hub._appModelLayerUpdated += new AppModelLayerUpdatedEventHandler(_hub__appModelLayerUpdated);
        }
        #endregion

        #region Events

        /// <summary>
        /// The event that will be raised when the mail sending state changes.
        /// </summary>
        public event EventHandler<MailStateEventArgs> _updateMailSending;

        /// <summary>
        /// The event that will be raised to indicate that the list of available ECU’s has changed.
        /// </summary>
        public event EventHandler<AvailableECUsEventArgs> AppLayerAvailableECUsEvent
        {
            //Not needed
            add { }
            // The handler is discarded, so subscribers to AppLayerAvailableECUsEvent are never
            // called.
            remove { }
        }

        /// <summary>
        /// The event that will be raised when the App Layer requires a change in the MDI App Screen.
        /// </summary>
        public event EventHandler<AppScreenModeEventArgs> AppScreenModeChanged;

        /// <summary>
        /// The event that will be raised when the App Layer requests the MDI App to disable the Attached Tab.
        /// </summary>
        public event EventHandler<EventArgs> DisableAttachedTab;

        /// <summary>
        /// The event that will be raised when the App Layer requests the MDI App to enable the Attached Tab.
        /// </summary>
        public event EventHandler<EventArgs> EnableAttachedTab;

        /// <summary>
        /// The event that will be raised when a general error occurs inside the Model.
        /// </summary>
        public event EventHandler<ErrorEventArgs> ErrorEvent;


        /// <summary>
        /// The event that will be raised when the App Layer component is ready to send its menu items.
        ///<!-- This is a request from the View to the Model to construct the menu items. After this event, the
        ///view will be expecting to receive a number of ListReceivedEventArgs objects that will be used to
        ///construct the menu.-->
        /// </summary>
        public event EventHandler<ListReceivedEventArgs> ListReceived;

        
        /// <summary>
        /// Raised when either child resets, and also by the composite itself each time the current
        /// model switches.
        /// </summary>
        public event EventHandler<EventArgs> ModelReset;


        public event EventHandler<EventArgs> ModelStateChanged;

        #region IAppLayerModelBase Events

        /// <summary>
        /// The AppLayerFeedbackEvent will be raised when information is required from the BrineTra-3G user.
        /// </summary>
        public event EventHandler<FeedbackEventArgs> AppLayerFeedbackEvent;
        
        /// <summary>
        /// Event raised when the current state of the model needs to be cancelled. This will usually
        /// coincide with something asking for user input and the user will be able to cancel that.
        /// </summary>
        public event EventHandler<EventArgs> AppLayerCancelFeedbackEvent;
        #endregion


        /// <summary>
        /// Event that occurs when the model needs to send back an IP Address for configuration, i.e. EltHost
        /// </summary>
        public event EventHandler<FeedbackEventIPAddressConfig> IPAddressConfiguration;

        /// <summary>
        /// Event that occurs when the model needs to send back a language for configuration
        /// </summary>
        public event EventHandler<FeedbackEventLanguageConfig> LanguageConfiguration;

        #endregion

        #region H8 Configuration Model Events
        
        /// <summary>
        /// H8 forwarders re-raise the child event with the composite as sender and the same args.
        /// They do not check whether H8 is the current model. With no subscribers nothing happens.
        /// </summary>
        void _h8SystemConfigurationModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (ModelStateChanged != null)
            {
                ModelStateChanged(this, e);
            }
        }

        void _h8SystemConfigurationModel_ModelReset(object sender, EventArgs e)
        {
            if (ModelReset != null)
            {
                ModelReset(this, e);
            }
        }

        void _h8SystemConfigurationModel_ListReceived(object sender, ListReceivedEventArgs e)
        {
            if (ListReceived != null)
            {
                ListReceived.Invoke(this, e);
            }
        }

        void _h8SystemConfigurationModel_LanguageConfiguration(object sender, FeedbackEventLanguageConfig e)
        {
            if (LanguageConfiguration != null)
            {
                LanguageConfiguration.Invoke(this, e);
            }
        }

        void _h8SystemConfigurationModel_IPAddressConfiguration(object sender, FeedbackEventIPAddressConfig e)
        {
            if (IPAddressConfiguration != null)
            {
                IPAddressConfiguration.Invoke(this, e);
            }
        }

        void _h8SystemConfigurationModel_ErrorEvent(object sender, ErrorEventArgs e)
        {
            if (ErrorEvent != null)
            {
                ErrorEvent.Invoke(this, e);
            }
        }

        void _h8SystemConfigurationModel_EnableAttachedTab(object sender, EventArgs e)
        {
            if (EnableAttachedTab != null)
            {
                EnableAttachedTab.Invoke(this, e);
            }
        }

        void _h8SystemConfigurationModel_DisableAttachedTab(object sender, EventArgs e)
        {
            if (DisableAttachedTab != null)
            {
                DisableAttachedTab.Invoke(this, e);
            }
        }

        void _h8SystemConfigurationModel_AppScreenModeChanged(object sender, AppScreenModeEventArgs e)
        {
            if (AppScreenModeChanged != null)
            {
                AppScreenModeChanged.Invoke(this, e);
            }
        }

        void _h8SystemConfigurationModel_AppLayerFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (AppLayerFeedbackEvent != null)
            {
                AppLayerFeedbackEvent.Invoke(this, e);
            }
        }

        void _h8SystemConfigurationModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                AppLayerCancelFeedbackEvent.Invoke(this, e);
            }
        }
        #endregion

        #region Dealer Configuration Model Events
        /// <summary>
        /// Dealer forwarders behave like the H8 ones: same args, composite as sender, no check of
        /// the current model.
        /// </summary>
        void _threeGSystemConfigurationModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (ModelStateChanged != null)
            {
                ModelStateChanged(this, e);
            }
        }

        void _threeGSystemConfigurationModel_ModelReset(object sender, EventArgs e)
        {
            if (ModelReset != null)
            {
                ModelReset(this, e);
            }
        }

        void _threeGSystemConfigurationModel_ListReceived(object sender, ListReceivedEventArgs e)
        {
            if (ListReceived != null)
            {
                ListReceived.Invoke(this, e);
            }
        }

        void _threeGSystemConfigurationModel_ErrorEvent(object sender, ErrorEventArgs e)
        {
            if (ErrorEvent != null)
            {
                ErrorEvent.Invoke(this, e);
            }
        }

        void _threeGSystemConfigurationModel_EnableAttachedTab(object sender, EventArgs e)
        {
            if (EnableAttachedTab != null)
            {
                EnableAttachedTab.Invoke(this, e);
            }
        }

        void _threeGSystemConfigurationModel_DisableAttachedTab(object sender, EventArgs e)
        {
            if (DisableAttachedTab != null)
            {
                DisableAttachedTab.Invoke(this, e);
            }
        }

        void _threeGSystemConfigurationModel_AppScreenModeChanged(object sender, AppScreenModeEventArgs e)
        {
            if (AppScreenModeChanged != null)
            {
                AppScreenModeChanged.Invoke(this, e);
            }
        }

        void _threeGSystemConfigurationModel_AppLayerFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (AppLayerFeedbackEvent != null)
            {
                AppLayerFeedbackEvent.Invoke(this, e);
            }
        }

        void _threeGSystemConfigurationModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                AppLayerCancelFeedbackEvent.Invoke(this, e);
            }
        }

        /// <summary>
        /// Only the dealer model raises mail state changes; H8 has no such event wired.
        /// </summary>
        void _threeGSystemConfigurationModel__updateMailSending(object sender, MailStateEventArgs e)
        {
            if (_updateMailSending != null)
            {
                _updateMailSending.Invoke(this, e);
            }
        }
        #endregion
        #region Properties


        public List<ConnectionMode> SupportedConnectionModes
        {
            get
            {
                // Reference comparison: any other value of _currentModel, including null, selects
                // the H8 model.
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    return _threeGSystemConfigurationModel.SupportedConnectionModes;
                }
                else 
                {
                    return _h8SystemConfigurationModel.SupportedConnectionModes;                
                }
            }
            
        }

        /// <summary>
        /// This property gets/sets the current SCS connection mode.
        /// </summary>
        public ConnectionMode CurrentConnectionMode
        {
            get
            {
                // Same routing as SupportedConnectionModes. A null current model sends both reads
                // and writes to the H8 model.
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    return _threeGSystemConfigurationModel.CurrentConnectionMode;
                }
                else
                {
                    return _h8SystemConfigurationModel.CurrentConnectionMode;
                }
            }
            set
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    _threeGSystemConfigurationModel.CurrentConnectionMode = value;
                }
                else
                {
                    _h8SystemConfigurationModel.CurrentConnectionMode = value;
                }
            }
        }


        /// <summary>
        /// Gets the current Company Name
        /// </summary>
        public string CurrentCompanyName
        {
            get
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    return _threeGSystemConfigurationModel.CurrentCompanyName;
                }
                else
                {
                    return _h8SystemConfigurationModel.CurrentCompanyName;
                }
            }
            set
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    _threeGSystemConfigurationModel.CurrentCompanyName = value;
                }
                else
                {
                    _h8SystemConfigurationModel.CurrentCompanyName = value;
                }
            }
        }

        /// <summary>
        /// Gets the current Address
        /// </summary>
        public string CurrentCompanyAddress
        {
            get
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    return _threeGSystemConfigurationModel.CurrentCompanyAddress;
                }
                else
                {
                    return _h8SystemConfigurationModel.CurrentCompanyAddress;
                }
            }
            set
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    _threeGSystemConfigurationModel.CurrentCompanyAddress = value;
                }
                else
                {
                    _h8SystemConfigurationModel.CurrentCompanyAddress = value;
                }
            }
        }

        /// <summary>
        /// Gets the current Telephone
        /// </summary>
        public string CurrentCompanyTelephone
        {
            get
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    return _threeGSystemConfigurationModel.CurrentCompanyTelephone;
                }
                else
                {
                    return _h8SystemConfigurationModel.CurrentCompanyTelephone;
                }
            }
            set
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    _threeGSystemConfigurationModel.CurrentCompanyTelephone = value;
                }
                else
                {
                    _h8SystemConfigurationModel.CurrentCompanyTelephone = value;
                }
            }
        }

        /// <summary>
        /// This property gets/sets the current language.
        /// </summary>
        public string CurrentLanguage
        {
            get
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    return _threeGSystemConfigurationModel.CurrentLanguage;
                }
                else
                {
                    return _h8SystemConfigurationModel.CurrentLanguage;
                }
            }
            set
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    _threeGSystemConfigurationModel.CurrentLanguage = value;
                }
                else
                {
                    _h8SystemConfigurationModel.CurrentLanguage = value;
                }
            }
        }

        /// <summary>
        /// This property gets the supported languages.  Key is language name descrption, value is
        /// the language culture descripter
        /// </summary>
        public Dictionary<string, string> SupportedLanguages
        {
            get
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    return _threeGSystemConfigurationModel.SupportedLanguages;
                }
                else
                {
                    return _h8SystemConfigurationModel.SupportedLanguages;
                }
            }
        }

        /// <summary>
        /// This property sets the path and file name of the User Settings file.
        /// </summary>
        public string UserSettingsFilePath
        {
            // Write-only. The path is pushed to both models so whichever becomes current already
            // has it, and setting it again overwrites both.
            set
            {
                _threeGSystemConfigurationModel.UserSettingsFilePath = value;
                _h8SystemConfigurationModel.UserSettingsFilePath = value;
      
            }
        }

        /// <summary>
        /// This property gets/sets whether the wireless connection has been configured.
        /// </summary>
        public bool WirelessConfigured
        {
            get
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    return _threeGSystemConfigurationModel.WirelessConfigured;
                }
                else
                {
                    return _h8SystemConfigurationModel.WirelessConfigured;
                }
            }
            set
            {
                if (_currentModel == _threeGSystemConfigurationModel)
                {
                    _threeGSystemConfigurationModel.WirelessConfigured = value;
                }
                else
                {
                    _h8SystemConfigurationModel.WirelessConfigured = value;
                }
            }
        }

        #endregion
        #region Methods
/// <summary>
/// Requests a change in language based upon the string passed in.  Will use the list of supported
/// languages to determine if the requested change is supported.
/// </summary>
/// <param name="language"></param>
        public bool RequestLanguageChange(string language)
        {
            // Null current model routes the request to the H8 model; the dealer model is used only
            // when it is the current one.
            if (_currentModel == _threeGSystemConfigurationModel)
            {
                return _threeGSystemConfigurationModel.RequestLanguageChange(language);
            }
            else
            {
                return _h8SystemConfigurationModel.RequestLanguageChange(language);
            }
        }
#endregion
        #region Hub Methods

		/// <summary>
        /// Called when [_hub _app model layer updated].
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="e">The <see cref="Brinetra.ThreeG.Utilities.Hub.HubUpdateEventArgs"/> instance containing the event data.</param>
        private void _hub__appModelLayerUpdated(object obj, HubUpdateEventArgs e)
        {
            // Only the AppModelLayer key is acted on; other keys in the same update are ignored.
            foreach (HubAccessId key in e._data.Keys)
            {
                switch (key)
                {
                    case HubAccessId.AppModelLayer:
                        ISystemConfigurationModel model;
                        // The value is unboxed to AppModelLayer; a value of any other type throws
                        // InvalidCastException.
                        if ((AppModelLayer)e._data[key] == AppModelLayer.H8)
                        {
                            model = _h8SystemConfigurationModel;
                        }
                        else if ((AppModelLayer)e._data[key] == AppModelLayer.ThreeG)
                        {
                            model = _threeGSystemConfigurationModel;
                        }
                        else
                        {
                            // An unrecognised layer clears the current model, so ModelInUse
                            // becomes Null and the VCI calls report CURRENT_MODEL_NULL.
                            model = null;
                        }

                        // ModelReset is raised only on a real change. Repeated updates naming the
                        // same layer raise nothing.
                        if (_currentModel != model)
                        {
                            _currentModel = model;
                         
                            if (ModelReset != null)
                            {
                                ModelReset(this, new EventArgs());
                            }

                        }
                        break;
                }
            }
        }


        #region IApp Layer Model Members
        /// <summary>
        /// Initialise the VCI
        /// </summary>
        /// <returns>Error codes</returns>
        public Brinetra.ThreeG.DataTypes.Errors.Error ResetVCI()
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            // With no current model this returns a MINOR error instead of throwing.
            if (_currentModel != null)
            {
                error = _currentModel.ResetVCI();
            }
            else
            {
                error = new Brinetra.ThreeG.DataTypes.Errors.Error(null,
                        Brinetra.ThreeG.DataTypes.Errors.ErrorLevel.MINOR,
                        Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.CURRENT_MODEL_NULL,
                        "Current Model is NUll",
                        string.Empty);
            }
            return error;
        }

        /// <summary>
        /// Stop the VCI
        /// </summary>
        /// <returns>Error codes</returns>
        public Brinetra.ThreeG.DataTypes.Errors.Error StopVCI()
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            // With no current model this returns the same MINOR CURRENT_MODEL_NULL error as
            // ResetVCI.
            if (_currentModel != null)
            {
                error = _currentModel.StopVCI();
            }
            else
            {
                error = new Brinetra.ThreeG.DataTypes.Errors.Error(null,
                        Brinetra.ThreeG.DataTypes.Errors.ErrorLevel.MINOR,
                        Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.CURRENT_MODEL_NULL,
                        "Current Model is NUll",
                        string.Empty);
            }
            return error;
        }
        /// <summary>
        /// Requests a system shutdown through the current model, or the dealer model when none is set.
        /// </summary>
        /// <param name="confirmationRequired"></param>
        /// <returns></returns>
        public Brinetra.ThreeG.DataTypes.Errors.Error SystemShutdown(bool confirmationRequired)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            // Unlike the VCI calls, a missing current model does not give an error here: the
            // dealer model handles the shutdown.
            if (_currentModel != null)
            {
                error = _currentModel.SystemShutdown(confirmationRequired);
            }
            else
            {
                error = _threeGSystemConfigurationModel.SystemShutdown(confirmationRequired);
            }
            return error;
        }

        /// <summary>
        /// Informs the DiagHomeMenu in the Model that the tab has been deselected.
        /// The tab on the mdi screen holds the DiagHomeMenu components
        /// 
        /// </summary>
        /// <returns></returns>
        public Brinetra.ThreeG.DataTypes.Errors.Error TabDeselected()
        {
            // Both models are told, whichever is current, and both calls always run. The dealer
            // error wins. The H8 error is returned only when the dealer call returns null; for
            // example, if both fail, only the dealer error comes back.
            Brinetra.ThreeG.DataTypes.Errors.Error error = _threeGSystemConfigurationModel.TabDeselected();
            Brinetra.ThreeG.DataTypes.Errors.Error h8Error = _h8SystemConfigurationModel.TabDeselected();


            if (error == null)
            {
                return h8Error;
            }
            else
            {
                return error;
            }
        }

        /// <summary>
        /// Informs the DiagHomeMenu in the Model that the tab has been selected.
        /// The tab on the mdi screen holds the DiagHomeMenu components
        /// 
        /// </summary>
        /// <returns></returns>
        public Brinetra.ThreeG.DataTypes.Errors.Error TabSelected()
        {
            // Same rule as TabDeselected: both models are notified, and the dealer error takes
            // precedence over the H8 error.
            Brinetra.ThreeG.DataTypes.Errors.Error error = _threeGSystemConfigurationModel.TabSelected();
            Brinetra.ThreeG.DataTypes.Errors.Error h8Error = _h8SystemConfigurationModel.TabSelected();


            if (error == null)
            {
                return h8Error;
            }
            else
            {
                return error;
            }
        }
        /// <summary>
        /// Menu Up button on the UI has been selected.  This will cause the lists to revert to
        /// higher menu lists dependant upon the system configuration of the list.
        /// </summary>
        /// <returns></returns>
        public Brinetra.ThreeG.DataTypes.Errors.Error MenuUpSelected()
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            // With no current model the call is dropped and null is returned, so the caller sees
            // no error.
            if (_currentModel != null)
            {
                error = _currentModel.MenuUpSelected();
            }
            return error;
        }

        /// <summary>
        /// Called when a list item within the system configuration tree has been selected.
        /// </summary>
        /// <param name="menuOption">
        /// This is the list item that has been selected from the list
        /// </param>
        /// <returns></returns>
        public Brinetra.ThreeG.DataTypes.Errors.Error ListItemSelected(MenuItem3G menuOption)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            // Dropped with a null result when no model is current.
            if (_currentModel != null)
            {
                error = _currentModel.ListItemSelected(menuOption);
            }
            return error;
        }

        /// <summary>
        /// Handles response received.
        /// </summary>
        /// <param name="feedbackIdentifier">The feedback identifier.</param>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        public Brinetra.ThreeG.DataTypes.Errors.Error ResponseSelected(string feedbackIdentifier, Brinetra.ThreeG.DataTypes.Feedback.FeedbackEventResponse response)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            // Dropped with a null result when no model is current.
            if (_currentModel != null)
            {
                error = _currentModel.ResponseSelected(feedbackIdentifier, response);
            }
            return error;
        }
        /// <summary>
        /// Handles response selected.
        /// </summary>
        /// <param name="feedbackIdentifier">The feedback identifier.</param>
        /// <param name="response">The response.</param>
        /// <param name="responseData">The response data.</param>
        /// <returns></returns>
        public Brinetra.ThreeG.DataTypes.Errors.Error ResponseSelected(string feedbackIdentifier, Brinetra.ThreeG.DataTypes.Feedback.FeedbackEventResponse response, List<byte> responseData)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            // Dropped with a null result when no model is current; responseData is passed through
            // untouched.
            if (_currentModel != null)
            {
                error = _currentModel.ResponseSelected(feedbackIdentifier, response, responseData);
            }
            return error;
        }
        #endregion
        /// <summary>
        /// Disposes both underlying system configuration models.
        /// </summary>
        public void Dispose()
        {
            // Both children are disposed whichever one is current.
            _hub._appModelLayerUpdated -= new AppModelLayerUpdatedEventHandler(_hub__appModelLayerUpdated);
            _threeGSystemConfigurationModel.Dispose();
            _h8SystemConfigurationModel.Dispose();
        }
        #endregion

        #region Model Multi-Plexing
        public CurrentModelType ModelInUse
        {
            get
            {
                // Null is reported only while no model is current.
                CurrentModelType modelInUse = CurrentModelType.Null;

                if (_currentModel != null)
                {
                    // Exact type match: any other non-null model, including a type derived from
                    // SystemConfigurationModelH8, reports ThreeG.
                    if (_currentModel.GetType() == typeof(SystemConfigurationModelH8))
                    {
                        modelInUse = CurrentModelType.H8;
                    }
                    else
                    {
                        modelInUse = CurrentModelType.ThreeG;
                    }
                }

                return modelInUse;
            }
        }
        #endregion


    }
}
