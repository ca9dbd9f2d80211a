#region Namespace Declarations
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Errors.H8;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Runtime;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase;
using Brinetra.ThreeG.Utilities;
#endregion

// Use these declarations for directly ambigous types.
using ErrorEventArgs = Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs;
namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// Composite model dispatcher for FaultCode.
    ///  This class decides which underlying model to use based upon the selected application layer.
    /// </summary>
    public class CompositeFaultCodeModel: IFaultCodeModel, IAppLayerModelBase, IDisposable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CompositeFaultCodeModel()
        {
            #region 3G Delegation
            // Both engines are built and subscribed up front, so either can raise events; the
            // composite re-raises them with itself as sender and does not filter by which engine
            // is current.
            _threeGFaultCodeModel.ModelReset += _threeGFaultCodeModel_ModelReset;
            _threeGFaultCodeModel.ModelStateChanged += _threeGFaultCodeModel_ModelStateChanged;
            _threeGFaultCodeModel.ListReceived += _threeGFaultCodeModel_ListReceived;
            _threeGFaultCodeModel.AppLayerFeedbackEvent += _threeGFaultCodeModel_AppLayerFeedbackEvent;
            _threeGFaultCodeModel.AppLayerCancelFeedbackEvent += _threeGFaultCodeModel_AppLayerCancelFeedbackEvent;
            _threeGFaultCodeModel.AppScreenModeChanged += _threeGFaultCodeModel_AppScreenModeChanged;
            _threeGFaultCodeModel.EnableAttachedTab += _threeGFaultCodeModel_EnableAttachedTab;
            _threeGFaultCodeModel.DisableAttachedTab += _threeGFaultCodeModel_DisableAttachedTab;
            _threeGFaultCodeModel.ErrorEvent += _threeGFaultCodeModel_ErrorEvent;
            _threeGFaultCodeModel.FaultsReceivedEvent += _threeGFaultCodeModel_FaultsReceivedEvent;
            _threeGFaultCodeModel.FaultAllEvent += _threeGFaultCodeModel_FaultAllEvent;
            _threeGFaultCodeModel.FaultClearEvent += _threeGFaultCodeModel_FaultClearEvent;
            _threeGFaultCodeModel.FaultReadEvent += _threeGFaultCodeModel_FaultReadEvent;
            _threeGFaultCodeModel.EcuSelected += _threeGFaultCodeModel_EcuSelected;
            #endregion

            #region H8 Delegation
            // The H8 engine is wired to the same public events as the 3G engine, so subscribers
            // see one event stream whichever engine fires.
            _h8FaultCodeModel.ModelReset += _h8FaultCodeModel_ModelReset;
            _h8FaultCodeModel.ModelStateChanged += _h8FaultCodeModel_ModelStateChanged;
            _h8FaultCodeModel.ListReceived += _h8FaultCodeModel_ListReceived;
            _h8FaultCodeModel.AppLayerFeedbackEvent += _h8FaultCodeModel_AppLayerFeedbackEvent;
            _h8FaultCodeModel.AppLayerCancelFeedbackEvent += _h8FaultCodeModel_AppLayerCancelFeedbackEvent;
            _h8FaultCodeModel.AppScreenModeChanged += _h8FaultCodeModel_AppScreenModeChanged;
            _h8FaultCodeModel.EnableAttachedTab += _h8FaultCodeModel_EnableAttachedTab;
            _h8FaultCodeModel.DisableAttachedTab += _h8FaultCodeModel_DisableAttachedTab;
            _h8FaultCodeModel.ErrorEvent += _h8FaultCodeModel_ErrorEvent;
            _h8FaultCodeModel.FaultsReceivedEvent += _h8FaultCodeModel_FaultsReceivedEvent;
            _h8FaultCodeModel.FaultAllEvent += _h8FaultCodeModel_FaultAllEvent;
            _h8FaultCodeModel.FaultClearEvent += _h8FaultCodeModel_FaultClearEvent;
            _h8FaultCodeModel.FaultReadEvent += _h8FaultCodeModel_FaultReadEvent;
            _h8FaultCodeModel.EcuSelected += _h8FaultCodeModel_EcuSelected;
            #endregion

            //hook into the app layer model updated event
            _hub._appModelLayerUpdated += new AppModelLayerUpdatedEventHandler(_hub__appModelLayerUpdated);
        }

        /// <summary>
        /// Event handler for when the current application layer has been updated.
        /// </summary>
        /// <param name="obj">object send the event</param>
        /// <param name="e">event arguments</param>
        void _hub__appModelLayerUpdated(object obj, HubUpdateEventArgs e)
        {
            // Only the CurrentApplicationLayer key matters here; any other keys in the same hub
            // update are ignored.
            foreach (HubAccessId id in e._data.Keys)
            {
                switch (id)
                {
                    case HubAccessId.CurrentApplicationLayer:

                        // Any layer other than H8 or 3G leaves no current model, and every
                        // forwarding member then falls back to its null-model default.
                        IFaultCodeModel model;
                        AppModelLayer current = (AppModelLayer)e._data[id];
                        if (current==AppModelLayer.H8)
                        {
                            model=_h8FaultCodeModel;
                        }
                        else if(current==AppModelLayer.ThreeG)
                        {
                            model=_threeGFaultCodeModel;
                        }
                        else
                        {
                            model=null;
                        }

                        //if they are different update
                        if (_currentModel != model)
                        {
                            // The swap happens before ModelReset is raised, so handlers that query
                            // the composite already see the new engine.
                            _currentModel = model;
                            

                            if (ModelReset != null)
                            {
                                // ModelReset is raised only when the engine actually changes;
                                // repeating the same layer raises nothing.
                                ModelReset(this, new EventArgs());
                            }
                            
                        }
                        // Only the first CurrentApplicationLayer entry in the update is handled.
                        break;
                }
            }
        }

        /// <summary>
        /// Event Handler for When The Reading of Faults has completed
        /// </summary>
        void _threeGFaultCodeModel_FaultReadEvent()
        {
            if (FaultReadEvent != null)
            {
                // FaultReadEvent has no sender argument, so subscribers cannot tell which engine
                // raised it.
                FaultReadEvent();

            }
        }

        /// <summary>
        /// Event Handler for When The Reading of Faults has completed
        /// </summary>
        void _h8FaultCodeModel_FaultReadEvent()
        {
            if (FaultReadEvent != null)
            {
                FaultReadEvent();
            }
        }

        /// <summary>
        /// Event Handler for When The Clearing of Fault is successfull
        /// </summary>
        void _threeGFaultCodeModel_FaultClearEvent(object obj, FaultCodeClearEventArgs e)
        {
            if (FaultClearEvent != null)
            {
                // The clear result and remaining count pass through unchanged; only the sender is
                // replaced with the composite.
                FaultClearEvent(this, e);
            }
        }
        /// <summary>
        /// Event Handler for When The Clearing of Fault is successfull
        /// </summary>
        void _h8FaultCodeModel_FaultClearEvent(object obj, FaultCodeClearEventArgs e)
        {
            if (FaultClearEvent != null)
            {
                FaultClearEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When The fault has been read across all Ecus
        /// </summary>
        void _threeGFaultCodeModel_FaultAllEvent(object obj, FaultCodesAllEventArgs e)
        {
            if (FaultAllEvent != null)
            {
                // The arguments are passed on as received, and the composite becomes the sender.
                FaultAllEvent(this, e);
            }
            
        }

        /// <summary>
        /// Event Handler for When The fault has been read across all Ecus
        /// </summary>
        void _h8FaultCodeModel_FaultAllEvent(object obj, FaultCodesAllEventArgs e)
        {
            if (FaultAllEvent != null)
            {
                FaultAllEvent(this, e);
            }
           
        }

        /// <summary>
        /// Event to notify others that the faults have been recieved after the app layer has requested them.
        /// </summary>
        void _threeGFaultCodeModel_FaultsReceivedEvent(object sender, FaultCodeEventsArgs e)
        {
            if (FaultsReceivedEvent != null)
            {
                // Listeners subscribe once to the composite and do not need to know which engine
                // produced the faults.
                FaultsReceivedEvent(this, e);
            }
        }

        /// <summary>
        /// Event to notify others that the faults have been recieved after the app layer has requested them.
        /// </summary>
        void _h8FaultCodeModel_FaultsReceivedEvent(object sender, FaultCodeEventsArgs e)
        {
            if (FaultsReceivedEvent != null)
            {
                FaultsReceivedEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When the Model State has Changed
        /// </summary>
        void _threeGFaultCodeModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (ModelStateChanged != null)
            {
                ModelStateChanged(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When the Model State has Changed
        /// </summary>
        void _h8FaultCodeModel_ModelStateChanged(object sender, EventArgs e)
        {
            if (ModelStateChanged != null)
            {
                ModelStateChanged(this, e);
            }
        }
        /// <summary>
        /// Event Handler for When the Model is Reset
        /// </summary>
        void _threeGFaultCodeModel_ModelReset(object sender, EventArgs e)
        {
            if (ModelReset != null)
            {
                // This fires for resets inside an engine, alongside the one raised when the layer
                // switch swaps engines.
                ModelReset(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When the Model is Reset
        /// </summary>
        void _h8FaultCodeModel_ModelReset(object sender, EventArgs e)
        {
            if (ModelReset != null)
            {
                ModelReset(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When List are Received
        /// </summary>
        void _threeGFaultCodeModel_ListReceived(object sender, ListReceivedEventArgs e)
        {
            if (ListReceived != null)
            {
                ListReceived(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When List are Received
        /// </summary>
        void _h8FaultCodeModel_ListReceived(object sender, ListReceivedEventArgs e)
        {
            if (ListReceived != null)
            {
                ListReceived(this, e);
            }
        }
        
        /// <summary>
        /// Event Handler for When Errors Are Received
        /// </summary>
        void _threeGFaultCodeModel_ErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
            if (ErrorEvent != null)
            {
                // Errors from either engine are re-raised here, including errors from the engine
                // that is not current.
                ErrorEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When Errors Are Received
        /// </summary>
        void _h8FaultCodeModel_ErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
            if (ErrorEvent != null)
            {
                ErrorEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When the Console is Re-Enabled
        /// </summary>
        void _threeGFaultCodeModel_EnableAttachedTab(object sender, System.EventArgs e)
        {
            if (EnableAttachedTab != null)
            {
                EnableAttachedTab(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When the Console is Re-Enabled
        /// </summary>
        void _h8FaultCodeModel_EnableAttachedTab(object sender, System.EventArgs e)
        {
            if (EnableAttachedTab != null)
            {
                EnableAttachedTab(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When the Console is Disabled
        /// </summary>
        void _threeGFaultCodeModel_DisableAttachedTab(object sender, System.EventArgs e)
        {
            if (DisableAttachedTab != null)
            {
                DisableAttachedTab(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When the Console is Disabled
        /// </summary>
        void _h8FaultCodeModel_DisableAttachedTab(object sender, System.EventArgs e)
        {
            if (DisableAttachedTab != null)
            {
                DisableAttachedTab(this, e);
            }
        }

        /// <summary>
        /// Event Handler for when the AppScreenMode Has Changed
        /// </summary>
        void _threeGFaultCodeModel_AppScreenModeChanged(object sender, AppLayerBase.AppScreenModeEventArgs e)
        {
            if (AppScreenModeChanged != null)
            {
                AppScreenModeChanged(this, e);
            }
        }

        /// <summary>
        /// Event Handler for when the AppScreenMode Has Changed
        /// </summary>
        void _h8FaultCodeModel_AppScreenModeChanged(object sender, AppLayerBase.AppScreenModeEventArgs e)
        {
            if (AppScreenModeChanged != null)
            {
                AppScreenModeChanged(this, e);
            }
        }
        
        /// <summary>
        /// Event Handler for When a Feedback Event is raised.
        /// </summary>
        void _threeGFaultCodeModel_AppLayerFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (AppLayerFeedbackEvent != null)
            {
                AppLayerFeedbackEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler for When a Feedback Event is raised.
        /// </summary>
        void _h8FaultCodeModel_AppLayerFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (AppLayerFeedbackEvent != null)
            {
                AppLayerFeedbackEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler for when the event to cancel is raised.
        /// </summary>
        void _threeGFaultCodeModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                AppLayerCancelFeedbackEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler for when the event to cancel is raised.
        /// </summary>
        void _h8FaultCodeModel_AppLayerCancelFeedbackEvent(object sender, EventArgs e)
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                AppLayerCancelFeedbackEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler for when the service tool receives ECU information.
        /// </summary>
        void _h8FaultCodeModel_EcuSelected(object sender, EventArgs e)
        {
            if (EcuSelected != null)
            {
                EcuSelected(this, e);
            }
        }

        /// <summary>
        /// Event Handler for when the service tool receives ECU information.
        /// </summary>
        void _threeGFaultCodeModel_EcuSelected(object sender, EventArgs e)
        {
            if (EcuSelected != null)
            {
                EcuSelected(this, e);
            }
        }

        #region Event Declarations
        /// <summary>
        /// Event when faults have been received after the app layer requested them.
        /// </summary>
        public event EventHandler<FaultCodeEventsArgs> FaultsReceivedEvent;

        /// <summary>
        /// Event to notify others that faults have been read across all ECUs
        /// </summary>
        public event FaultCodesAllEventHandler FaultAllEvent;

        /// <summary>
        /// Event to signify that a fault has been cleared successfully
        /// </summary>
        public event FaultCodeClearEventHandler FaultClearEvent;

        /// <summary>
        /// This event has no sender or arguments, unlike the other forwarded events.
        /// </summary>
        public event FaultCodeReadEventHandler FaultReadEvent;

        /// <summary>
        /// Event when the app layer wants to cancel a feedback event.
        /// </summary>
        public event EventHandler<EventArgs> AppLayerCancelFeedbackEvent;

        /// <summary>
        /// Event when the app layer wants to raise a feedback event.
        /// </summary>
        public event EventHandler<FeedbackEventArgs> AppLayerFeedbackEvent;

        /// <summary>
        /// Event for when the available ECUs are provided.
        /// </summary>
        public event EventHandler<AvailableECUsEventArgs> AppLayerAvailableECUsEvent;

        /// <summary>
        /// A request to disable the attached console screen has been made
        /// </summary>
        public event EventHandler<EventArgs> DisableAttachedTab;

        /// <summary>
        /// A request for the attached console screen to be re-enabled has been made
        /// </summary>
        public event EventHandler<EventArgs> EnableAttachedTab;


        /// <summary>
        /// The model state has changed
        /// </summary>
        public event EventHandler<EventArgs> ModelStateChanged;

        /// <summary>
        /// The model has been reset
        /// </summary>
        public event EventHandler<EventArgs> ModelReset;

        /// <summary>
        /// An error occurred, attached model to a specific error
        /// </summary>
        public event EventHandler<ErrorEventArgs> ErrorEvent;

        /// <summary>
        /// A List has been Downloaded
        /// </summary>
        public event EventHandler<ListReceivedEventArgs> ListReceived;

        /// <summary>
        /// When the Application Screen Mode Changes
        /// </summary>
        public event EventHandler<AppScreenModeEventArgs> AppScreenModeChanged;

        /// <summary>
        /// Event to signify the ECU selection has been changed.
        /// </summary>
        public event EventHandler<EventArgs> EcuSelected;

        #endregion
   
        #region Attributes
        /// <summary>
        /// Private reference to the 3G Fault Code Model.
        /// </summary>
        private FaultCodeModel _threeGFaultCodeModel = new FaultCodeModel(false);

        /// <summary>
        /// Private reference to the H8 Fault Code Model.
        /// </summary>
        private FaultCodeModelH8 _h8FaultCodeModel = new FaultCodeModelH8();

        /// <summary>
        /// The reference to the current model.
        /// </summary>
        private IFaultCodeModel _currentModel;

        /// <summary>
        /// Private reference to the Hub.
        /// </summary>
        private IHubAccess _hub = Hub.Instance;
        #endregion
        #region Properties

        /// <summary>
        /// Indicates if faults can be cleared.
        /// </summary>
        /// <remarks>
        /// Read only.
        /// </remarks>
        public bool CanClearFaults
        {
            get
            {
                if (_currentModel != null)
                {
                    // With no current engine, faults are reported as not clearable.
                    return _currentModel.CanClearFaults;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the current model type.
        /// </summary>
        public CurrentModelType ModelInUse
        {
            get
            {
                CurrentModelType result = CurrentModelType.Null;
                if(_currentModel != null)
                {
                 // The check uses the exact runtime type, so any model that is not exactly
                 // FaultCodeModelH8 is reported as 3G.
                 if (_currentModel.GetType() == typeof(FaultCodeModelH8))
                 {
                     result = CurrentModelType.H8;
                 }
                 else
                 {
                     result = CurrentModelType.ThreeG;
                 }
                }
                return result;
            }
        }

        /// <summary>
        /// Indicates whether the semi-continuous reading of faults has been corrently signaled.
        /// </summary>
        /// <remarks>
        /// Read only.
        /// </remarks>
        public bool CanEndReadFaults
        {
            get
            {
                if (_currentModel != null)
                {
                    return _currentModel.CanEndReadFaults;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Indicates whether the model can read faults.
        /// </summary>
        /// <remarks>
        /// Read only.
        /// </remarks>
        public bool CanReadFaults
        {
            get
            {
                if (_currentModel != null)
                {
                    return _currentModel.CanReadFaults;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the faults.
        /// </summary>
        public Fault[] Faults
        {
            // With no current engine the assigned value is discarded, so reading it back returns
            // null.
            set
            {
                if (_currentModel != null)
                {
                    _currentModel.Faults = value;
                }
                
            }
            get
            {
                if (_currentModel != null)
                {
                    return _currentModel.Faults;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or Sets whether to load the fault info.
        /// </summary>
        public bool LoadFaultInfo
        {
            get
            {
                if (_currentModel != null)
                {
                    return _currentModel.LoadFaultInfo;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (_currentModel != null)
                {
                    _currentModel.LoadFaultInfo = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to read the fault after clearing it.
        /// </summary>
        public bool ReadAfterClear
        {
            get
            {
                if (_currentModel !=null)
                {
                    return _currentModel.ReadAfterClear;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (_currentModel != null)
                {
                    _currentModel.ReadAfterClear = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the interval in which to read faults.
        /// </summary>
        public int ReadFaultInterval
        {
            get
            {
                if (_currentModel != null)
                {
                    return _currentModel.ReadFaultInterval;
                }

                // With no current engine, the 3G engine's interval is returned, but setting the
                // interval in that state changes nothing.
                return _threeGFaultCodeModel.ReadFaultInterval;
            }
            set
            {
                if (_currentModel != null)
                {
                    _currentModel.ReadFaultInterval = value;
                }
            }
        }

        /// <summary>
        /// Gets and Sets which fault type to load.
        /// </summary>
        public RenderFaults RenderFaultsConfiguration
        {
            get
            {
                if (_currentModel != null)
                {
                    return _currentModel.RenderFaultsConfiguration;
                }
                // With no current engine the getter falls back to the 3G engine, while the setter
                // below changes nothing, so a set followed by a get can return a different value.
                return _threeGFaultCodeModel.RenderFaultsConfiguration;
            }
            set
            {
                if (_currentModel != null)
                {
                    _currentModel.RenderFaultsConfiguration = value;
                }
            }
        }
        #endregion
        #region Item Getters/Setters
        /// <summary>
        /// Gets the fault for the index.
        /// </summary>
        public Fault this[int Code]
        {
            get
            {
                if (_currentModel != null)
                {
                    // The index is passed to the current engine as given, and its meaning is
                    // defined there.
                    return _currentModel[Code];
                }
                return null;
            }
        }
        #endregion


        #region Methods

        /// <summary>
        /// Clears all faults of all the ECUs.
        /// </summary>
        /// <param name="ecuMnemonics">List of ECUs to clear.</param>
        /// <param name="faultCountList"></param>
        /// <returns>Error having occurred, if any.</returns>
        public Error ClearAllFaults(string[] ecuMnemonics, out Dictionary<string, int>faultCountList)
        {
            if (_currentModel != null)
            {
                return _currentModel.ClearAllFaults(ecuMnemonics, out faultCountList);
            }

            // With no engine, the out parameter is null and no error is returned, so callers must
            // check faultCountList for null rather than rely on the error.
            faultCountList = null;
            return null;
            
        }

        /// <summary>
        /// Clears all faults of the currently selected ECU
        /// </summary>
        /// <returns>Error having occured, if any</returns>
        public Error ClearFaults()
        {
            if (_currentModel != null)
            {
                return _currentModel.ClearFaults();
            }
            return null;
        }

        /// <summary>
        /// Clears all faults of the currently selected ECU.
        /// </summary>
        /// <param name="ecuMnemonic">Ecu's mnemonic.</param>
        /// <param name="faultCount">Number of faults cleared (result).</param>
        /// <returns>Error occurred, if any.</returns>
        public Error ClearFaults(string ecuMnemonic, out int faultCount)
        {
            if (_currentModel != null)
            {
                return _currentModel.ClearFaults(ecuMnemonic, out faultCount);
            }

            // With no engine, the count is zero and no error is returned, which looks the same as
            // a successful clear that found nothing.
            faultCount = 0;
            return null;
        }

        /// <summary>
        /// Completes semi-continuous reading of faults by signaling the end of reading faults.
        /// </summary>
        /// <returns>Error occurred, if any.</returns>
        public Error EndReadFaults()
        {
            Error eError = null;
            if (_currentModel != null)
            {
                eError = _currentModel.EndReadFaults();
            }
            return eError;
        }


        /// <summary>
        /// Reads the faults of all the ECUs.
        /// </summary>
        /// <param name="ecuMnemonics">List of ECUs from which to read faults as per vendor.</param>
        /// <param name="faultList">List of faults (result).</param>
        /// <returns>Error having occured, if any.</returns>
        public Error ReadAllFaults(string[] ecuMnemonics, out Dictionary<string, Fault[]> faultList)
        {
            if (_currentModel != null)
            { 
                // faultParams are passed through unchanged; per the remarks, the first element is
                // the count and an optional second element is the start command number.
                return _currentModel.ReadAllFaults(ecuMnemonics,   out faultList);
            }
            faultList = null;
            // With no engine, faultList is null and no error is returned.
            return null;
        }

        /// <summary>
        /// Reads the faults.
        /// </summary>
        /// <param name="faultParams"></param>
        /// <returns>Error having occured, if any.</returns>
        /// The 1st element is the number of the faults to read.
        /// If no 2nd element is defined then the start reading command number will be zero otherwise is the 2nd element.
        public Error ReadFaults(params object[] faultParams)
        {
            Error eError = null;
            if (_currentModel != null)
            {
                eError = _currentModel.ReadFaults(faultParams);
            }

            return eError;
        }

        /// <summary>
        /// Initiates semi-continuous reading of faults by signaling the beginning of reading faults.
        /// </summary>
        /// <returns>Error occurred, if any.</returns>
        public Error StartReadFaults()
        {
            Error eError = null;
            if (_currentModel != null)
            {
                eError = _currentModel.StartReadFaults();
            }

            return eError;
        }

        /// <summary>
        /// Causes the VCI to reset itself.
        /// </summary>
        /// <returns>Error occurred, if any.</returns>
        public Error ResetVCI()
        {
            Error eError = null;
            if (_currentModel != null)
            {
                eError = _currentModel.ResetVCI();
            }
            else
            {
                // Unlike the other operations, resetting the VCI with no current engine reports a
                // critical error instead of silently returning null.
                eError = new Error(null,ErrorLevel.Critical, (ErrorNumberType)(0x10040007),"Current Model is NUll","");
            }
            return eError;
        }

        /// <summary>
        /// Stops the VCI communications.
        /// </summary>
        /// <returns>Error occurred, if any.</returns>
        public Error StopVCI()
        {
            Error eError = null;
            if (_currentModel != null)
            {
                eError = _currentModel.StopVCI();
            }
            return eError;
        }

        /// <summary>
        /// Shuts down the diagnostic system.
        /// </summary>
        /// <param name="confirmationRequired">Indicates the confirmation of shutting down.</param>
        /// <returns>Error occurred, if any.</returns>
        public Error SystemShutdown(bool confirmationRequired)
        {
            Error eError = null;
            if (_currentModel != null)
            {
                eError = _currentModel.SystemShutdown(confirmationRequired);
            }
            else
            {
                // Shutdown must still work before any layer is chosen, so it falls back to the 3G
                // engine.
                eError = _threeGFaultCodeModel.SystemShutdown(confirmationRequired);
            }
            return eError;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The event to notify that the tab is no longer being used.
        /// </summary>
        /// <returns>returns any errors that may have occurred</returns>
        public Error TabDeselected()
        {
            Error eError3G = null;
            Error eErrorH8 = null;

            // Both engines are always notified, whichever is current; the H8 call still runs even
            // if the 3G call returns an error.
            eError3G = _threeGFaultCodeModel.TabDeselected();
            eErrorH8 = _h8FaultCodeModel.TabDeselected();

            // When both engines fail, only the 3G error is returned and the H8 error is dropped.
            if (eError3G != null)
            {
                return eError3G;
            }
            else
            {
                return eErrorH8;
            }
      
        }

        /// <summary>
        /// Event to let the app layer know that the tab is in use and to check.
        /// </summary>
        /// <returns>returns any errors that may have occurred</returns>
        public Error TabSelected()
        {
            Error eError3G = null;
            Error eErrorH8 = null;

            // Both engines are notified of selection so that either is ready if a later layer
            // switch makes it current.
            eError3G = _threeGFaultCodeModel.TabSelected();
            eErrorH8 = _h8FaultCodeModel.TabSelected();

            if (eError3G != null)
            {
                return eError3G;
            }
            else
            {
                return eErrorH8;
            }
        }

        /// <summary>
        /// Event raised when the menu up button has been selected.
        /// </summary>
        /// <returns>returns any errors that may have occurred</returns>
        public Error MenuUpSelected()
        {
            Error eError=null;
            if (_currentModel != null)
            {
                eError = _currentModel.MenuUpSelected();
            }
            return eError;
        }

        /// <summary>
        /// Event to let the app layer know that an option from the available ECU's has been selected.
        /// </summary>
        /// <param name="menuOption">Selected Menu Options.</param>
        /// <returns>returns any errors that may have occurred</returns>
        public Error ListItemSelected(MenuItem3G menuOption)
        {
            Error eError = null;
            if (_currentModel != null)
            {
                eError = _currentModel.ListItemSelected(menuOption);
            }
            return eError;
        }

        /// <summary>
        /// answers from a feedback response
        /// </summary>
        /// <param name="feedbackIdentifier">name of the feedback identifier</param>
        /// <param name="response">enum of the choice chosen e.g. Ok</param>
        /// <returns>returns any errors that may have occurred</returns>
        public Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response)
        {
            Error eError = null;
            if (_currentModel != null)
            {
                eError = _currentModel.ResponseSelected(feedbackIdentifier, response);
            }
            return eError;
        }

        /// <summary>
        /// answers from a feedback response
        /// </summary>
        /// <param name="feedbackIdentifier">name of the feedback identifier</param>
        /// <param name="response">enum of the choice chosen e.g. Ok</param>
        /// <param name="responseData">byte array of data that was used to create the feedback.</param>
        /// <returns>returns any errors that may have occurred</returns>
        public Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response, List<byte> responseData)
        {
            Error eError = null;
            if (_currentModel != null)
            {
                eError = _currentModel.ResponseSelected(feedbackIdentifier, response, responseData);
            }
            return eError;
        }
        #endregion

        #region IDisposal
        /// <summary>
        /// Public Disposal Method.
        /// </summary>
        public void Dispose()
        {
            // Both engines are disposed, and the hub subscription made in the constructor is
            // removed.
            _hub._appModelLayerUpdated -= new AppModelLayerUpdatedEventHandler(_hub__appModelLayerUpdated);
            _threeGFaultCodeModel.Dispose();
            _h8FaultCodeModel.Dispose();
        }
        #endregion
    }
}
