using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.AppLayer.Actuator;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Utilities.Hub;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    /// <summary>
    /// Routes every call to whichever model the hub's app model layer selects. It also re-raises
    /// each child model's events with this object as sender, so subscribers never need to know
    /// which layer is active.
    /// </summary>
    public class CompositeForceOutputModel : IForceOutputModel
    {
        #region Constructor

        public CompositeForceOutputModel()
        {
            // Both child models are subscribed for the whole lifetime of this object, whether or
            // not they are current. Events from the inactive model are forwarded as well.
            this._threeGForceOutputModel.ModelReset += new EventHandler<EventArgs>(this._threeGForceOutputModel_ModelReset);
            this._threeGForceOutputModel.ModelStateChanged += new EventHandler<EventArgs>(this._threeGForceOutputModel_ModelStateChanged);
            this._threeGForceOutputModel.ListReceived += new EventHandler<AppLayerBase.ListReceivedEventArgs>(this._threeGForceOutputModel_ListReceived);
            this._threeGForceOutputModel.AppLayerFeedbackEvent += new EventHandler<FeedbackEventArgs>(this._threeGForceOutputModel_AppLayerFeedbackEvent);
            this._threeGForceOutputModel.AppLayerCancelFeedbackEvent += new EventHandler<EventArgs>(this._threeGForceOutputModel_AppLayerCancelFeedbackEvent);
            this._threeGForceOutputModel.AppScreenModeChanged += new EventHandler<AppLayerBase.AppScreenModeEventArgs>(this._threeGForceOutputModel_AppScreenModeChanged);
            this._threeGForceOutputModel.EnableAttachedTab += new EventHandler<EventArgs>(this._threeGForceOutputModel_EnableAttachedTab);
            this._threeGForceOutputModel.DisableAttachedTab += new EventHandler<EventArgs>(this._threeGForceOutputModel_DisableAttachedTab);
            this._threeGForceOutputModel.ErrorEvent += new EventHandler<ErrorEventArgs>(this._threeGForceOutputModel_ErrorEvent);
            this._threeGForceOutputModel._newForceDataEvent += new NewForceDataListEventHandler(this._threeGForceOutputModel__newForceDataEvent);
            this._threeGForceOutputModel.DataUpdated += new NewForceDataListEventHandler(this._threeGForceOutputModel_DataUpdated);
            this._threeGForceOutputModel.ShowMainMenu += new EventHandler<AppLayerBase.ListReceivedEventArgs>(_threeGForceOutputModel_ShowMainMenu);

            // The actuator model's events are forwarded too, but it never becomes _currentModel,
            // because the hub handler only assigns the 3G or H8 model.
            this._threeGActuatorModel._newActuatorListEvent += new EventHandler(this._threeGActuatorModel__newActuatorListEvent);
            this._threeGActuatorModel._updateUIState += new EventHandler(this._threeGActuatorModel__updateUIState);
            this._threeGActuatorModel._actuatorStateChange += new EventHandler<ActuatorFeedbackEventArgs>(this._threeGActuatorModel__actuatorStateChange);

            this._h8ForceOutputModel.ModelReset += new EventHandler<EventArgs>(this._h8ForceOutputModel_ModelReset);
            this._h8ForceOutputModel.ModelStateChanged += new EventHandler<EventArgs>(this._h8ForceOutputModel_ModelStateChanged);
            this._h8ForceOutputModel.ListReceived += new EventHandler<AppLayerBase.ListReceivedEventArgs>(this._h8ForceOutputModel_ListReceived);
            this._h8ForceOutputModel.AppLayerFeedbackEvent += new EventHandler<FeedbackEventArgs>(this._h8ForceOutputModel_AppLayerFeedbackEvent);
            this._h8ForceOutputModel.AppLayerCancelFeedbackEvent += new EventHandler<EventArgs>(this._h8ForceOutputModel_AppLayerCancelFeedbackEvent);
            this._h8ForceOutputModel.AppScreenModeChanged += new EventHandler<AppLayerBase.AppScreenModeEventArgs>(this._h8ForceOutputModel_AppScreenModeChanged);
            this._h8ForceOutputModel.EnableAttachedTab += new EventHandler<EventArgs>(this._h8ForceOutputModel_EnableAttachedTab);
            this._h8ForceOutputModel.DisableAttachedTab += new EventHandler<EventArgs>(this._h8ForceOutputModel_DisableAttachedTab);
            this._h8ForceOutputModel.ErrorEvent += new EventHandler<ErrorEventArgs>(this._h8ForceOutputModel_ErrorEvent);
            this._h8ForceOutputModel._newForceDataEvent += new NewForceDataListEventHandler(this._h8ForceOutputModel__newForceDataEvent);
            this._h8ForceOutputModel.DataUpdated += new NewForceDataListEventHandler(this._h8ForceOutputModel_DataUpdated);
            this._h8ForceOutputModel.ShowMainMenu += new EventHandler<AppLayerBase.ListReceivedEventArgs>(_h8ForceOutputModel_ShowMainMenu);

            // The hub subscription is made last, so a layer change can only select a model whose
            // events are already wired. Dispose removes this handler.
            this._hub._appModelLayerUpdated += this._hub__appModelLayerUpdated;
        }

        /// <summary>
        /// Maps the hub's APP_MODEL_LAYER value to a child model. Any other layer value gives null,
        /// which turns every routed call into a no-op or default.
        /// </summary>
        private void _hub__appModelLayerUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId id in e._data.Keys)
            {
                if (id == HubAccessId.APP_MODEL_LAYER)
                {
                    IForceOutputModel newModel;
                    if ((AppModelLayer)e._data[id] == AppModelLayer.H8)
                    {
                        newModel = this._h8ForceOutputModel;
                    }
                    else if ((AppModelLayer)e._data[id] == AppModelLayer.ThreeG)
                    {
                        newModel = this._threeGForceOutputModel;
                    }
                    else
                    {
                        newModel = null;
                    }

                    // ModelReset is raised only on an actual switch. A repeated update with the
                    // same layer leaves the current session untouched.
                    if (_currentModel != newModel)
                    {
                        _currentModel = newModel;

                        if (ModelReset != null)
                        {
                            //Vehicle has changed - model has been reset;
                            ModelReset(this, new EventArgs());
                        }
                    }
                }
            }
        }

        private void _threeGForceOutputModel_ShowMainMenu(object sender, AppLayerBase.ListReceivedEventArgs e)
        {
            if (this.ShowMainMenu != null)
            {
                this.ShowMainMenu(this, e);
            }
        }

        private void _h8ForceOutputModel_ShowMainMenu(object sender, AppLayerBase.ListReceivedEventArgs e)
        {
            if (this.ShowMainMenu != null)
            {
                this.ShowMainMenu(this, e);
            }
        }

        private void _threeGForceOutputModel__newForceDataEvent(object obj, ForceDataEventArgs e)
        {
            if (this._newForceDataEvent != null)
            {
                this._newForceDataEvent(this, e);
            }
        }

        private void _h8ForceOutputModel__newForceDataEvent(object obj, ForceDataEventArgs e)
        {
            if (this._newForceDataEvent != null)
            {
                this._newForceDataEvent(this, e);
            }
        }

        private void _threeGForceOutputModel_DataUpdated(object obj, ForceDataEventArgs e)
        {
            if (this.DataUpdated != null)
            {
                this.DataUpdated(this, e);
            }
        }

        private void _h8ForceOutputModel_DataUpdated(object obj, ForceDataEventArgs e)
        {
            if (this.DataUpdated != null)
            {
                this.DataUpdated(this, e);
            }
        }

        private void _threeGForceOutputModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (ModelStateChanged != null)
            {
                this.ModelStateChanged(this, e);
            }
        }

        private void _h8ForceOutputModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (ModelStateChanged != null)
            {
                this.ModelStateChanged(this, e);
            }
        }

        private void _threeGForceOutputModel_ModelReset(object sender, EventArgs e)
        {
            if (ModelReset != null)
            {
                this.ModelReset(this, e);
            }
        }

        private void _h8ForceOutputModel_ModelReset(object sender, EventArgs e)
        {
            if (ModelReset != null)
            {
                this.ModelReset(this, e);
            }
        }

        private void _threeGForceOutputModel_ListReceived(object sender, AppLayerBase.ListReceivedEventArgs e)
        {
            if (ListReceived != null)
            {
                this.ListReceived(this, e);
            }
        }

        private void _h8ForceOutputModel_ListReceived(object sender, AppLayerBase.ListReceivedEventArgs e)
        {
            if (ListReceived != null)
            {
                this.ListReceived(this, e);
            }
        }

        private void _threeGForceOutputModel_ErrorEvent(object sender, ErrorEventArgs e)
        {
            if (ErrorEvent != null)
            {
                this.ErrorEvent(this, e);
            }
        }

        private void _h8ForceOutputModel_ErrorEvent(object sender, ErrorEventArgs e)
        {
            if (ErrorEvent != null)
            {
                this.ErrorEvent(this, e);
            }
        }

        private void _threeGForceOutputModel_EnableAttachedTab(object sender, EventArgs e)
        {
            if (EnableAttachedTab != null)
            {
                this.EnableAttachedTab(this, e);
            }
        }

        private void _h8ForceOutputModel_EnableAttachedTab(object sender, EventArgs e)
        {
            if (EnableAttachedTab != null)
            {
                this.EnableAttachedTab(this, e);
            }
        }

        private void _threeGForceOutputModel_DisableAttachedTab(object sender, EventArgs e)
        {
            if (DisableAttachedTab != null)
            {
                this.DisableAttachedTab(this, e);
            }
        }

        private void _h8ForceOutputModel_DisableAttachedTab(object sender, EventArgs e)
        {
            if (DisableAttachedTab != null)
            {
                this.DisableAttachedTab(this, e);
            }
        }

        private void _threeGForceOutputModel_AppScreenModeChanged(object sender, AppLayerBase.AppScreenModeEventArgs e)
        {
            if (AppScreenModeChanged != null)
            {
                this.AppScreenModeChanged(this, e);
            }
        }

        private void _h8ForceOutputModel_AppScreenModeChanged(object sender, AppLayerBase.AppScreenModeEventArgs e)
        {
            if (AppScreenModeChanged != null)
            {
                this.AppScreenModeChanged(this, e);
            }
        }

        private void _threeGForceOutputModel_AppLayerFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (AppLayerFeedbackEvent != null)
            {
                this.AppLayerFeedbackEvent(this, e);
            }
        }

        private void _h8ForceOutputModel_AppLayerFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (AppLayerFeedbackEvent != null)
            {
                this.AppLayerFeedbackEvent(this, e);
            }
        }

        private void _threeGForceOutputModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                this.AppLayerCancelFeedbackEvent(this, e);
            }
        }

        private void _h8ForceOutputModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                this.AppLayerCancelFeedbackEvent(this, e);
            }
        }

        private void _threeGActuatorModel__newActuatorListEvent(object sender, EventArgs e)
        {
            if (_newActuatorListEvent != null)
            {
                _newActuatorListEvent(this, e);
            }
        }

        private void _threeGActuatorModel__actuatorStateChange(object sender, ActuatorFeedbackEventArgs e)
        {
            if (_actuatorStateChange != null)
            {
                _actuatorStateChange(this, e);
            }
        }

        private void _threeGActuatorModel__updateUIState(object sender, EventArgs e)
        {
            if (_updateUIState != null)
            {
                _updateUIState(this, e);
            }
        }

        #endregion Constructor

        #region Private Members

        /// <summary>
        /// Null until the hub reports a known layer. Every member below checks for null before
        /// delegating.
        /// </summary>
        private IForceOutputModel _currentModel;

        private ActuatorModel _threeGActuatorModel = new ActuatorModel();

        private ForceOutputModel _threeGForceOutputModel = new ForceOutputModel();

        private ForceOutputModelH8 _h8ForceOutputModel = new ForceOutputModelH8();

        /// <summary>
        /// The hub intance (for data access)
        /// </summary>
        private IHubAccess _hub = Hub.Instance;

        #endregion Private Members

        #region CompositeForceOutputModel

        public bool ForceRunning
        {
            get
            {
                // With no current model, ForceRunning reads false and writes are dropped.
                return this._currentModel != null && this._currentModel.ForceRunning;
            }
            set
            {
                if(this._currentModel != null)
                {
                    this._currentModel.ForceRunning = value;
                }
            }
        }

        public ForceOutputMode CurrentForceOutputMode
        {
            get
            {
                if (this._currentModel != null)
                {
                    return this._currentModel.CurrentForceOutputMode;
                }
                else
                {
                    // SessionMode is the reported default when no layer is selected.
                    return ForceOutputMode.SessionMode;
                }
            }
        }

        public bool CanStartForceOutput
        {
            get
            {
                return this._currentModel != null && this._currentModel.CanStartForceOutput;
            }
        }

        public bool CanStartActuators
        {
            get { return this._currentModel != null && this._currentModel.CanStartActuators; }
        }

        public ActuatorModelStateType ModelState
        {
            get { return this._currentModel == null ? ActuatorModelStateType.Idle : this._currentModel.ModelState; }
            set { if (this._currentModel != null) this._currentModel.ModelState = value; }
        }

        public bool ForceOutputCanNavigateBack
        {
            get
            {
                return this._currentModel != null && this._currentModel.ForceOutputCanNavigateBack;
            }
        }

        public string CurrentMenu
        {
            get
            {
                if (this._currentModel != null)
                {
                    return this._currentModel.CurrentMenu;
                }

                return string.Empty;
            }
        }

        public void ReturnToMainMenu()
        {
            if (this._currentModel != null)
            {
                this._currentModel.ReturnToMainMenu();
            }
        }

        public Error PauseForceDataSession()
        {
            if (this._currentModel != null)
            {
                return this._currentModel.PauseForceDataSession();
            }
            else
            {
                return null;
            }
        }

        public Error RestartLiveDataSession()
        {
            if (this._currentModel != null)
            {
                return this._currentModel.RestartLiveDataSession();
            }
            else
            {
                return null;
            }
        }

        public Error ResumeForceDataSession()
        {
            if (this._currentModel != null)
            {
                return this._currentModel.ResumeForceDataSession();
            }
            else
            {
                return null;
            }
        }

        public List<ForceDataItem> ReturnListofECUForceData()
        {
            if (this._currentModel != null)
            {
                return this._currentModel.ReturnListofECUForceData();
            }
            else
            {
                // Returns a new empty list rather than null, so callers can enumerate it without a
                // check.
                return new List<ForceDataItem>();
            }
        }

        public Error StartForceDataSession(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            if (this._currentModel != null)
            {
                return this._currentModel.StartForceDataSession(dataItems, updateValues);
            }
            else
            {
                return null;
            }
        }

        public Error StopForceDataSession()
        {
            if (this._currentModel != null)
            {
                return this._currentModel.StopForceDataSession();
            }
            else
            {
                return null;
            }
        }


        public Error UpdateForceOutputValues(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            if (this._currentModel != null)
            {
                return this._currentModel.UpdateForceOutputValues(dataItems, updateValues);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the other routed calls, this one reports an error when no model is selected,
        /// rather than returning null.
        /// </summary>
        public Error ResetVCI()
        {
            Error rtn = null;

            if (this._currentModel != null)
            {
                rtn = this._currentModel.ResetVCI();
            }
            else
            {
                // CONTINUENOLOG level with Unknown marks a missing model as non-fatal, and it
                // is not logged.
                rtn = new Error(null, ErrorLevel.CONTINUENOLOG, ErrorNumberType.Unknown, "Current Model is Null", string.Empty);
            }

            return rtn;
        }

        public Error StopVCI()
        {
            Error rtn = null;

            if (this._currentModel != null)
            {
                rtn = this._currentModel.StopVCI();
            }

            return rtn;
        }

        /// <summary>
        /// Shutdown must still reach a VCI before any layer is chosen, so a null current model
        /// falls back to the 3G model.
        /// </summary>
        public Error SystemShutdown(bool confirmationRequired)
        {
            Error rtn = null;

            if (this._currentModel != null)
            {
                rtn = this._currentModel.SystemShutdown(confirmationRequired);
            }
            else
            {
                //Drive this down the 3G route by deafult
                rtn = this._threeGForceOutputModel.SystemShutdown(confirmationRequired);
            }

            return rtn;
        }

        /// <summary>
        /// Tab changes go to every child model, not just the current one, so an inactive model also
        /// gets its tab state updated. The actuator model's result is ignored.
        /// </summary>
        public Error TabDeselected()
        {
            Error error1 = this._threeGForceOutputModel.TabDeselected();
            Error error2 = this._h8ForceOutputModel.TabDeselected();

            this._threeGActuatorModel.TabDeselected();

            // When both models fail, only the 3G error is returned and the H8 error is lost.
            if (error1 != null)
            {
                return error1;
            }

            return error2;
        }

        public Error TabSelected()
        {
            Error error1 = this._threeGForceOutputModel.TabSelected();
            Error error2 = this._h8ForceOutputModel.TabSelected();

            this._threeGActuatorModel.TabSelected();

            // Same precedence as TabDeselected: the 3G error wins over the H8 error.
            if (error1 != null)
            {
                return error1;
            }
            
            return error2;
        }

        public Error MenuUpSelected()
        {
            Error rtn = null;

            if (this._currentModel != null)
            {
                rtn = this._currentModel.MenuUpSelected();
            }

            return rtn;
        }

        public Error ListItemSelected(MenuItem3G menuOption)
        {
            Error rtn = null;

            if (this._currentModel != null)
            {
                rtn = this._currentModel.ListItemSelected(menuOption);
            }

            return rtn;
        }

        public Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response)
        {
            Error rtn = null;

            if (this._currentModel != null)
            {
                rtn = this._currentModel.ResponseSelected(feedbackIdentifier, response);
            }

            return rtn;
        }

        public Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response, List<byte> responseData)
        {
            Error rtn = null;

            if (this._currentModel != null)
            {
                rtn = this._currentModel.ResponseSelected(feedbackIdentifier, response, responseData);
            }

            return rtn;
        }

        /// <summary>
        /// Matches exact runtime types, so a subclass of either model falls through to Null. The
        /// ThreeGActuator branch can never match, because _currentModel is never the actuator
        /// model.
        /// </summary>
        public CurrentModelType ModelInUse
        {
            get
            {
                CurrentModelType rtn = CurrentModelType.Null;

                if (this._currentModel != null)
                {
                    if (this._currentModel.GetType() == typeof(ForceOutputModelH8))
                    {
                        rtn = CurrentModelType.H8;
                    }
                    else if (this._currentModel.GetType() == typeof(ForceOutputModel))
                    {
                        rtn = CurrentModelType.ThreeG;
                    }
                    else if (this._currentModel.GetType() == typeof(ActuatorModel))
                    {
                        rtn = CurrentModelType.ThreeGActuator;
                    }
                }

                return rtn;
            }
        }

        #endregion

        #region Events

        public event EventHandler<EventArgs> AppLayerCancelFeedbackEvent;

        public event EventHandler<FeedbackEventArgs> AppLayerFeedbackEvent;

        public event EventHandler<EventArgs> DisableAttachedTab;

        public event EventHandler<EventArgs> EnableAttachedTab;

        public event EventHandler<EventArgs> ModelStateChanged;

        public event EventHandler<EventArgs> ModelReset;

        public event EventHandler<ErrorEventArgs> ErrorEvent;

        public event EventHandler<AppLayerBase.ListReceivedEventArgs> ListReceived;

        public event EventHandler<AppLayerBase.AppScreenModeEventArgs> AppScreenModeChanged;

        public event NewForceDataListEventHandler _newForceDataEvent;

        public event NewForceDataListEventHandler DataUpdated;

        public event EventHandler<AppLayerBase.ListReceivedEventArgs> ShowMainMenu;

        public event EventHandler _newActuatorListEvent;

        public event EventHandler _updateUIState;

        public event EventHandler<ActuatorFeedbackEventArgs> _actuatorStateChange;

        #endregion


        /// <summary>
        /// Leaves the hub and disposes all three children regardless of which one is current.
        /// </summary>
        public void Dispose()
        {
            this._hub._appModelLayerUpdated -= this._hub__appModelLayerUpdated;
            this._threeGActuatorModel.Dispose();
            this._threeGForceOutputModel.Dispose();
            this._h8ForceOutputModel.Dispose();
        }
    }
}
