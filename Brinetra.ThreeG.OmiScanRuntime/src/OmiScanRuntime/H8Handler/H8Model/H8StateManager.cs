using System;
using System.Collections.Generic;
using System.Reflection;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
	/// <summary>
	/// Wraps a replaceable state object. Every query forwards to _h8State, and every request either
	/// runs on it or first swaps it for a state class that supports the operation. Session events
	/// are passed into whichever state is current.
	/// </summary>
	internal class H8StateManager : IH8StateManager
	{
		#region Constructors
		/// <summary>
		/// Instantiate a new Omiscan Scan Handler
		/// </summary>
		/// <param name="requiredConnectionType">Required connection type</param>
		/// <param name="interfaceUnitType">Physical Interface type</param>
		/// <param name="h8Model">Scan Model being controlled</param>
		public H8StateManager (Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet.ConnectionType requiredConnectionType, Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet.UnitType interfaceUnitType, H8Model h8Model)
		{
			// The model is assigned first because InitialState takes it. SignalModelStateChanged
			// comes last so listeners see the initial state.
			_h8Model = h8Model;
			// The session is created here but not opened. OpenOmiScanSession opens it and attaches
			// the handlers.
			_omiScanSession = new OmiScanSession(requiredConnectionType, interfaceUnitType);
			_h8State = new InitialState(_h8Model, _omiScanSession);
			_h8Model.SignalModelStateChanged();
		}
		#endregion

		#region Delegates and events
		public delegate void CommunicationsLost (object obj, EventArgs e);
		/// <summary>
		/// Raised after the state machine has been reset to InitialState on loss of communications.
		/// </summary>
		public event CommunicationsLost _communicationsLost;
		public delegate void SessionInitialised();
		public event SessionInitialised _sessionInitialised;
		#endregion

		#region Public members

		/// <summary>
		/// Open a session to the H8 by connect using teh supplied device id
		/// </summary>
		/// <param name="h8StatusCallBack">Callback for asynchrous completion events</param>
		/// <param name="location">Location ID of D2XX device</param>
		/// <returns>true for success</returns>
		public bool OpenOmiScanSession (OpenH8DeviceDelegate h8StatusCallBack, uint location)
		{
			bool returnValue = false;
			if(_omiScanSession != null)
			{
				// Handlers are attached before Open, so events raised while the connection opens
				// find them. Each call adds one more subscription of every handler, and
				// CloseOmiScanSession removes one of each.
				SubscribeToSessionEvents();
				returnValue = _omiScanSession.Open(h8StatusCallBack, location);
			}
			return returnValue;
		}

		/// <summary>
		/// Open a session to the H8 by connecting using the device description
		/// </summary>
		/// <param name="h8StatusCallBack">Callback for asynchrous completion events</param>
		/// <param name="description">Device description  of D2XX device</param>
		/// <returns>true for success</returns>
		public bool OpenOmiScanSession (OpenH8DeviceDelegate h8StatusCallBack, string description)
		{
			bool returnValue = false;
			if (_omiScanSession != null)
			{
				SubscribeToSessionEvents();
				returnValue = _omiScanSession.Open(h8StatusCallBack, description);
			}
			return returnValue;
		}

		public bool OpenOmiScanSession(OpenH8DeviceDelegate h8StatusCallBack)
		{
			bool returnValue = false;
			if (_omiScanSession != null)
			{
				SubscribeToSessionEvents();
				returnValue = _omiScanSession.Open(h8StatusCallBack);
			}
			return returnValue;
		}
			
		/// <summary>
		/// Close the current session to the H8 Unit
		/// </summary>
		public void CloseOmiScanSession()
		{
			//clear down the current session
			if(_omiScanSession != null)
			{
				_omiScanSession.Close();

                // This list must mirror SubscribeToSessionEvents exactly. Removing with a new
                // delegate instance works because delegates compare equal by target and method.
                _omiScanSession._sessionCommsLost -= new OmiScanSession.SessionCommsLost(_omiScanSession__sessionCommsLost);
                _omiScanSession._sessionInitialised -= new OmiScanSession.SessionInitialised(_omiScanSession__sessionInitialised);

                _omiScanSession._omiScanListComplete -= new OmiScanSession.OmiScanListComplete(_omiScanSession__omiScanListComplete);
                _omiScanSession._omiScanDialogComplete -= new OmiScanSession.OmiScanDialogComplete(_omiScanSession__omiScanDialog);

                _omiScanSession._omiScanLiveDataListComplete -= new OmiScanSession.OmiScanLiveDataListComplete(_omiScanSession__omiScanLiveDataListComplete);
                _omiScanSession._omiScanLiveDataRead -= new OmiScanSession.OmiScanLiveData(_omiScanSession__omiScanLiveDataRead);
                _omiScanSession._omiScanLiveDataItemsSupported -= new OmiScanSession.OmiScanLiveDataItemsSupported(_omiscanSession_omiScanLiveDataItemsSupported);
                _omiScanSession._omiScanAppModeChanged -= new OmiScanSession.OmiScanAppModeChanged(_omiScanSession__omiScanAppModeChanged);

				_omiScanSession._faultCodesRead -= new OmiScanSession.FaultCodesRead(_omiScanSession__faultCodesRead);

				_omiScanSession._deviceInformation -= new OmiScanSession.DeviceInformation(_omiScanSession__deviceInformation);
				_omiScanSession._scanReadyAfterReset -= new OmiScanSession.ScanReadyAfterReset(_omiScanSession__scanReadyAfterReset);
                _omiScanSession._MSGStreamInformation -= new OmiScanSession.MSGStreamInformation(_omiScanSession__MSGStream);
                _omiScanSession._logCustomReceived -= new OmiScanSession.LogCustomReceived(_omiScanSession__logCustomReceived);
                _omiScanSession._LogUploadError -= new OmiScanSession.LogUploadError(_omiscanSession__LogUploadError);
                _omiScanSession._StationIdRecieved -= new EventHandler(_omiScanSession__StationIdRecieved);

                // The model is told after the actions are cleared, so its listeners see the closed
                // session.
                _h8State.ClearSupportedActions();
                _h8Model.SignalModelStateChanged();
			}
		}
        
        /// <summary>
        /// Handles the subscription of all the omiscan sessions event notifications.  This method
        /// will handle the subscription of any new event as it is added
        /// </summary>
        private void SubscribeToSessionEvents()
        {
            // Any new session event has to be added here and removed in CloseOmiScanSession.
            _omiScanSession._sessionCommsLost +=new OmiScanSession.SessionCommsLost(_omiScanSession__sessionCommsLost);
            _omiScanSession._sessionInitialised += new OmiScanSession.SessionInitialised(_omiScanSession__sessionInitialised);

            _omiScanSession._omiScanListComplete += new OmiScanSession.OmiScanListComplete(_omiScanSession__omiScanListComplete);
            _omiScanSession._omiScanDialogComplete += new OmiScanSession.OmiScanDialogComplete(_omiScanSession__omiScanDialog);

            _omiScanSession._omiScanLiveDataListComplete += new OmiScanSession.OmiScanLiveDataListComplete(_omiScanSession__omiScanLiveDataListComplete);
            _omiScanSession._omiScanLiveDataRead += new OmiScanSession.OmiScanLiveData(_omiScanSession__omiScanLiveDataRead);
            _omiScanSession._omiScanLiveDataItemsSupported += new OmiScanSession.OmiScanLiveDataItemsSupported(_omiscanSession_omiScanLiveDataItemsSupported);
            _omiScanSession._omiScanAppModeChanged += new OmiScanSession.OmiScanAppModeChanged(_omiScanSession__omiScanAppModeChanged);

			_omiScanSession._faultCodesRead += new OmiScanSession.FaultCodesRead(_omiScanSession__faultCodesRead);

			_omiScanSession._deviceInformation += new OmiScanSession.DeviceInformation(_omiScanSession__deviceInformation);
			_omiScanSession._scanReadyAfterReset += new OmiScanSession.ScanReadyAfterReset(_omiScanSession__scanReadyAfterReset);
            _omiScanSession._MSGStreamInformation += new OmiScanSession.MSGStreamInformation(_omiScanSession__MSGStream);
            _omiScanSession._logCustomReceived += new OmiScanSession.LogCustomReceived(_omiScanSession__logCustomReceived);
            _omiScanSession._LogUploadError += new OmiScanSession.LogUploadError(_omiscanSession__LogUploadError);
            _omiScanSession._StationIdRecieved += new EventHandler(_omiScanSession__StationIdRecieved);
        }

        /// <summary>
        /// Returns true when no SupportedOperationsAttribute on the current state class lists the
        /// operation. LiveDataInitialise and ActuatorsInitialise always get a fresh state, even if
        /// the current one lists them.
        /// </summary>
        private bool StateChangeIsRequired(H8Operations operation)
        {
            bool stateChangeRequired = true;

            //slightly ugly but i dont want to have to change all the states to 
            //provide this to the operation if none of the states will be able to
            //just provide the action, so lets force a state change for live data.
            if (operation == H8Operations.LiveDataInitialise ||
                operation == H8Operations.ActuatorsInitialise)
            {
                //we want to force a state change
                stateChangeRequired = true;
            }
            else
            {
                // Only attributes on the current state's concrete class are checked, without
                // inherited ones.
                foreach (object attribute in _h8State.GetType().GetCustomAttributes(false))
                {
                    if ((attribute as SupportedOperationsAttribute).IsSupported(operation))
                    {
                        stateChangeRequired = false;
                        break;
                    }
                }
            }

            return stateChangeRequired;
        }

        /// <summary>
        /// Picks the state class by reflection. Any type in this assembly whose
        /// SupportedOperationsAttribute lists the operation qualifies, and the first in GetTypes
        /// order wins. Two state classes listing the same operation therefore make the choice
        /// depend on type order. If none matches, _h8State stays as it was.
        /// </summary>
        private void ChangeState(H8Operations operation)
        {
            bool stateFound = false;
            Assembly assembly = Assembly.GetExecutingAssembly();
            Type[] typeArray = assembly.GetTypes();

            for (int i = 0; i < typeArray.Length && !stateFound; i++)
            {
                foreach (object attribute in typeArray[i].GetCustomAttributes(typeof(SupportedOperationsAttribute), false))
                {
                    if ((attribute as SupportedOperationsAttribute).IsSupported(operation))
                    {
                        // Each state class needs a public instance constructor taking the model,
                        // the session and the previous state, in that order. Otherwise no instance
                        // is created for it.
                        _h8State = assembly.CreateInstance(typeArray[i].FullName, false, BindingFlags.Public | BindingFlags.Instance, null, new object[] { _h8Model, _omiScanSession, _h8State }, null, null) as H8StateBase;
                        stateFound = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Routes a request to the current state, replacing the state first when it does not
        /// support the operation. Values not defined in H8Operations are dropped without error.
        /// Positions at or above the ECU menu switch state at once. Positions inside a feature area
        /// queue the request and unwind, and the request is replayed from
        /// _omiScanSession__omiScanListComplete.
        /// </summary>
        private void PerformOperation(H8Operations operation, params object[] paramsList)
        {
            if (Enum.IsDefined(typeof(H8Operations), operation))
            {
                //we need to check if we require a change of state before we can attend to this request
                if (StateChangeIsRequired(operation))
                {
                    //we need to first get to a state that can provide the current request
                    switch (_h8State.H8CurrentPosition)
                    {
                        case H8Position.Initializing:
                        case H8Position.Unwinding:
                        case H8Position.InVehicleSelectionMenu:
                        case H8Position.AtEcuMenu:
                        case H8Position.InDeviceInfo:
                        case H8Position.InReFlashManagment:
                        case H8Position.InEndOfLineTests:
                            //we just need to change to the required state then perform the operation
                            int loggingAppId = _h8State.LoggingAppId;
                            ChangeState(operation);
                            _h8State.LoggingAppId = loggingAppId;
                            _h8State.PerformOperation(operation, paramsList);
                            break;
                        
                        // From logging, the replacement state gets no carried-over LoggingAppId.
                        case H8Position.InLogging:
                            //we just need to change to the required state then perform the operation
                            ChangeState(operation);
                            _h8State.PerformOperation(operation, paramsList);
                            break;

                        //we are in a particular area so we need to come back to the ecu menu level first
                        case H8Position.InDTC:
                        case H8Position.InLiveData:
                        case H8Position.InEOBD:
                        case H8Position.InActuators:
                        case H8Position.InSpecialFunction:
                        case H8Position.InSystemInfo:
                            // Only one request can be pending. A second request arriving before
                            // the unwind finishes overwrites this one and its parameters.
                            _paramList = paramsList;
                            _requestedOperation = operation;
                            //move back to the engine menu level
                            ReturnToEcuMenu();
                            break;

                        // Positions not listed above drop the request.
                        default:
                            break;
                    }
                }
                else
                {
                    //we dont need a state change before performing the operation
                    _h8State.PerformOperation(operation, paramsList);
                }
            }
        }

		/// <summary>
		/// Only positions inside a feature area unwind. At or above the ECU menu nothing happens.
		/// The unwind is started by MenuUp and finishes through the list-complete event.
		/// </summary>
		private void ReturnToEcuMenu()
		{
			//now if we are NOT at the engine menuwe need to get back to it
			if ((_h8State.H8CurrentPosition != H8Position.Initializing)
				&& (_h8State.H8CurrentPosition != H8Position.Unwinding)
				&& (_h8State.H8CurrentPosition != H8Position.InVehicleSelectionMenu)		//should never happen
				&& (_h8State.H8CurrentPosition != H8Position.AtEcuMenu))
			{
				//first create the unwind state object that we want to process
				_h8State = new UnwindState(_h8Model, _omiScanSession, _h8State, UnwindDepth.EcuMenu);
				//now start unwinding
				_h8State.MenuUp();
			}
		}
        #endregion

        #region Private members
        /// <summary>
        /// Together with _requestedOperation, this holds the single request waiting for an unwind
        /// to finish. Both are cleared when it is replayed.
        /// </summary>
        private object[] _paramList;
        private H8Model _h8Model;
        private H8Operations _requestedOperation;
        private OmiScanSession _omiScanSession;
        private H8StateBase _h8State;
        #endregion

        #region Reset members
        /// <summary>
        /// Call to issue a reset to the H8 Device
        /// </summary>
        /// <param name="p_Mode">ResetMode required</param>
        public void Reset(ResetMode p_Mode)
        {
            _omiScanSession.Reset(p_Mode);
        }
        #endregion

        #region IH8ScanInterface members

        /// <summary>
        /// Accessor to the H8Model
        /// </summary>
        public H8Model H8Model
        {
            get { return _h8Model; }
        }

		/// <summary>
		/// Useful when re-instantiating a state we can set how many items were observed as being supported
		/// </summary>
		public int LiveDataItemsSupported
		{
			// Forwards to whichever state is current, so it must be set after the state it belongs
			// to is in place.
			set { _h8State.LiveDataItemsSupported = value; }
		}

        /// <summary>
        /// Provides a flag indicating whehter the h8 device information can be read
        /// </summary>
        public bool CanGetOmiscanDeviceInformation
        {
          get { return _h8State.CanGetOmiscanDeviceInformation; }
        }

        /// <summary>
        /// Provides a flag indicating whehter the h8 device information can be set
        /// </summary>
        public bool CanSetOmiscanDeviceInformation
        {
            get { return _h8State.CanSetOmiscanDeviceInformation; }
        }

        /// <summary>
        /// provides a flag indicating if the current state of the state machine is able to take a forward menu selection
        /// </summary>
        public bool VehicleMenuCanGoForward
        {
            get { return _h8State.VehicleMenuCanGoForward; }
        }

        /// <summary>
        /// provides a flag indicating if the current state of the state machine is able to take a back menu selection
        /// </summary>
        public bool VehicleMenuCanGoBack
        {
            get { return _h8State.VehicleMenuCanGoBack; }
        }

        
         /// <summary>
        /// provides a flag indicating if the current state of the state machine is able to reset the H8 Device
        /// </summary>
        public bool VehicleMenuCanReset
        {
            get { return _h8State.VehicleMenuCanReset; }
        }

        /// <summary>
        /// Provides a flag indecating if we can jump to a specified application identifier at any point
        /// </summary>
        public bool VehicleMenuCanJump
		{
            get { return _h8State.VehicleMenuCanJump; }
		}

        /// <summary>
        /// This member provides a flag indicating if the view model can trigger a read of fault codes
        /// </summary>
        public bool CanReadFaults
        {
            get { return _h8State.CanReadDtcs; }
        }

        /// <summary>
        /// This member provides a flag indicating if the view model can trigger a clear of fault codes
        /// </summary>
        public bool CanClearFaults
        {
            get { return _h8State.CanClearDtcs; }
        }

        public LiveDataModelState LiveDataModelState
        {
			get { return _h8State.LiveDataModelState; }
        }

        /// <summary>
        /// This members provides a flag to the view model stating if the live data menu item is available to be triggered.
        /// </summary>
        public bool LiveDataMenuAvailable
        {
            get { return _h8State.LiveDataMenuAvailable; }
        }

        /// <summary>
        /// This members provides a flag to the view model stating if the live data can be started.
        /// </summary>
        public bool CanStartLiveData
        {
            get { return _h8State.CanStartLiveData; }
        }

        /// <summary>
        /// This members provides a flag to the view model stating whether stopping the live data is accessible.
        /// </summary>
        public bool CanStopLiveData
        {
            get { return _h8State.CanStopLiveData; }
        }

        /// <summary>
        /// This member provides a flag indicating if the view model can add live data items to the live data page
        /// </summary>
        public bool CanAddLiveDataItem
        {
            get { return _h8State.CanAddLiveDataItem; }
        }

        /// <summary>
        /// This member provides a flag indicating if the view model can remove live data items from the live data page
        /// </summary>
        public bool CanRemoveLiveDataItem
        {
            get { return _h8State.CanRemoveLiveDataItem; }
        }

        /// <summary>
        /// this member provides a flag indicating if the fault reads menu item is available for navigating to
        /// </summary>
        public bool FaultReadMenuAvailable
        {
            get { return  _h8State.DTCReadMenuAvailable; }
        }

        /// <summary>
        /// this member provides a flag indicating if the fault clear menu item is available for navigating to
        /// </summary>
        public bool FaultClearMenuAvailable
        {
            get { return _h8State.DTCClearMenuAvailable; }
        }

        /// <summary>
        /// this member provides a flag indicating if the EOBD menu item is available for navigating to
        /// </summary>
        public bool EOBDMenuAvailable
        {
            get { return _h8State.EOBDMenuAvailable; }
        }

        /// <summary>
        /// this member provides a flag indicating if we can navigate back from EOBD currently, should only be
        /// visible when displaying a data item.
        /// </summary>
        public bool EOBDCanNavigateBack
        {
            get { return _h8State.EOBDCanNavigateBack; }
        }

        /// <summary>
        /// This member provides a flag indicating if EOBD can be started at the current time
        /// </summary>
        public bool CanStartEOBD
        {
            get { return _h8State.CanStartEOBD; }
        }

        /// <summary>
        /// this member provides a flag indicating if the actuator menu item is available for navigating to
        /// </summary>
        public bool ActuatorMenuAvailable
        {
            get { return _h8State.ActuatorMenuAvailable; }
        }

        /// <summary>
        /// This member provides a flag indicating if Actuatorss can be started at the current time
        /// </summary>
        public bool CanStartActuators
        {
            get { return _h8State.CanStartActuators; }
        }

        /// <summary>
        /// this member provides a flag indicating if we can navigate back from the actuators currently
        /// </summary>
        public bool ActuatorsCanNavigateBack
        {
            get { return _h8State.ActuatorsCanNavigateBack; }
        }

        //Special Functions
        public bool SpecialFunctionMenuAvailable
        {
            get { return _h8State.SpecialFunctionMenuAvailable; }
        }

        public bool SpecialFunctionCanNavigateBack
        {
            get { return _h8State.SpecialFunctionCanNavigateBack; }
        }

        public bool CanStartSpecialFunction
        {
            get { return _h8State.CanStartSpecialFunction; }
        }

        //System info
        public bool SystemInfoMenuAvailable
        {
            get { return _h8State.SystemInfoMenuAvailable; }
        }

        public bool EndOfLineMenuAvalible
        {
            get { return _h8State.EndOfLineFunctionMenuAvalible; }
        }

        public bool CanStartEndOfLineTests
        {
            get { return _h8State.CanStartEndOfLineTests; }
        }

        public bool EndOfLineTestsCanNavigateBack
        {
            get { return _h8State.EndOfLineTestsCanNaviagateBack; }
        }

        /// <summary>
        /// This member provides the option to indicate whether the h8 is currently at the top level menu
        /// </summary>
        public bool AtTopLevelMenu
        {
            get { return _h8State.AtTopLevelMenu; }
        }

        /// <summary>
        /// This member provides the option to indicate whether the h8 is currently at the ecu level menu
        /// </summary>
        public bool AtECULevelMenu
        {
            get { return _h8State.AtECULevelMenu; }
        }

        /// <summary>
        /// This member, when set, will modify the state so that the next menu up
        /// will use the top level menu
        /// </summary>
        public bool UseTopLevelMenu
        {
            get { return _h8State.UseTopLevelMenu; }
            set { _h8State.UseTopLevelMenu = value; }
        }

        /// <summary>
        /// This member provides the ability to return to the top level menu from the current state.  The 
        /// functionality is state dependent
        /// </summary>
        public bool CanReturnToTopLevelMenu
        {
            get { return _h8State.CanReturnToTopLevelMenu; }
        }

        public OmiScanDialog Dialog
        {
            get { return _h8State.Dialog; }
        }

        public List<string> MenuSelections
        {
            get { return _h8State.MenuSelections; }
        }

		public List<string> EOBDDataProviders
		{
			// Builds a new list of the keys, so changes to the returned list leave the state's
			// dictionary untouched.
			get { return new List<string>(_h8State.EOBDDataProviders.Keys); }
		}

        public List<string> SpecialFunctionProviders
        {
            get { return new List<string>(_h8State.SpecialFunctionProviders.Keys); }
        }

        public List<string> EndOfLineTestProvoders
        {
            get { return new List<string>(_h8State.EndOfLineTestProviders.Keys); }
        }

		public List<string> RFIBProviders
		{
			get { return new List<string>(_h8State.RFIBProviders.Keys); }
		}

        public bool CanDoReFlashManagment
        {
            get { return _h8State.CanDoReFlashManagment; }
        }

		/// <summary>
		/// Exposes the underlying list of live data groups supported by the ECU.
		/// </summary>
        public List<H8LiveDataItem> AvailableLiveDataItems
		{
			get { return _h8State.AvailableLiveDataItems; }
		}

        /// <summary>
        /// Exposes the underlying list of currently selected live data group objects.
        /// </summary>
        public List<H8LiveDataItem> SelectedLiveDataItems
        {
            get { return _h8State.SelectedLiveDataItems; }
        }

		public OmiScanListType ListType
		{
			get { return _h8State.ListType; }
		}

        public List<string> OmiScanList
        {
            get { return new List<string>(_h8State.OmiScanList.Keys); }
        }

        public List<OmiScanListItem> OmiScanListObjects
        {
            // A new list of the values is built on each read.
            get { return new List<OmiScanListItem>(_h8State.OmiScanList.Values); }
        }

        public OmiScanApplicationMode H8AppMode
        {
            get { return _h8State.H8AppMode; }
        }

        public ScanToolLanguage CurrentLanguage
        {
            get { return _h8State.CurrentLanguage; }
        }

        public List<ScanToolLanguage> SupportedLanguages
        {
            get { return _h8State.SupportedLanguages; }
        }

        /// <summary>
        /// This methods informs the state machine that a menu up is required
        /// </summary>
        public void MenuUpSelected()
        {
            //check the stack to see if we are adding an item to it or going back somewhere
            if (_h8State.MenuSelections.Count > 0)
            {
                // Pops the last recorded list selection. An empty list is left alone, and MenuUp
                // is sent either way.
                _h8State.MenuSelections.RemoveAt(_h8State.MenuSelections.Count - 1);
            }

            _h8State.MenuUp();
        }

        /// <summary>
        /// This method will immediately jump to the specificed ecu/eid, should only be used by platforn controller after
        /// initial connection with the h8, has gone through start-up
        /// </summary>
        /// <param name="appId">ApplicationId to jump to</param>
        /// <param name="endPoint">Endpoint to jump to</param>
        /// <returns> false if can jump not set</returns>
        public bool MenuJump(int appId, int endPoint)
        {
            // Both this check and the return value read VehicleMenuCanJump from whichever state is
            // current at that moment. After ReturnToTopLevelMenu has swapped in an UnwindState,
            // the returned value comes from that state.
            if (VehicleMenuCanJump)
            {
                if (_h8Model.AtTopLevelMenu)
                {
                    //we are already sitting at the top level menu so we can just jump
                    PerformOperation(H8Operations.MenuJump, appId, endPoint);
                }
                else
                {
                    // The jump is queued and runs when the unwind to the top level menu reports
                    // completion through the list-complete event.
                    _requestedOperation = H8Operations.MenuJump;
                    _paramList = new object[] { appId, endPoint };
                    ReturnToTopLevelMenu();
                }
            }

            return VehicleMenuCanJump;
        }

        public void SetManufactureId(int manufacturerId)
        {
            PerformOperation(H8Operations.SetManufactureId, manufacturerId);
        }

        /// <summary>
        /// This member issues an instruction to attain the top level menu
        /// </summary>
        public void ReturnToTopLevelMenu()
        {
            // Uses the model's AtTopLevelMenu, the same flag callers check before deciding to
            // queue a request.
            if (!_h8Model.AtTopLevelMenu)
            {
                //first create the unwind state object that we want to process
                _h8State = new UnwindState(_h8Model, _omiScanSession, _h8State, UnwindDepth.TopLevelMenu);
                _h8State.MenuUp();
            }
        }

        /// <summary>
        /// This member instructs the state machine to change state to the vehicle selection menu
        /// </summary>
        public void StateChangeToVehicleSelection()
        {
            // The vehicle selection state replaces the current one directly, with no unwind, and
            // only when not at the top level menu.
            if (!_h8Model.AtTopLevelMenu)
            {
                //create the vehicle selection state object
                _h8State = new VehicleSelectionState(_h8Model, _omiScanSession, _h8State);
                _h8Model.SignalModelStateChanged();
            }
        }

        /// <summary>
        /// This member informs the state machine that on of the vehicle menu selections has been
        /// chosen
        /// </summary>
        public void DialogOptionSelected(OmiScanButton item)
        {
            _h8State.DialogResponse(item);
        }

        public void DialogOptionSelected(OmiScanButton item, List<byte> response)
        {
            _h8State.DialogResponse(item, response);
        }

        public void DialogOptionSelected(DialogType eDialogType, OmiScanButton item, string sText)
        {
            _h8State.DialogResponce(eDialogType, item, sText);
        }

        public void VehicleSelectionInitialise()
        {
            PerformOperation(H8Operations.VehicleSelectionInitialise);
        }

        /// <summary>
        /// LoggingAppId is set on the current state first. PerformOperation copies it onto the
        /// replacement when switching from a position at or above the ECU menu.
        /// </summary>
        public void ReadLogs(int p_iLogAppId)
        {
            _h8State.LoggingAppId = p_iLogAppId;
            PerformOperation(H8Operations.LogsUpload);
        }

		public Error FaultInitialise()
		{
			Error error = null;
			PerformOperation(H8Operations.DTCInitialise);

			return error;
		}

		public Error ReadFaults()
		{
			Error error = null;
			PerformOperation(H8Operations.DtcsRead);

			return error;
		}

		public Error ClearFaults()
		{
			Error error = null;
			PerformOperation(H8Operations.DtcsClear);

			return error;
		}

        public void LiveDataInitialise()
        {
            PerformOperation(H8Operations.LiveDataInitialise);
        }

        public void LiveDataStart()
        {
            PerformOperation(H8Operations.LiveDataStart);
        }

        public void LiveDataStop()
        {
            PerformOperation(H8Operations.LiveDataStop);
        }

        public void LiveDataSelect(List<H8LiveDataItem> items)
        {
            PerformOperation(H8Operations.LiveDataSelect, items);
        }

        public void LiveDataDeselect(List<H8LiveDataItem> items)
        {
            PerformOperation(H8Operations.LiveDataDeselect, items);
        }

		/// <summary>
		/// This method will instruct the H8 to initilise the EOBD state, if it is at the EOBD state already then
		/// this method shouldnt be used, instead the selected item should simply be passed to the EOBDItemSelect()
		/// method.
		/// </summary>
		public void EOBDInitialise()
		{
			// check if we are already at the EOBD state
			if (_h8State.H8CurrentPosition == H8Position.InEOBD)
			{
				//no we didnt at the ECU menu state so we can initilise the EOBD
				if (!_h8State.IsEcuMenu(new List<OmiScanListItem>(_h8State.OmiScanList.Values)))
				{
					//this is slightly ugly but we are at the eobd state so it means the m
					//menu is sitting at the first level of EOBD selections, these dont actually
					//request an operation from G2, so the best thing that we can do is to unwind to the
					//ecu menu and then carry on from there
					_requestedOperation = H8Operations.EOBDInitialise;		//store the request for when the unwind is complete
					// Inside EOBD but off the ECU menu, the request is queued and replayed once
					// the unwind to the ECU menu completes.
					ReturnToEcuMenu();
					return;
				}
				else
				{
					// already back at the ECU menu inside EOBD, so the initialisation can be issued now
					PerformOperation(H8Operations.EOBDInitialise);
				}
			}
			else
			{
				//either we are already sitting at the ECU menu or we are coming off the top
				// level menu. we are either sitting at the ecu menu or we are being sent back therefore we can now
				// issue a request for the EOBD state initialisation
				PerformOperation(H8Operations.EOBDInitialise);
			}
		}

        public void EOBDItemSelect(string item)
        {
            PerformOperation(H8Operations.EOBDItemSelected, item);
        }

		/// <summary>
		/// This method will instruct the H8 to initilise the ACTUATORS state.
		/// </summary>
		public void ActuatorsInitialise()
		{
            PerformOperation(H8Operations.ActuatorsInitialise);
        }

        //Special Functions
        public void SpecialFunctionInitialise()
        {
            PerformOperation(H8Operations.SpecialFunctionInitialise);
        }

        public void SpecialFunctionsItemSelect(string item)
        {
            PerformOperation(H8Operations.SpecialFunctionItemSelected, item);
        }

        //System info
        public void SystemInfoInitialise()
        {
            PerformOperation(H8Operations.SystemInfoInitialise);
        }

        public void SystemInfoItemSelect(string item)
        {
            PerformOperation(H8Operations.SystemInfoItemSelected, item);
        }

        // ISO Flash End of Line tests
        public void EndOfLineTestsInitialise()
        {
            PerformOperation(H8Operations.EndOfLineTestsInitialised);
        }

        public void EndOfLineItemSelected(string item)
        {
            PerformOperation(H8Operations.EndOfLineTestItemSelected, item);
        }

        /// <summary>
        /// This member informs the state machine that on of the vehicle menu selections has been
        /// chosen
        /// </summary>
        public void OmiScanListSelect(string item)
        {
            // Recorded before forwarding so MenuUpSelected can pop it. The other OmiScanListSelect
            // overloads do not record into MenuSelections.
            _h8State.MenuSelections.Add(item);
            _h8State.OmiScanListSelect(item);
        }

        public void OmiScanListSelect(List<string> items)
        {
            _h8State.OmiScanListSelect(items);
        }

        public void OmiScanListSelect(int itemId)
        {
            _h8State.OmiScanListSelect(itemId);
        }

        public void OmiScanListSelect(OmiScanListItem item)
        {
            // A null item is ignored.
            if (item != null)
            {
                _h8State.OmiScanListSelect(item);
            }
        }

        /// <summary>
        /// Method to change state to the OmiScan device information state and then trigger any suppliers which
        /// want to request information from the device
        /// </summary>
        /// <returns></returns>
        public bool OmiscanDeviceInformationInitialise()
        {
            // The request is made only when the state is at the top level menu or can return to
            // it. False means nothing was sent.
            if (CanReturnToTopLevelMenu || AtTopLevelMenu)
            {
                PerformOperation(H8Operations.DeviceInformationInitialise);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the request was sent or queued behind an unwind to the top level menu.
        /// Returns false when the current state cannot read device information.
        /// </summary>
        public bool GetLanguageSupport()
        {
            if (_h8State.CanGetOmiscanDeviceInformation)
            {
                if (_h8Model.AtTopLevelMenu)
                {
                    //we are already sitting at the top level menu so we can just jump
                    PerformOperation(H8Operations.LanguageSupport);
                }
                else
                {
                    _requestedOperation = H8Operations.LanguageSupport;
                    // Cleared so no leftover parameters travel with LanguageSupport when it is
                    // replayed.
                    _paramList = null;
                    ReturnToTopLevelMenu();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Same pattern as GetLanguageSupport, gated on CanSetOmiscanDeviceInformation, with the
        /// language carried as the queued parameter.
        /// </summary>
        public bool SetLanguage(ScanToolLanguage language)
        {
            if (_h8State.CanSetOmiscanDeviceInformation)
            {
                if (_h8Model.AtTopLevelMenu)
                {
                    //we are already sitting at the top level menu so we can just jump
                    PerformOperation(H8Operations.SetLanguage, language);
                }
                else
                {
                    _requestedOperation = H8Operations.SetLanguage;
                    _paramList = new object[] { language };
                    ReturnToTopLevelMenu();
                }

                return true;
            }

            return false;
        }
		
		public void SetSerialNumber(uint serialNumber)
		{
			PerformOperation(H8Operations.SetSerialNumber, serialNumber);
		}

		public void ReadSerialNumber()
		{
			PerformOperation(H8Operations.ReadSerialNumber);
		}

		public void SetSecurityKey(string key)
		{
			PerformOperation(H8Operations.SetSecurityKey, key);
		}

		public void ReadSecurityKey()
		{
			PerformOperation(H8Operations.ReadSecurityKey);
		}

		public bool ReFlashManagmentStateInitialise()
		{
			PerformOperation(H8Operations.ReFlashManagerStateInitialise);
            return true;
		}

		public void ReadFlashBank(int bankNumber, int offset, int numBytes)
		{
			PerformOperation(H8Operations.ReadFlashBank, bankNumber, offset, numBytes);
		}

		public void ReadRFIBLocation()
		{
			PerformOperation(H8Operations.ReadRFIBLocation);
		}

		public void ReadReFlashMemMapVersion()
		{
			PerformOperation(H8Operations.ReadReFlashMemMapVersion);
		}

		public void ReadHardwareType()
		{
			PerformOperation(H8Operations.ReadHardwareType);
		}

		public void RFIBItemSelected(string item)
		{
			PerformOperation(H8Operations.RFIBItemSelected, item);		
		}

        public void RUStillThere()
        {
            // Goes straight to the session and bypasses the state machine, as Reset,
            // ReadSoftwareVersionNumbers and SetProgramingDataRate do.
            _omiScanSession.RUStillThere();
        }

		public void ReadCommonCodeVersion()
		{
			PerformOperation(H8Operations.ReadVersionCommonCode);
		}

        public void ReadSoftwareVersionNumbers()
        {
            _omiScanSession.ReadSoftwareVersionNumbers();
        }

        public void SetProgramingDataRate()
        {
            // Without an argument, the programming data rate is 38400 baud.
            _omiScanSession.SupportedBaudRate(38400);
        }

        public void SetProgramingDataRate(int p_iBaudRate)
        {
            _omiScanSession.SupportedBaudRate(p_iBaudRate);
        }
        #endregion

        #region internal event sinks
        private void _omiScanSession__omiScanLiveDataRead(object obj, OmiScanLiveDataEventArgs e)
        {
            _h8State.LiveDataRead(e.Reading);
        }

        private void _omiScanSession__omiScanLiveDataListComplete(object obj, OmiScanLiveDataListEventArgs e)
        {
            _h8State.LiveDataListComplete(e.LiveDataList);
        }

		void _omiscanSession_omiScanLiveDataItemsSupported(object obj, OmiScanLiveDataItemsSupportedEventArgs e)
		{
			_h8State.LiveDataItemsSupported = e.NoOfSupportedItems;
        }

        void _omiScanSession__omiScanDialog(object obj, OmiScanDialogEventArgs e)
        {
            _h8State.DialogRequest(e.Dialog);
        }

        /// <summary>
        /// This event sink method gets called when the comms to the H8 device has been lost. The
        /// models state should be reset to Initialising so that it can pickup where it left off
        /// once the comms is reassinged
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        void _omiScanSession__sessionCommsLost(object obj, EventArgs e)
        {
            //close the session
            CloseOmiScanSession();

            //need to clear down the state machine
            _h8State = new InitialState(_h8Model, _omiScanSession);
            // CloseOmiScanSession has already detached every handler, this one included. Nothing
            // more arrives until the next OpenOmiScanSession subscribes again. The fresh
            // InitialState is forced to Initializing.
            _h8State.H8CurrentPosition = H8Position.Initializing;
            // The model is signalled before the outward event, so subscribers of
            // _communicationsLost see the reset state.
            _h8Model.SignalModelStateChanged();

            //throw my event done the chain
            if (_communicationsLost != null)
                _communicationsLost(this, new System.EventArgs ());
        }

        void _omiScanSession__sessionInitialised(object obj, System.EventArgs e)
        {
            if (_sessionInitialised != null)
                _sessionInitialised();
        }

        /// <summary>
        /// A completed list is the only point where a request queued behind an unwind is replayed.
        /// Nothing else reads _requestedOperation.
        /// </summary>
        private void _omiScanSession__omiScanListComplete(object obj, OmiScanListEventArgs e)
        {
            // The current state handles the list first, which lets an UnwindState update IsUnwound
            // before the check below reads it.
            _h8State.OmiScanListComplete(e.ListType, e.OmiScanList);

            //if we are at the unwind state and we have a pending action, we can issue the request now
            if ((_h8State.GetType() == typeof(UnwindState)) &&
                (_requestedOperation != H8Operations.None) &&
                (_h8State as UnwindState).IsUnwound)
            {
                // The pending request is copied out and cleared before PerformOperation runs. That
                // call can itself queue a new request when the unwound state still cannot serve
                // it, and clearing afterwards would wipe that new one.
                H8Operations operation = _requestedOperation;
                object[] paramsList = _paramList;
                _requestedOperation = H8Operations.None;
                _paramList = null;

                PerformOperation(operation, paramsList);
            }
        }

        void _omiScanSession__omiScanAppModeChanged(object obj, OmiScanAppModeChangedEventArgs e)
        {
            _h8State.H8AppModeChanged(e.AppMode);
            _h8Model.SignalModelStateChanged();
        }

        void _omiScanSession__faultCodesRead(object obj, OmiScanFaultCodesEventArgs e)
        {
            _h8State.DTCsRead(e.DTCList);
        }
		
		void _omiScanSession__deviceInformation(object obj, DeviceInformationEventArgs e)
		{
			_h8State.OmiscanDeviceInformation(e.InfoType, e.Info);
		}

        void _omiScanSession__scanReadyAfterReset(object obj, System.EventArgs e)
        {
            _h8Model.ScanReadyAfterReset();
        }

        void _omiScanSession__MSGStream(MSGStreamEventArgs e)
        {
            _h8Model.MSGStream(e);
        }

        void _omiScanSession__logCustomReceived(object obj, LogCustomEventArgs e)
        {
            _h8Model.SignalLogCustomReceived(e.LogMessage);
        }

        void _omiscanSession__LogUploadError(object obj, System.EventArgs e)
        {
            _h8Model.SignalLogUploadError();
        }

        void _omiScanSession__StationIdRecieved(object obj, System.EventArgs e)
        {
        }
        #endregion

    }
}
