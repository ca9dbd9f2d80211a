#region using

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Utilities.Logging;

#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer
{
    /// <summary>
    /// Implements the <see cref="IAppLayerModelBase"/> interface, this class is inherited by all app layer models.
    /// </summary>
    public abstract class AppLayerModelBase : IAppLayerModelBase, IDisposable
    {
        #region IAppLayerModelBase members

        /// <summary>
        /// Event to indicate the model has been reset.
        /// </summary>
        public event EventHandler<EventArgs> ModelReset;

        /// <summary>
        /// Event raised when the model fails to keep an ecu module awake
        /// </summary>
        public event EventHandler<ErrorEventArgs> ErrorEvent;

        /// <summary>
        /// Event raised when the state of model changes
        /// </summary>
        public event EventHandler<EventArgs> ModelStateChanged;

        /// <summary>
        /// Event raised when attached tab should be enabled
        /// </summary>
        public event EventHandler<EventArgs> EnableAttachedTab;

        /// <summary>
        /// Event raised when attached tab should be disabled
        /// </summary>
        public event EventHandler<EventArgs> DisableAttachedTab;


        /// <summary>
        /// Generic list received event
        /// </summary>
        public event EventHandler<AppLayerBase.ListReceivedEventArgs> ListReceived;

        /// <summary>
        /// Global ProgressEvent
        /// </summary>
        public static event EventHandler<FeedbackEventArgs> ProgressEvent;

        /// <summary>
        /// Event raised when the Model causes a change in the Main Screen mode
        /// </summary>
        public event EventHandler<AppLayerBase.AppScreenModeEventArgs> AppScreenModeChanged;

        /// <summary>
        /// Stop operation event
        /// </summary>
        public event EventHandler<EventArgs> AppLayerCancelFeedbackEvent;

        /// <summary>
        /// Event indicating requirement for feedback
        /// </summary>
        public event EventHandler<FeedbackEventArgs> AppLayerFeedbackEvent;

        /// <summary>
        /// Gets or sets the language id.
        /// </summary>
        /// <value>The language id.</value>
        public Guid LanguageId
        {
            [DebuggerStepThrough]
            get { return _languageId; }
            [DebuggerStepThrough]
            set { _languageId = value; }
        }

        /// <summary>
        /// Gets or sets the ecu id.
        /// </summary>
        /// <value>The ecu id.</value>
        public Guid ECUID
        {
            [DebuggerStepThrough]
            get { return _ecuId; }
            [DebuggerStepThrough]
            set { _ecuId = value; }
        }

        /// <summary>
        /// Set ecu id from a mnemonic
        /// </summary>
        public string ECUIDFromMnemonic
        {
            set
            {
                // An unknown mnemonic leaves the current ECU ID as it was, and the ECU-changed
                // hook is not called from this setter.
                ECUData ecuData = _database.GetECUFromMnemonic(value);
                if (ecuData != null)
                    _ecuId = ecuData.Id;
            }
        }
        /// <summary>
        /// Gets or sets the variant id.
        /// </summary>
        /// <value>The variant id.</value>
        public Guid VARIANTID
        {
            [DebuggerStepThrough]
            get { return _variantId; }
            [DebuggerStepThrough]
            set { _variantId = value; }
        }

        /// <summary>
        /// Gets or sets the manufacturer id.
        /// </summary>
        /// <value>The manufacturer id.</value>
        public Guid ManufacturerID
        {
            [DebuggerStepThrough]
            get { return _manufacturerId; }
            [DebuggerStepThrough]
            set { _manufacturerId = value; }
        }

        /// <summary>
        /// Gets or sets the model id.
        /// </summary>
        /// <value>The model id.</value>
        public Guid ModelID
        {
            [DebuggerStepThrough]
            get { return _modelId; }
            [DebuggerStepThrough]
            set { _modelId = value; }
        }

        /// <summary>
        /// Gets or sets the model mnemonic.
        /// </summary>
        /// <value>The model mnemonic.</value>
        public string ModelMnemonic
        {
            [DebuggerStepThrough]
            get { return _modelMnemonic; }
            [DebuggerStepThrough]
            set { _modelMnemonic = value; }
        }

        /// <summary>
        /// Gets or sets the subsystem id.
        /// </summary>
        /// <value>The subsystem id.</value>
        public Guid SubsystemID
        {
            [DebuggerStepThrough]
            get { return _subsystemId; }
            [DebuggerStepThrough]
            set { _subsystemId = value; }
        }

        /// <summary>
        /// Gets or sets the last read VIN
        /// </summary>
        public string VinRead
        {
            get { return _vinRead; }
            set { _vinRead = value; }
        }

        /// <summary>
        /// Gets or sets the last entered VIN
        /// </summary>
        public string VinEntered
        {
            get { return _vinEntered; }
            set { _vinEntered = value; }
        }

        /// <summary>
        /// Gets or sets a flag indicating if the VIN read is valid
        /// </summary>
        public bool ValidVinRead
        {
            get { return _validVinRead; }
            set { _validVinRead = value; }
        }

        /// <summary>
        /// Gets or sets a flag indicating if the VIN entered is valid
        /// </summary>
        public bool ValidVinEntered
        {
            get { return _validVinEntered; }
            set { _validVinEntered = value; }
        }

        /// <summary>
        /// Gets the selected ecu mnemonic
        /// </summary>
        public string SelectedECUMnemonic
        {
            get
            {
                // With no ECU selected this gives an empty string. Otherwise it assumes the
                // database knows the ID, since the result of GetECU is dereferenced directly.
                if (_ecuId == Guid.Empty)
                    return string.Empty;
                else
                    return _database.GetECU(_ecuId).Mnemonic;
            }
        }

        /// <summary>
        /// Get the common app data directory for file storage (All Users) 
        /// </summary>
        public string CommonAppDataDirectory
        {
            // The path ends in a backslash, so callers append file names directly. It depends on
            // the Windows Forms assembly company and product names.
            get { return FolderPath.CommonApplicationData + @"\" + Application.CompanyName + @"\" + Application.ProductName + "\\" + @"Data\"; }
        }

        /// <summary>
        /// Get the common data directory for file storage (All users for this derived App Layer Model type)
        /// </summary>
        public string CommonDataDirectory
        {
            // Each derived model type gets its own subfolder named after its runtime class name.
            // Renaming a subclass therefore moves its data.
            get { return (this.CommonAppDataDirectory + GetType().Name + @"\"); }
        }

        /// <summary>
        /// Get the data directory for file storage (Logged in user)
        /// </summary>
        public string DataDirectory
        {
            get { return (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + Application.CompanyName + @"\" + Application.ProductName + @"\" + this.GetType().Name + @"\"); }
        }

        /// <summary>
        /// Get the ECU specific data directory for file storage (Logged in user)
        /// </summary>
        public string ECUSpecificDataDirectory
        {
            get
            {
                Guid ecuId = _ecuId;
                string ecuDirectory = string.Empty;
                // With no ECU selected, files go under a folder named after the empty Guid's text
                // form, so they never mix with a real mnemonic's folder.
                if (ecuId == Guid.Empty) { ecuDirectory = DataDirectory + Guid.Empty + "\\"; }
                else { ecuDirectory = DataDirectory + _database.GetECU(ecuId).Mnemonic + @"\"; }
                return ecuDirectory;
            }
        }

        #endregion IAppLayerModelBase members

        #region Protected and private variables

        /// <summary>
        /// Local instance of the Hub
        /// </summary>
        protected IHubAccess ap = Hub.Instance;
        /// <summary>
        /// Object lock variable
        /// </summary>
        protected static readonly Object AppLayerModelBaseLock = new Object();
        /// <summary>
        /// Reference to DB Handler.
        /// </summary>
        protected readonly IDBData _database = DBData.Instance;
        /// <summary>
        /// Reference to a log object.
        /// </summary>
        protected readonly IThreeGLog _log = Logging.GetLog();
        /// <summary>
        /// Reference to the session manager instance.
        /// </summary>
        protected ISessionManager _sessionMgr = SessionManager.Instance;
        /// <summary>
        /// ECU system reference.
        /// </summary>
        protected IEcuSystem _ecuSystem;
        /// <summary>
        /// ECU manufacturer.
        /// </summary>
        protected Manufacturer _manufacturer;
        /// <summary>
        /// ECU id.
        /// </summary>
        protected Guid _ecuId = Guid.Empty;
        /// <summary>
        /// Variant  id.
        /// </summary>
        protected Guid _variantId = Guid.Empty;
        /// <summary>
        /// Manufacturer id.
        /// </summary>
        protected Guid _manufacturerId = Guid.Empty;
        /// <summary>
        /// Model id.
        /// </summary>
        protected Guid _modelId = Guid.Empty;
        /// <summary>
        /// Model mnemonic.
        /// </summary>
        protected string _modelMnemonic = string.Empty;
        /// <summary>
        /// Subsystem id.
        /// </summary>
        protected Guid _subsystemId = Guid.Empty;
        /// <summary>
        /// Vehicle VIN.
        /// </summary>
        protected string _vinRead = string.Empty;
        /// <summary>
        /// VIN entered by a user
        /// </summary>
        protected string _vinEntered = string.Empty;
        /// <summary>
        /// Flag indicating if the last VIN read is valid
        /// </summary>
        protected bool _validVinRead = true;
        /// <summary>
        /// Flag indicating if the last VIN entered is valid
        /// </summary>
        protected bool _validVinEntered = true;
        /// <summary>
        /// Language id.
        /// </summary>
        protected Guid _languageId;

        #endregion Protected and private variables

        /// <summary>
        /// AppLayerModel Constructor
        /// </summary>
        public AppLayerModelBase()
        {
            // Subscribing to the shared hub in the constructor keeps a reference to this model
            // until Dispose. The virtual hooks it calls can also run on a subclass
            // before its own constructor body has finished.
            ap._languageUpdated += new LanguageUpdatedEventHandler(_hub__languageUpdated);
            ap._vehicleSelectionUpdated += new VehicleSelectionUpdatedEventHandler(_hub__vehicleSelectionUpdated);
            ap._vehicleDetailsUpdated += new VehicleDetailsUpdatedEventHandler(_hub__vehicleDetailsUpdated);
            ap._messagesUpdated += new MessagesUpdatedEventHandler(_hub__messagesUpdated);
        }

        /// <summary>
        /// Hub messages updated handler
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        protected void _hub__messagesUpdated(object obj, HubUpdateEventArgs e)
        {
            // A hub message can carry several keys. Each one is acted on in the dictionary's
            // enumeration order, and keys not listed are ignored.
            foreach (HubAccessId hubAccessId in e._data.Keys)
            {
                switch (hubAccessId)
                {
                    case HubAccessId.ResetSystemResources:
                        this.ResetSystemResources();
                        break;
                    case HubAccessId.CloseConnection:
                        _sessionMgr.CheckAndCloseAllComms();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Virtual ReadVIN method
        /// </summary>
        public virtual Error ReadVIN(out string vin)
        {
            return _ecuSystem.Services.ReadVIN(out vin);
        }

        /// <summary>
        /// Hub vehicle selection updated handler
        /// </summary>
        /// <param name="obj">unused</param>
        /// <param name="args">Event arguments containing updated vehicle selection message data</param>
        protected void _hub__vehicleSelectionUpdated(object obj, HubUpdateEventArgs args)
        {
            foreach (HubAccessId hubAccessId in args._data.Keys)
            {
                switch (hubAccessId)
                {
                    case HubAccessId.ManufacturerMnemonic:
                        // The manufacturer hook is called on every update with no change check. A
                        // non-string value arrives as null, and Regex.Replace throws on null.
                        this.ManufacturerUpdated(args._data[hubAccessId] as string);
                        break;
                    case HubAccessId.ModelMnemonic:
                        this.ModelUpdated();
                        break;
                    case HubAccessId.EcuId:
                        // The ECU-changed hook only runs when the incoming ID differs from the
                        // stored one, so republishing the same ECU does not trigger the hook
                        // again. The unboxing cast throws if the hub sends anything other than a
                        // Guid.
                        if (_ecuId != (Guid)args._data[hubAccessId])
                        {
                            this._ecuId = (Guid)args._data[hubAccessId];
                            this.ECUIdUpdated();
                        }
                        break;
                    case HubAccessId.SelectedSystemName:
                        this.SelectedSystemNameUpdated();
                        break;
                }
            }
        }

        /// <summary>
        /// Hub language updated handler
        /// </summary>
        /// <param name="obj">unused</param>
        /// <param name="args">Event arguments containing updated locale data</param>
        protected void _hub__languageUpdated(object obj, HubUpdateEventArgs args)
        {
            foreach (HubAccessId hubAccessId in args._data.Keys)
            {
                switch (hubAccessId)
                {
                    case HubAccessId.LocaleData:
                        // The locale value is unboxed as a Guid and stored before the language
                        // hook runs, so overrides see the new ID.
                        this._languageId = (Guid)args._data[HubAccessId.LocaleData];
                        this.LanguageUpdated();
                        break;
                }
            }
        }

        /// <summary>
        /// Hub VIN updated handler
        /// </summary>
        /// <param name="obj">unused</param>
        /// <param name="args">Event arguments containing updated VIN data</param>
        protected virtual void _hub__vehicleDetailsUpdated(object obj, HubUpdateEventArgs args)
        {
            foreach (HubAccessId hubAccessId in args._data.Keys)
            {
                switch (hubAccessId)
                {
                    case HubAccessId.VinRead:
                        // Each VIN field is only stored, and the hook only called, when the value
                        // actually changes. Several changed fields in one hub message call
                        // VinUpdated once per field.
                        if (_vinRead != (string)args._data[hubAccessId])
                        {
                            _vinRead = (string)args._data[hubAccessId];
                            VinUpdated();
                        }
                        break;
                    case HubAccessId.VinEntered:
                        if (_vinEntered != (string)args._data[hubAccessId])
                        {
                            _vinEntered = (string)args._data[hubAccessId];
                            VinUpdated();
                        }
                        break;
                    case HubAccessId.ValidVinRead:
                        if (_validVinRead != (bool)args._data[hubAccessId])
                        {
                            _validVinRead = (bool)args._data[hubAccessId];
                            VinUpdated();
                        }
                        break;
                    case HubAccessId.ValidVinEntered:
                        if (_validVinEntered != (bool)args._data[hubAccessId])
                        {
                            _validVinEntered = (bool)args._data[hubAccessId];
                            VinUpdated();
                        }
                        break;
                }
            }
        }

        #region Hub aware virtual methods

        /// <summary>
        /// VIN update handler
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        protected virtual Error VinUpdated()
        {
            return null;
        }

        /// <summary>
        /// Language change handler
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        protected virtual Error LanguageUpdated()
        {
            return null;
        }

        /// <summary>
        /// Manufacturer id change handler
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        protected virtual Error ManufacturerIdUpdated()
        {
            return null;
        }

        /// <summary>
        /// Manufacturer change handler
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        protected virtual Error ManufacturerUpdated(string manufacturer)
        {
            // All characters other than ASCII letters and digits are stripped before parsing, so a
            // name containing spaces or punctuation can still match an enum member name, for
            // example "Some-Make 2" becomes "SomeMake2". Anything that still fails to parse
            // becomes UnknownManufacturer.
            string manufacturerNormalised = Regex.Replace(manufacturer, "[^a-zA-Z0-9]", string.Empty);
            if (!EnumUtil.TryParse<Manufacturer>(manufacturerNormalised, out this._manufacturer))
            {
                this._manufacturer = Manufacturer.UnknownManufacturer;
            }

            return null;
        }

        /// <summary>
        /// ECU change handler
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        protected virtual Error ECUIdUpdated()
        {
            return null;
        }

        /// <summary>
        /// Model change handler
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        protected virtual Error ModelUpdated()
        {
            return null;
        }

        /// <summary>
        /// Selected system name
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        protected virtual Error SelectedSystemNameUpdated()
        {
            return null;
        }

        /// <summary>
        /// Variant change handler
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        protected virtual Error VariantIdUpdated()
        {
            return null;
        }

        /// <summary>
        /// Resets system resources 
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        protected virtual Error ResetSystemResources()
        {
            return null;
        }

        #endregion Hub aware virtual methods

        #region Hub interaction methods

        /// <summary>
        /// Lookup ecu name from mnemonic
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        /// <param name="mnemonic">ECU mnemonic</param>
        /// <param name="name">ECU name</param>
        public Error ECUNameFromMnemonic(string mnemonic, out string name)
        {
            // Work out if an error occured.
            Error appLayerError = null;
            name = string.Empty;

            // An empty mnemonic returns no error and an empty name, while a null mnemonic is
            // passed on to the database lookup.
            if (mnemonic != string.Empty)
            {
                ECUData ecuData = _database.GetECUFromMnemonic(mnemonic);
                if (ecuData != null && ecuData.NameText != null && ecuData.NameText.Text != null)
                    name = LanguageManager.Instance.GetString(ecuData.NameText.Mnemonic, ecuData.NameText.Text, false);
                else
                {
                    appLayerError = new Error(null, ErrorLevel.Recoverable, ErrorNumberType.ModelThreeG, "Error whilst getting ECU name.", String.Empty);
                }
            }
            return appLayerError;
        }

        /// <summary>
        /// Lookup ecu type from mnemonic
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        /// <param name="mnemonic">ECU mnemonic</param>
        /// <param name="type">ECU name type</param>
        public Error ECUTypeNameFromMnemonic(string mnemonic, out string type)
        {
            // Work out if an error occured.
            Error appLayerError = null;
            type = string.Empty;

            if (mnemonic != string.Empty)
            {
                ECUData ecuData = _database.GetECUFromMnemonic(mnemonic);
                // The check covers TypeText, which the lookup below reads, so a missing
                // TypeText returns the error.
                if (ecuData != null && ecuData.TypeText != null && ecuData.TypeText.Text != null)
                    type = LanguageManager.Instance.GetString(ecuData.TypeText.Mnemonic, ecuData.TypeText.Text, false);
                else
                {
                    appLayerError = new Error(null, ErrorLevel.Recoverable, ErrorNumberType.ModelThreeG, "Error whilst getting ECU type name, invalid ecuData.", String.Empty);
                }
            }
            else
            {
                // Unlike the name lookup, an empty mnemonic is treated as an error here.
                appLayerError = new Error(null, ErrorLevel.Recoverable, ErrorNumberType.ModelThreeG, "Error whilst getting ECU type name, invalid mnemonic.", String.Empty);
            }
            return appLayerError;
        }

        /// <summary>
        /// Tell hub to shutdown
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        /// <param name="confirmationRequired">Does user want confirmation</param>
        public Error SystemShutdown(bool confirmationRequired)
        {
            Error appLayerError = null;
            try
            {
                IDictionary<HubAccessId, object> dataDictionary = new Dictionary<HubAccessId, object>();
                dataDictionary.Add(HubAccessId.ShutdownRequest, confirmationRequired);
                // The request is only posted to the hub. Whether a confirmation is shown and the
                // shutdown happens is up to the hub's listeners. Only exceptions thrown while
                // posting are turned into an error.
                ap.SetData(dataDictionary);
            }
            catch (Exception e)
            {
                appLayerError = new Error(e, ErrorLevel.Recoverable, ErrorNumberType.ModelExceptionThreeG, "Exception whilst attempting to shutdown.", "Confirmation required = " + confirmationRequired.ToString());
            }
            return appLayerError;
        }

        /// <summary>
        /// Get the name of the currently selected system from the hub
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        /// <param name="name">System name</param>
        public Error GetSelectedSystemName(out string name)
        {
            // Work out if an error occured.
            Error appLayerError = null;
            name = string.Empty;

            if (_ecuId == Guid.Empty)
            {
                appLayerError = new Error(null, ErrorLevel.Recoverable, ErrorNumberType.ModelThreeG, "Error whilst attempting get selected system name.", String.Empty);
            }
            else
            {
                try
                {
                    ECUData ecu = _database.GetECU(_ecuId);
                    name = LanguageManager.Instance.GetString(ecu.NameText.Mnemonic, ecu.NameText.Text, false);
                }
                catch (Exception e)
                {
                    appLayerError = new Error(e, ErrorLevel.Recoverable, ErrorNumberType.ModelExceptionThreeG, "Exception in GetSelectedSystemName", String.Empty);
                }
            }
            return appLayerError;
        }

        /// <summary>
        /// Generic tab selected method
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        public virtual Error TabSelected()
        {
            return null;
        }

        /// <summary>
        /// Generic tab deselected method
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        public virtual Error TabDeselected()
        {
            return null;
        }

        /// <summary>
        /// Clean up the system resources prior to new session or shut down.
        /// </summary>
        public Error CleanUpSystemResources()
        {
            // Work out if an error occured.
            Error appLayerError = null;
            try
            {
                IDictionary<HubAccessId, object> dataDictionary = new Dictionary<HubAccessId, object>();
                // The value sent with the key is a placeholder. Every model subscribed to the hub,
                // including this one, receives the key and runs its ResetSystemResources override.
                dataDictionary.Add(HubAccessId.ResetSystemResources, 0);
                ap.SetData(dataDictionary);
            }
            catch (Exception e)
            {
                appLayerError = new Error(e, ErrorLevel.Recoverable, ErrorNumberType.ModelResourceThreeG, "Exception in CleanUpSystemResources().", String.Empty);
            }
            return appLayerError;
        }

        /// <summary>
        /// Close down comms on both CAN and KWP (VC stop messages)
        /// </summary>
        public Error CloseDownAllComms()
        {
            return SessionManager.Instance.CloseAllComms();
        }

        /// <summary>
        /// Returns the master VIN, that is the VIN read back from the vehicle
        /// where possible, else the VIN as entered
        /// </summary>
        /// <param name="masterVin">The value of the master VIN</param>
        /// <returns></returns>
        protected Error GetMasterVin(out string masterVin)
        {
            Error error = null;
            masterVin = string.Empty;

            // The read VIN is preferred over the entered one, and each counts only if it is
            // non-empty and flagged valid. Both flags start as true, so any non-empty VIN counts
            // until the hub reports it invalid.
            if (!String.IsNullOrEmpty(_vinRead) && _validVinRead)
            {
                masterVin = _vinRead;
            }
            else if (!String.IsNullOrEmpty(_vinEntered) && _validVinEntered)
            {
                masterVin = _vinEntered;
            }
            else
            {
                error = new Error(null, ErrorLevel.Recoverable, ErrorNumberType.ModelExceptionThreeG, "Exception in GetSelectedSystemName", String.Empty);
            }
            return error;
        }

        /// <summary>
        /// Call back from the error model indicating the error handling is finished
        /// </summary>
        /// <returns>The handling result</returns>
        protected ErrorHandlingReturnStatus HandleError(Error error)
        {
            return ErrorHandlingModel.Instance.HandleError(error);
        }

        /// <summary>
        /// App layer feedback
        /// </summary>
        /// <param name="e"></param>
        protected void AppLayerFeedback(FeedbackEventArgs e)
        {
            IDictionary<HubAccessId, object> dataDictionary = new Dictionary<HubAccessId, object>();
            dataDictionary.Add(HubAccessId.AppLayerFeedback, e);
            ap.SetData(dataDictionary);
        }

        #endregion Hub interaction methods

        #region Event raising methods

        /// <summary>
        /// Raise CommsErrorEvent event.
        /// </summary>
        /// <param name="e"></param>
        protected void CommsErrorEvent(ErrorEventArgs e)
        {
            if (ErrorEvent != null)
                ErrorEvent(this, e);
        }

        /// <summary>
        /// Global model progress changed handler
        /// This is for info gathering progress ie writing data only
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnProgress(FeedbackEventDataProgress e)
        {
            try
            {
                FeedbackEventDataProgress newFeedbackEventDataProgress;
                try
                {
                    // A progress update with a source and no delay is re-tagged with this model's
                    // type name as its source. One with a source and a positive delay is rebuilt
                    // with that delay and without a source. Anything else, or a null Source that
                    // throws, is passed on unchanged.
                    if (e.Source.Length != 0 && e.Delay == 0)
                    {
                        newFeedbackEventDataProgress = new FeedbackEventDataProgress(e.Busy, GetType().Name, e.PercentComplete, e.Message);
                    }
                    else if (e.Source.Length != 0 && e.Delay > 0)
                    {
                        newFeedbackEventDataProgress = new FeedbackEventDataProgress(e.Busy, e.PercentComplete, e.Delay, e.Message);
                    }
                    else
                    {
                        newFeedbackEventDataProgress = e;
                    }
                }
                catch (Exception)
                {
                    newFeedbackEventDataProgress = e;
                }

                // ProgressEvent is static, so every model instance raises it and every subscriber
                // sees progress from all models. The same data also goes to this instance's
                // feedback event, each time wrapped in its own args object.
                if (ProgressEvent != null)
                    ProgressEvent(this, new FeedbackEventArgs(newFeedbackEventDataProgress));

                if (AppLayerFeedbackEvent != null)
                    AppLayerFeedbackEvent(this, new FeedbackEventArgs(newFeedbackEventDataProgress));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Raise a model state changed event.
        /// </summary>
        protected void RaiseModelStateChanged()
        {
            if (ModelStateChanged != null)
            {
                ModelStateChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raise a model reset event.
        /// </summary>
        protected void RaiseModelReset()
        {
            if (ModelReset != null)
            {
                ModelReset(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raise a feedback event.  Arguments are the type of control to use for feedback, a name or description for 
        /// the content of the feedback and the feedback content.
        /// </summary>
        /// <param name="feedbackEventData"></param>
        protected void RaiseFeedback(FeedbackEventData feedbackEventData)
        {
            if (AppLayerFeedbackEvent != null)
            {
                FeedbackEventArgs args = new FeedbackEventArgs(feedbackEventData);
                AppLayerFeedbackEvent(this, args);
            }
        }

        /// <summary>
        /// Raise a cancel feedback event.
        /// </summary>
        protected void CancelFeedback()
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                AppLayerCancelFeedbackEvent(this, new EventArgs());
            }
        }

        #endregion Event raising methods

        #region Protected helper methods

        /// <summary>
        /// Try to handle a comms error.
        /// </summary>
        /// <param name="error">Represents an error that occurred within the comms layer</param>
        /// <returns>Indication as to whether the error could be handled or not</returns>
        protected bool TryHandleError(Error error)
        {
            _sessionMgr.EvaluateAndResetEcuSystemState(this._ecuSystem, error);

            // This returns true whenever the error model gives anything other than ClearError. So
            // "handled" here means the error was not cleared, and the state is always re-evaluated
            // first.
            return (ErrorHandlingModel.Instance.HandleError(error) == ErrorHandlingReturnStatus.ClearError) ? false : true;
        }

        /// <summary>
        /// Disable the 3 Form/All Data/Vi tab on 3G.
        /// </summary>
        public void DisableAttachedFormTab(object sender)
        {
            if (DisableAttachedTab != null)
            {
                // The sender given by the caller is passed through, and the event args are null,
                // so handlers must not dereference them.
                DisableAttachedTab(sender, null);
            }
        }

        /// <summary>
        /// Enable the 3 Form/All Data/Vi tab on 3G.
        /// </summary>
        public void EnableAttachedFormTab(object sender)
        {
            if (EnableAttachedTab != null)
            {
                EnableAttachedTab(sender, null);
            }
        }

        /// <summary>
        /// Call back from the Session manager when the MANUAL ECU has selected
        /// </summary>
        public virtual Error ObtainECUSystemMANUAL()
        {
            // Work out if an error occured.
            Error appLayerError = null;

            // The manual path always tries to start comms when they are not running. It reports
            // failures as NonRecoverable, whereas the overload with a startComms flag reports its
            // own invalid-ID case as Recoverable.
            if (this._ecuId != Guid.Empty)
            {
                Error commsLayerError = null;

                // Device status is set to NotConnected before the obtain, so a failure part way
                // through never leaves a stale Connected state. It is raised to Connected only
                // once an ECU system object comes back.
                ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                _ecuSystem = _sessionMgr.ObtainECUSystem(this._manufacturerId, this._ecuId, out commsLayerError);

                ErrorHandlingModel.Instance.DeviceInUse = _sessionMgr.SelectedDevice;

                if (_ecuSystem != null)
                {
                    // Attach to events of interest
                    _ecuSystem.CommsErrorEvent += new EventHandler<ErrorEventArgs>(EcuSystem_CommsErrorEvent);
                    _ecuSystem.EcuSystemFeedbackEvent += new EventHandler<FeedbackEventArgs>(EcuSystem_EcuSystemFeedbackEvent);
                    _ecuSystem.Services.ProgressEvent += new EventHandler<FeedbackEventArgs>(EcuSystemServices_ProgressEvent);

                    ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.Connected;

                    if (!_ecuSystem.IsCommsRunning)
                    {
                        byte[][] startCommsResponses;
                        appLayerError = _ecuSystem.Services.StartComms(out startCommsResponses);
                        ErrorHandlingModel.Instance.DeviceInUse = _sessionMgr.SelectedDevice;
                        if (appLayerError != null)
                        {
                            // VC comms not running
                            ErrorHandlingModel.Instance.CommsStatus = CommsStatus.NotRunning;
                            ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;

                            // On a StartComms failure all comms are closed, and the error returned
                            // by StartComms is passed back as the app-layer error.
                            _sessionMgr.CloseAllComms();
                        }
                        else
                        {
                            // VC Comms running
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
                else
                {
                    ErrorHandlingModel.Instance.DeviceInUse = _sessionMgr.SelectedDevice;
                    ErrorHandlingModel.Instance.UpdateStatus();
                    if (commsLayerError != null)
                    {
                        // commsLayerError.Exception is dereferenced here, so a comms error with a
                        // null exception would throw at this point.
                        appLayerError = new Error(new Exception("Unable to obtain an ECU system ( " + commsLayerError.Exception.Message + " )"), ErrorLevel.NonRecoverable, ErrorNumberType.SessionThreeG, "Unable to obtain an ECU system ( " + commsLayerError.Exception.Message + " )", String.Empty);
                    }
                    else
                    {
                        appLayerError = new Error(new Exception("Unable to obtain an ECU system"), ErrorLevel.NonRecoverable, ErrorNumberType.SessionThreeG, "Unable to obtain an ECU system", String.Empty);
                    }
                    _sessionMgr.CloseAllComms();
                    ErrorHandlingModel.Instance.CommsStatus = CommsStatus.NotRunning;
                    ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                }
            }
            else
            {
                appLayerError = new Error(new Exception("Invalid System Id"), ErrorLevel.NonRecoverable, ErrorNumberType.SessionThreeG, "Invalid System Id", string.Empty);
                _ecuSystem = null;
                ErrorHandlingModel.Instance.CommsStatus = CommsStatus.NotRunning;
                ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
            }
            return appLayerError;
        }

        /// <summary>
        /// obtains an ECU system from the session manager.  The ecuId must be set
        /// prior to invoking this method.
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        /// <returns>Indication as to whether the obtain operation has succeeded</returns>
        public virtual Error ObtainECUSystem()
        {
            return ObtainECUSystem(Guid.Empty, true);
        }

        /// <summary>
        /// Obtain an ecu system.
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        /// <param name="ecuId">ECU id</param>
        /// <returns>Indication as to whether the obtain operation has succeeded</returns>
        public virtual Error ObtainECUSystem(Guid ecuId)
        {
            return ObtainECUSystem(ecuId, true);
        }

        /// <summary>
        /// obtains an ECU system from the session manager.  The ecuId must be set
        /// prior to invoking this method.
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        /// <returns>Indication as to whether the obtain operation has succeeded</returns>
        public virtual Error ObtainECUSystem(bool startComms)
        {
            return ObtainECUSystem(Guid.Empty, startComms);
        }

        /// <summary>
        /// Obtain an ecu system.
        /// </summary>
        /// <returns>Represents an error that occurred within the app layer</returns>
        /// <param name="ecuId">ECU id</param>
        /// <param name="startComms">Start comms</param>
        /// <returns>Indication as to whether the obtain operation has succeeded</returns>
        public virtual Error ObtainECUSystem(Guid ecuId, bool startComms)
        {
            // ecuId = $00000000-0000-0000-0000-000000000000: 
            //         causes ecuId to retain its previous value;  Only subclasses of 
            //         AppLayerModelBase can set ecuId to $000000000-0000-0000-0000-000000000000
            //         (e.g. DiagnosticScannerManufacturerSelectModel uses this)

            if (ecuId != Guid.Empty)
                _ecuId = ecuId;

            // A Guid.Empty argument keeps the current _ecuId, so the parameterless and bool-only
            // overloads reuse whatever ECU the hub or a subclass last selected. If _ecuId is still
            // empty, no ECU system is obtained, _ecuSystem is cleared and an invalid-ECU error is
            // returned.
            Error commsLayerError;
            if (_ecuId != Guid.Empty)
            {
                ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                _ecuSystem = _sessionMgr.ObtainECUSystem(this._manufacturerId, this._ecuId, startComms, out commsLayerError);
                ErrorHandlingModel.Instance.DeviceInUse = _sessionMgr.SelectedDevice;

                // Each successful obtain subscribes these handlers again on the returned system.
                // If the session manager hands back the same instance on repeated calls, each
                // event will reach this model once per subscription.
                if (_ecuSystem != null)
                {
                    // Attach to events of interest
                    _ecuSystem.CommsErrorEvent += new EventHandler<ErrorEventArgs>(EcuSystem_CommsErrorEvent);
                    _ecuSystem.Services.ProgressEvent += new EventHandler<FeedbackEventArgs>(EcuSystemServices_ProgressEvent);
                    _ecuSystem.EcuSystemFeedbackEvent += new EventHandler<FeedbackEventArgs>(EcuSystem_EcuSystemFeedbackEvent);

                    ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.Connected;

                    if (startComms)
                    {
                        // A composite service with zero inner services can't start comms, so it is
                        // reported as an error here instead of letting StartComms run against
                        // nothing. The presence of commsLayerError then skips the start step
                        // below.
                        if (_ecuSystem.Services is CompositeService && ((CompositeService)_ecuSystem.Services).ServicesCount == 0)
                        {
                            commsLayerError = new Error(null, ErrorLevel.Recoverable, ErrorNumberType.SessionServicesThreeG, "Unable to create multiple ECU service layers", "Common cause of this is hardware device not detected");
                        }

                        // commsLayerError may already hold the output of the session manager's
                        // obtain call, so comms are only started when both that call and the
                        // composite check came back clean.
                        if (commsLayerError == null)
                        {
                            if (!_ecuSystem.IsCommsRunning)
                            {
                                byte[][] startCommsResponses;
                                commsLayerError = _ecuSystem.Services.StartComms(out startCommsResponses);

                                if (commsLayerError != null)
                                {
                                    // VC comms not running
                                    _sessionMgr.CloseAllComms();

                                    ErrorHandlingModel.Instance.CommsStatus = CommsStatus.NotRunning;
                                    ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                                }
                                else
                                {
                                    ErrorHandlingModel.Instance.CommsStatus = CommsStatus.Running;
                                    // VC Comms running
                                    ErrorHandlingModel.Instance.UpdateStatus();
                                }
                            }
                            else
                            {
                                ErrorHandlingModel.Instance.CommsStatus = CommsStatus.Running;
                                // VC Comms running
                                ErrorHandlingModel.Instance.UpdateStatus();
                            }
                        }
                    }
                    else
                    {
                        // With startComms false, all comms are closed and status is set to not
                        // running and not connected. The caller gets an ECU system object, but the
                        // link stays down until comms are started later.
                        _sessionMgr.CloseAllComms();

                        ErrorHandlingModel.Instance.CommsStatus = CommsStatus.NotRunning;
                        ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                    }
                }
                else
                {
                    // On a failed obtain the comms are closed and the session manager's error is
                    // returned. Unlike the manual variant, CommsStatus and DeviceStatus are left
                    // here as set before the obtain, which is NotConnected for the device.
                    _sessionMgr.CloseAllComms();
                }

            }
            else
            {
                commsLayerError = new Error(null, ErrorLevel.Recoverable, ErrorNumberType.CommsInvalidEcuIdThreeG, "Invalid ECU Id()", string.Empty);
                _ecuSystem = null;
            }
            return commsLayerError;
        }

        /// <summary>
        /// EcuSystem feedback event
        /// This is the generic handler for all ecu system feedback events.  The specialised CommsFeedbackEvent is 
        /// the more specific handler for errors within the comms framework and is handled within the session 
        /// manager.  This more generic event handler is still useful for non comms related errors but more
        /// importantly for receipt of progress and information messages from lower layers.
        /// </summary>
        /// <param name="sender">reference to feedback event source object</param>
        /// <param name="e">feedback event arguments</param>
        protected void EcuSystem_EcuSystemFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            // Feedback from the ECU system is routed through the hub, not this model's own
            // feedback event, so every hub listener receives it.
            AppLayerFeedback(e);
        }

        /// <summary>
        /// Comms layer error notification event handler
        /// This is the more specific version of what may appear to dupliciate the EcuSystem_EcuSystemFeedbackEvent event handle.
        /// In here we handle more specific errors in the CommsLayer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void EcuSystem_CommsErrorEvent(object sender, ErrorEventArgs e)
        {
            ErrorEventData _eventData = e.ErrorEventData;
            // The session manager first reassesses the ECU system state for this error, so the
            // error model sees the state after that reset.
            this._sessionMgr.EvaluateAndResetEcuSystemState(this._ecuSystem, e.ErrorEventData.ErrorContainer);
            // Any result other than ClearError makes the model obtain the ECU system again with
            // the current _ecuId and start comms. That in turn subscribes the handlers once more.
            if (ErrorHandlingModel.Instance.HandleError(_eventData.ErrorContainer) != ErrorHandlingReturnStatus.ClearError)
            {
                ObtainECUSystem();
            }
        }

        /// <summary>
        /// Call back for progress events from the VC.
        /// </summary>
        /// <param name="sender">reference to feedback event source object</param>
        /// <param name="eventArgs">progress event arguments</param>
        private void EcuSystemServices_ProgressEvent(object sender, FeedbackEventArgs eventArgs)
        {
            // Only progress-type feedback is forwarded. Other feedback data from the services is
            // dropped here.
            FeedbackEventDataProgress data = eventArgs.FeedbackEventData as FeedbackEventDataProgress;
            if (data != null)
                OnProgress(data);
        }

        #endregion Protected helper methods

        #region Dispose

        /// <summary>
        /// Implement when necessary base classes have to implement the dispose pattern
        /// 
        /// MSDN guideance on IDisposable common implementation
        /// </summary>
        public virtual void Dispose()
        {
            ap._languageUpdated -= new LanguageUpdatedEventHandler(_hub__languageUpdated);
            ap._vehicleSelectionUpdated -= new VehicleSelectionUpdatedEventHandler(_hub__vehicleSelectionUpdated);
            ap._vehicleDetailsUpdated -= new VehicleDetailsUpdatedEventHandler(_hub__vehicleDetailsUpdated);
            ap._messagesUpdated -= new MessagesUpdatedEventHandler(_hub__messagesUpdated);
        }

        #endregion

        #region Not Supported Model Methods

        /// <summary>
        /// Handle response selected from feedback
        /// </summary>
        /// <param name="feedbackIdentifier"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public virtual Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response)
        {
            return null;
        }

        /// <summary>
        /// Handle response selected from feedback with data
        /// </summary>
        /// <param name="feedbackIdentifier"></param>
        /// <param name="response"></param>
        /// <param name="responseData"></param>
        /// <returns></returns>
        public virtual Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response, List<byte> responseData)
        {
            return null;
        }

        public virtual Error ResetVCI()
        {
            return null;
        }

        public virtual Error StopVCI()
        {
            return null;
        }

        public virtual Error MenuUpSelected()
        {
            return null;
        }

        public virtual Error ListItemSelected(MenuItem3G menuOption)
        {
            return null;
        }

#endregion

        #region Addition for Left Nav

        public virtual CurrentModelType ModelInUse
        {
            get
            {
                //default type
                return (CurrentModelType.ThreeG);
            }
        }

        #endregion Addition for Left Nav
    }
}
