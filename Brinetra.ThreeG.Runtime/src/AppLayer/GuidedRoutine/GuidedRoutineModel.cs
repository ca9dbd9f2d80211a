/*
 * Loads the guided routines for the selected ECU and passes them to both a routine controller and
 * an attached form. When the base reports an ECU id change, ECUIdUpdated collects database
 * routines for every related ECU, obtains the ECU system (starting comms only if dynamic routines
 * are supported), may add routines the ECU itself reports, and then enables or disables the form
 * tab. The obtained ECU system is shared state: its comms-error and feedback events are wired
 * here, and connection and comms status are copied into the ErrorHandlingModel singleton. The
 * special-functions interface members are inert stubs.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework;
using Brinetra.ThreeG.Runtime.AppLayer.SpecialFunctions;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Utilities.Parse;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine
{
    /// <summary>
    /// Guided-routine model for the 3G runtime; it relies on base-class fields such as _ecuSystem,
    /// _sessionMgr, _database and the stored ids.
    /// </summary>
    public class GuidedRoutineModel : AppLayerModelBase, ISpecialFunctionsModel
    {
        public delegate void InitialiseGuidedRoutinesEventHandler(object obj, GuidedRoutinesListUpateEventArgs e);

        #region variables
        /// <summary>
        /// Created in the parameterless constructor, which the id constructor chains to, so every
        /// construction path has a controller.
        /// </summary>
        protected IGuidedRoutineController _guidedRoutineController;
        /// <summary>
        /// Set from the ECU configuration in ObtainAllGuidedRoutines; it decides both whether comms
        /// are started and whether the ECU is asked for extra routines.
        /// </summary>
        private bool _dynamicGuidedRoutinesSupported = false;
        #endregion

        #region public events

        /// <summary>
        /// This event is raised to allow the attached form to intialize the guided Routine list
        /// with the details provided
        /// </summary>
        public event InitialiseGuidedRoutinesEventHandler initialiseGuidedRoutines;

        #endregion

        #region public properties

        public IGuidedRoutineController GuidedRoutineController
        {
            get { return _guidedRoutineController; }
        }
        #endregion

        #region constructors

        public GuidedRoutineModel()
        {
            _guidedRoutineController = new GuidedRoutineController();
        }

        /// <summary>
        /// Chains to this() so the controller exists before the ids are stored.
        /// </summary>
        public GuidedRoutineModel(Guid manufacturerID, Guid ecuID, Guid languageId)
            : this()
        {
            _manufacturerId = manufacturerID;
            _ecuId = ecuID;
            _languageId = languageId;
        }

        #endregion

        #region initialisation methods

        public override Brinetra.ThreeG.DataTypes.Errors.Error ObtainECUSystem()
        {
            Error error = base.ObtainECUSystem();
            // Handlers are attached only when the base call succeeded, since otherwise there may
            // be no ECU system to subscribe to.
            if (error == null)
            {
                _ecuSystem.EcuSystemFeedbackEvent += EcuSystem_FeedbackEvent;
                _ecuSystem.CommsErrorEvent += EcuSystem_CommsErrorEvent;
            }
            return error;
        }

        public override Error ObtainECUSystem(Guid ecuId, bool startComms)
        {
            Error error = null;
            if (ecuId != Guid.Empty)
            {
                Error ecuSystemGenError = null;
                // The device reads NotConnected while the session request runs, and switches to
                // Connected only if a system is returned.
                ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                _ecuSystem = _sessionMgr.ObtainECUSystem(_manufacturerId, ecuId, startComms, out ecuSystemGenError);
                ErrorHandlingModel.Instance.DeviceInUse = _sessionMgr.SelectedDevice;
                if (_ecuSystem != null)
                {
                    _ecuSystem.CommsErrorEvent += EcuSystem_CommsErrorEvent;
                    _ecuSystem.EcuSystemFeedbackEvent += EcuSystem_EcuSystemFeedbackEvent;
                    ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.Connected;

                    if (startComms)
                    {
                        // If comms are already running, StartComms is skipped and only the status
                        // is refreshed.
                        if (!_ecuSystem.IsCommsRunning)
                        {
                            byte[][] responses;
                            error = _ecuSystem.Services.StartComms(out responses);
                            // A failed start closes all comms and returns both statuses to their
                            // defaults, and the error is passed back to the caller.
                            if (error != null)
                            {
                                // unable to start the comms close all comms ready for the re attempt
                                _sessionMgr.CloseAllComms();

                                // set the state back to default
                                ErrorHandlingModel.Instance.CommsStatus = CommsStatus.NotRunning;
                                ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                            }
                            else
                            {
                                ErrorHandlingModel.Instance.CommsStatus = CommsStatus.Running;
                                ErrorHandlingModel.Instance.UpdateStatus();
                            }
                        }
                        else
                        {
                            ErrorHandlingModel.Instance.CommsStatus = CommsStatus.Running;
                            ErrorHandlingModel.Instance.UpdateStatus();
                        }
                    }
                }
                else
                {
                    // When the session manager supplied its own error, its message and exception
                    // are kept inside the wrapping fatal error; otherwise a generic message is
                    // used.
                    if (ecuSystemGenError != null)
                    {
                        error = new Error(
                                new Exception(
                                    string.Format("Unable to obtain an ECU system ( {0} )", ecuSystemGenError.Exception.Message),
                                    ecuSystemGenError.Exception),
                                ErrorLevel.Fatal, (ErrorNumberType)0x20050001,
                                "Invalid System Id", string.Empty);
                    }
                    else
                    {
                        error = new Error(new Exception("Unable to obtain an ECU system "), ErrorLevel.Fatal, (ErrorNumberType)0x20050001,
                                "Invalid System Id", string.Empty);
                    }

                    // Comms are closed after a failed obtain so that nothing stays open without a
                    // system.
                    _sessionMgr.CloseAllComms();
                }
            }
            else
            {
                error = new Error(new Exception("Invalid System Id"), ErrorLevel.Fatal, (ErrorNumberType)0x20050001,
                                    "Invalid System Id", string.Empty);

                // An empty id also clears any earlier system, so later null checks on _ecuSystem
                // skip work for it.
                _ecuSystem = null;
            }

            return error;
        }

        /// <summary>
        /// Converts the generic error into something more logical to the user
        /// and then closes all hardware
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void EcuSystem_CommsErrorEvent(object sender, ErrorEventArgs e)
        {
            ErrorEventData data = e.ErrorEventData;
            // Hardware comms are closed before the error is forwarded, so listeners receive it
            // only after everything has been shut down.
            _sessionMgr.CloseAllComms();
            long errorNumber = (long)data.ErrorContainer.ErrorNumber;
            data.ErrorContainer.ErrorFilePath = "Full Error File Path";
            CommsErrorEvent(e);
        }

        public void EcuSystem_FeedbackEvent( object sender, FeedbackEventArgs e)
        {
            if (e.FeedbackEventData is FeedbackEventDataMsg)
            {
                FeedbackEventDataMsgType type = ((FeedbackEventDataMsg)e.FeedbackEventData).MsgType;
            }
            else if (e.FeedbackEventData is FeedbackEventDataStatus)
            {
                FeedbackEventDataStatus data = ((FeedbackEventDataStatus)e.FeedbackEventData);
            }
        }

        /// <summary>
        /// Fires the event to update the attached form with a new routine list
        /// </summary>
        /// <param name="grList"></param>
        protected void FireNewRoutineList(List<GuidedRoutineDataItem> grList)
        {
            // With no subscriber the list is not passed on; InitialiseGuidedRoutines has already
            // handed it to the controller.
            if (initialiseGuidedRoutines != null)
            {
                GuidedRoutinesListUpateEventArgs args = new GuidedRoutinesListUpateEventArgs();
                args._guidedRoutineList = grList;
                initialiseGuidedRoutines(this, args);
            }
        }

        /// <summary>
        /// Updates the guided routine contorller with the guided Routines to perform
        /// </summary>
        /// <param name="grList"></param>
        public virtual void InitialiseGuidedRoutines(List<GuidedRoutineDataItem> grList)
        {
            // The controller is reset before it receives the new ECU id and list, and the form is
            // told last, so it sees a controller that is already loaded.
            GuidedRoutineController.Reset();
            GuidedRoutineController.EcuId = ECUID;
            GuidedRoutineController.GuidedRoutineList = grList;
            FireNewRoutineList(grList);
        }


        protected void DisposeEcuSystem()
        {
            if (_ecuSystem != null)
            {
                // The field is cleared after Close, so a second call does nothing.
                _ecuSystem.Close();
                _ecuSystem = null;
            }
        }
        #endregion

        #region ISpecialFunction Model Members

        /// <summary>
        /// The special-functions members below are fixed stubs: they return false or an empty
        /// string and ignore selections.
        /// </summary>
        public bool CanNavigateBack
        {
            get { return false; }
        }

        public bool CanStart
        {
            get { return false; }
        }

        public string CurrentMenu
        {
            get { return string.Empty; }
        }

        public void ReturnToMainMenu()
        {
        }

        public event EventHandler<ListReceivedEventArgs> ShowMainMenu;

        public event EventHandler<EventArgs> ShowEOBDFunctions;

        public void SpecialFunctionsMenuItemSelected(MenuItem3G menuItem)
        {
        }
        #endregion

        #region abstract method overrides

        protected override Error ECUIdUpdated()
        {
            Error error = null;
            // Starts empty so that the count checked below reflects only this load.
            List<GuidedRoutineDataItem> grList = new List<GuidedRoutineDataItem>();

            ObtainAllGuidedRoutines(ref error, ref grList);

            // Both conditions must hold; for example, no error but zero routines still disables
            // the tab and returns null.
            if ((error == null) && (grList.Count > 0))
            {
                // enable the parent tab page
                EnableAttachedFormTab(this);
                InitialiseGuidedRoutines(grList);
            }
            else
            {
                DisableAttachedFormTab(this);
            }

            return error;
        }

        protected override Error ResetSystemResources()
        {
            Error error = null;

            // Any error from closing the comms is what the reset reports.
            error = _sessionMgr.CloseAllComms();

            return error;
        }

        #endregion

        #region private methods

        private void ObtainAllGuidedRoutines(ref Error error, ref List<GuidedRoutineDataItem> dbGRList)
        {
            try
            {
                // The dictionary values are the ids of the ECUs tied to the selected ECU, and each
                // of them is searched below.
                Dictionary<string, Guid> ecus = _database.GetEcus(_ecuId);

                foreach (Guid id in ecus.Values)
                {
                    // The loop stops at the first ECU whose config value parses; with three ECUs
                    // where only the second parses, that ECU's value sets the flag.
                    if (ParseUtil.TryParse(_database.GetECUConfigValue(id, "CurrentDefault", "DynamicGuidedRoutinesSupported"), out _dynamicGuidedRoutinesSupported))
                        break;
                }

                // The support flag doubles as startComms, so comms are started here only when
                // dynamic routines are supported.
                error = ObtainECUSystem(_ecuId, _dynamicGuidedRoutinesSupported);
                if (error == null)
                {
                    if (_ecuSystem != null)
                    {
                        foreach (Guid ecuId in ecus.Values)
                        {
                            ECUData ecu = _database.GetECU(ecuId);
                            if (ecu != null)
                            {
                                // Names are localised and each ECU's routines are sorted by order
                                // and name; ECUs are appended in dictionary order, so the sort
                                // does not cross ECU boundaries.
                                List<GuidedRoutineDataItem> grList = new List<GuidedRoutineDataItem>(_database.GetECUGuidedRoutines(ecu.Id));
                                foreach (GuidedRoutineDataItem item in grList)
                                {
                                    item.ECUMnemonic = ecu.Mnemonic;
                                    item.Name = LanguageManager.Instance.GetString(item.NameMnemonic);
                                }
                                grList.Sort(GuidedRoutineDataItem.CompareByOrderAndName);

                                dbGRList.AddRange(grList);
                            }
                        }

                        if (_dynamicGuidedRoutinesSupported)
                        {
                            // The ECU adds its own routines to the same list after the database
                            // ones, and its result replaces the error returned.
                            error = _ecuSystem.Services.ObtainSupportedGuidedRoutines(ref dbGRList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes a fatal error, and routines gathered before the throw stay
                // in the list.
                error = new Error(ex, ErrorLevel.Fatal, (ErrorNumberType)0x20050003, "Unable to create a list from the database for this ecu id", string.Empty);
            }
        }
        #endregion
    }

    public class GuidedRoutinesListUpateEventArgs : System.EventArgs
    {
        /// <summary>
        /// Public field that carries the new routine list to the initialiseGuidedRoutines
        /// subscribers.
        /// </summary>
        public System.Collections.Generic.List<GuidedRoutineDataItem> _guidedRoutineList;

        public GuidedRoutinesListUpateEventArgs()
        {
        }
    }
}
