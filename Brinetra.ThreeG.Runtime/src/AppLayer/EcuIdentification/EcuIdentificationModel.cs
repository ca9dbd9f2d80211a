/*
 * Reads identification data from a vehicle control unit and turns it into a dictionary of labels
 * and display text. ReadEcuIdentInfo moves the model out of Idle and reads the raw identity items
 * through the unit's services. It decodes each item with a decoder chosen by data type, appends
 * identity-flagged live data values, raises ecuIdentReadEvent with the dictionary, and then
 * returns to Idle. ReadAllEcuInfo reads several units in turn; their results arrive through the
 * services' update event, which decodes them and raises the same event. ObtainEcuIdentList loads
 * the item lists from the database, and the id-update overrides also use it to enable or disable
 * the attached form tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase;
using Brinetra.ThreeG.Runtime.AppLayer.Decoders;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;

#region IEcuIdentificationModel
namespace Brinetra.ThreeG.Runtime.AppLayer.EcuIdentification
{
	public class EcuIdentificationModel : AppLayerModelBase, IEcuIdentificationModel
	{
        #region Members

        /// <summary>
        /// Read by CanReadEcuIdent and set only through ChangeModelState, so modelStateChanged
        /// fires on each change.
        /// </summary>
        protected EcuIdentModelState _modelState;
        private readonly LanguageManager _languageManager = LanguageManager.Instance;
        private readonly ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;
        private List<EcuIdentItem> _ecuIdentList;
        /// <summary>
        /// Maps a display label to its display text. DecodeIdentInfo replaces it with a new
        /// dictionary on each decode, so a dictionary already handed to listeners is not refilled,
        /// while DecodeLiveDataItem appends to the current one.
        /// </summary>
        private Dictionary<string, string> _identDisplayDict;
        /// <summary>
        /// Holds identity-flagged live items keyed by the hash of their UID; the first item with a
        /// given hash wins.
        /// </summary>
        private Dictionary<int, LiveDataItem> _liveDataItemList;
        private string _ecuSystemName = String.Empty;
        private string _ecuMasterSystemName = string.Empty;
        private string _ecuMnemonic = String.Empty;
        /// <summary>
        /// Holds one copy of the identity item list per unit instance, keyed by the instance
        /// mnemonic; each ObtainEcuIdentList call rebuilds it.
        /// </summary>
        private Dictionary<string, List<EcuIdentItem>> _ecuIdentLists;
        /// <summary>
        /// ReadEcuIdentItems checks whether the services' mnemonic contains this text; when it
        /// does, a failed read is still decoded instead of being handled as an error.
        /// </summary>
        const string _ecuEobdMnemonic = "ECU_NAME_INSTANCE_SYSTEM_EOBD";

        #endregion

        #region Delegates and Events

        public delegate void EcuIdentReadEventHandler(object obj, EcuIdentListEventArgs e);
		public event EcuIdentReadEventHandler					ecuIdentReadEvent;

		public delegate void ModelStateChangedEventHandler();
		public event ModelStateChangedEventHandler				modelStateChanged;

		#endregion

		#region Properties

		/// <summary>
		/// True only in Idle, so a second read is refused while one is running; both public read
		/// methods return an error instead of waiting.
		/// </summary>
		public bool							CanReadEcuIdent	{	get { return (_modelState == EcuIdentModelState.Idle); }	}

		public virtual List<EcuIdentItem>	EcuIdentList		{	get { return _ecuIdentList; }	}

		public virtual Dictionary<string, string> IdentDisplayDict	{	get { return _identDisplayDict; } 
																		set { _identDisplayDict = value; }
																	}

		/// <summary>
		/// When true, a failed read is decoded anyway, ObtainEcuIdentList reports items even for a
		/// unit with none, and an empty decode shows the system name.
		/// </summary>
		public bool DisplaySystemName { get; set; }

        #endregion

        #region Constructors

		/// <summary>
		/// Constructor - for Application Layer only
		/// </summary>
		public EcuIdentificationModel()
			: this(Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty)
		{
		}

		/// <summary>
		/// Constructor - for Presentation Layer with no variant
		/// </summary>
		/// <param name="manufacturerID"></param>
		/// <param name="ecuID"></param>
		/// <param name="languageId"></param>
		public EcuIdentificationModel(Guid manufacturerID, Guid ecuID, Guid languageId)
			: this(manufacturerID, ecuID, Guid.Empty, languageId)
		{
		}

		/// <summary>
		/// Constructor - for Presentation Layer
		/// </summary>
		/// <param name="manufacturerID"></param>
		/// <param name="ecuID"></param>
		/// <param name="variantID"></param>
		/// <param name="languageId"></param>
		public EcuIdentificationModel(Guid manufacturerID, Guid ecuID, Guid variantID, Guid languageId)
		{
			// The ids go to base-class fields; with an empty ECU id, tabEnableTest later skips the
			// list load and disables the tab.
			_manufacturerId		= manufacturerID;
            _ecuId				= ecuID;
            _variantId          = variantID;
			_languageId			= languageId;

			_ehmInstance.ErrorEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorEvent);
			_ehmInstance.ErrorNotificationEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent);
            DisplaySystemName = false;
		}

        #endregion

        #region Public Methods

		/// <summary>
        /// Read the Ident information from the ECU
		/// </summary>
		/// <returns></returns>
        public virtual Error ReadEcuIdentInfo()
		{
            Error err;

		    if (CanReadEcuIdent)
			{
				// Inside the lock the state moves to ReadingEcuIdent, so CanReadEcuIdent stays
				// false for the whole read.
				lock (AppLayerModelBaseLock)
				{
					// Change state
					ChangeModelState(EcuIdentModelState.ReadingEcuIdent);

					try
					{
	                    // Raw identity items are read first; a null result means DecodeIdentInfo
	                    // has already built _identDisplayDict, which the live item read then
	                    // appends to.
	                    err = ReadEcuIdentItems();
			            if (err == null)
			            {
			                err = ReadEcuIdentLiveItems();
			                if (err == null)
			                {
			                    // Listeners get the dictionary object itself, not a copy; when
			                    // either read fails, no event is raised and the error is returned
			                    // instead.
			                    var eventArgs = new EcuIdentListEventArgs {DataItems = _identDisplayDict };
	                            if (ecuIdentReadEvent != null)
	                            {
	                                ecuIdentReadEvent(this, eventArgs);
	                            }
			                }
			            }
					}
					finally
					{
			            // Change state, also when the read or a listener throws
						ChangeModelState(EcuIdentModelState.Idle);
					}
                }
			}
			else
			{
				// Returned, not thrown, when a read is already in progress; nothing is read and
				// the state is left unchanged.
				err = new Error(new Exception("Error in method ReadEcuIdentInfo"), ErrorLevel.NonCritical, ErrorNumberType.ThreeG_AppError, "Model State Incorrect (see CanReadIdent)", string.Empty);
			}

			return err;
		}

        /// <summary>
        /// Uses the same state handling as ReadEcuIdentInfo, but reads identity items for each
        /// named unit and raises no event itself.
        /// </summary>
        public Error ReadAllEcuInfo(string[] ecuMnemonics)
        {
            Error err;

            if (CanReadEcuIdent)
            {
                lock (AppLayerModelBaseLock)
                {
                    // Change state
                    ChangeModelState(EcuIdentModelState.ReadingEcuIdent);
                    try
                    {
                        if ((err = ReadAllEcuIdentItems(ecuMnemonics)) == null)
                        {
                            // Each unit's system lost the handler after its own read; this finds
                            // none left to remove.
                            _ecuSystem.Services.EcuIdentUpdateEvent -= Services_EcuIdentUpdateEvent;
                        }
                    }
                    finally
                    {
                        // Change state, also when the read throws
                        ChangeModelState(EcuIdentModelState.Idle);
                    }
                }
            }
            else
            {
                err = new Error(new Exception("Error in method ReadAllEcuInfo"), ErrorLevel.NonCritical, ErrorNumberType.ThreeG_AppError, "Model State Incorrect (see CanReadIdent)", string.Empty);
            }

            return err;
        }

	    #endregion

        #region Private methods

        /// <summary>
        /// Read the Ident data for Ecu
        /// </summary>
        /// <returns></returns>
        private Error ReadEcuIdentItems()
        {
            // Each pass reads once; the loop repeats the whole attempt, including obtaining the
            // unit system, as long as TryHandleError returns true for the error.
            bool retry;
            
            Error err = null;

            do
            {
                retry = false;

                try
                {
                    err = ObtainECUSystem();
                    if (err == null)
                    {
                        // Read Ident info
                        err = _ecuSystem.Services.ReadEcuIdentItems(_ecuIdentList);
                        // When DisplaySystemName is set, the error is cleared and the partial data
                        // decoded, so the display may fall back to the system name.
                        if (err != null && !_ecuSystem.Services.EcuMnemonic.Contains(_ecuEobdMnemonic))
                        {
							if (DisplaySystemName)
							{
								err = null;
								DecodeIdentInfo();
							}
							else
							{
								// When TryHandleError returns false the loop ends, and
								// ReadEcuIdentInfo receives the error and skips the live items and
								// the event.
								retry = TryHandleError(err);
							}
                        }
                        else
                        {
                            // Decode Ident data; an EOBD unit's read error is dropped here
                            err = null;
                            DecodeIdentInfo();
                        }
                    }
                    else
                    {
                        retry = TryHandleError(err);
                    }
                }
                catch (Exception e)
                {
                    // An exception becomes a non-critical error and gets the same retry decision
                    // as a failed read.
                    retry = TryHandleError(err = new Error(e, ErrorLevel.NonCritical, ErrorNumberType.ThreeG_AppError, "ReadEcuIdentItems Unknown Exception", string.Empty));
                }
            }
            while (retry);

            return err;
        }

        /// <summary>
        /// Read the Ident data for Ecu
        /// </summary>
        /// <returns></returns>
        private Error ReadEcuIdentLiveItems()
        {
            // A failure to get the unit system or the live item list returns that error before any
            // item is read.
            Error err = ObtainECUSystem();

            if (err == null)
            {
                err = ObtainLiveDataList();
                if (err == null)
                {
                    double val = new double();
                    Error first = null;
                    bool anyRead = false;
                    foreach (KeyValuePair<int, LiveDataItem> pair in _liveDataItemList)
                    {
                        // The value goes to val but is unused here; decoding uses the item's own
                        // fields. As for the raw identity items, the first failure is returned
                        // only when no item could be read.
                        err = _ecuSystem.Services.ReadDataItem(pair.Value, out val);
                        if (err == null)
                        {
                            anyRead = true;
                            DecodeLiveDataItem(pair.Value);
                        }
                        first = first ?? err;
                    }
                    // Example: with item A failing and item B read, the result is null; with both
                    // failing it is A's error; an empty list gives null.
                    err = anyRead ? null : first;
                }
            }

            return err;
        }

        /// <summary>
        /// Appends "value units" for one live item. A short description that is already a key, for
        /// example a raw identity item with the same text, keeps its first value, as in
        /// DecodeIdentInfo.
        /// </summary>
        private void DecodeLiveDataItem(LiveDataItem liveDataItem)
        {
            var valString = string.Empty;
            var unitsString = string.Empty;
            // Invalid data shows "NA" when an error is attached and an empty value otherwise;
            // units stay empty, so the stored text is "NA " or a single space.
            if (!liveDataItem.DataValid)
            {
                valString = liveDataItem.ErrorContainer != null ? "NA" : String.Empty;
            }
            else
            {
                if (liveDataItem.IsDigital)
                {
                    bool setValue = false;
                    // Picks the first mapping whose inclusive range holds the scaled value; for
                    // example, 3 within a 0 to 5 mapping gives that mapping's text.
                    foreach (LiveDataMapping pair in liveDataItem.DisplayMappings)
                    {
                        try
                        {
                            if (liveDataItem.ScaledValue >= pair.MinValue && liveDataItem.ScaledValue <= pair.MaxValue)
                            {
                                valString = pair.DisplayText;
                                setValue = true;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // A failing comparison marks the item invalid and moves on to the next
                            // mapping, which can still set a value.
                            valString = String.Empty;
                            liveDataItem.DataValid = false;
                        }
                    }

                    // When no range matched, the first mapping flagged as default is used; with
                    // none, the value stays empty.
                    if (!setValue)
                    {
                        foreach (LiveDataMapping pair in liveDataItem.DisplayMappings)
                        {
                            if (pair.IsDefault)
                            {
                                valString = pair.DisplayText;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Non-digital items show the string value or the scaled number in the double's
                    // default ToString form, which follows the current culture.
                    valString = liveDataItem.IsString ? liveDataItem.StringValue : liveDataItem.ScaledValue.ToString();
                }

                if (!string.IsNullOrEmpty(liveDataItem.UnitsPostText))
                {
                    // Example: units "V" with post text "max" give "V max", stored as "12.5 V max"
                    // for a value of 12.5.
                    unitsString = string.Format("{0} {1}", liveDataItem.Units, liveDataItem.UnitsPostText);
                }
                else
                {
                    unitsString = liveDataItem.Units;
                }
            }

            if (!_identDisplayDict.ContainsKey(liveDataItem.ShortDescription))
            {
                _identDisplayDict.Add(liveDataItem.ShortDescription, string.Format("{0} {1}", valString, unitsString));
            }
        }

        private Error ReadAllEcuIdentItems(string[] ecuMnemonics)
        {
            // Unknown mnemonics are skipped; a mnemonic listed twice makes Add throw before any
            // unit is read.
            Error err = null;
            var ecuDict = new Dictionary<string, Guid>();
            foreach (string ecuMnemonic in ecuMnemonics)
            {
                var ecu =_database.GetECUFromMnemonic(ecuMnemonic);
                if (ecu != null)
                {
                    Guid id = ecu.Id;
                    ecuDict.Add(ecuMnemonic, id);
                }
            }

            // A retry request from any unit repeats every unit from the first, since retry is
            // reset only at the start of each pass; err holds the result of the last unit
            // processed.
            bool retry;
            do
            {
                retry = false;
                foreach (string ecuMnemonic in ecuDict.Keys)
                {
                    _ecuMnemonic = ecuMnemonic;
                    try
                    {
                        Guid ecuGuid;
                        var itemsFound = false;

                        if (ecuDict.TryGetValue(ecuMnemonic,out ecuGuid))
                        {
                            // This method decodes nothing itself; results reach listeners through
                            // Services_EcuIdentUpdateEvent while it is attached to this unit's
                            // system.
                            if ((err = ObtainECUSystem(ecuGuid)) == null)
                            {
                                // The handler stays on this unit's system for this pass only; the
                                // finally below removes it.
                                _ecuSystem.Services.EcuIdentUpdateEvent += Services_EcuIdentUpdateEvent;

                                // Reset ident list to empty and load new
                                if ((err = ObtainEcuIdentList(out itemsFound)) == null & itemsFound)
                                {
                                    // Reached only with no error and either at least one item
                                    // found or DisplaySystemName set, since ObtainEcuIdentList
                                    // reports items in that case.
                                    err = _ecuSystem.Services.ReadEcuIdentItems(_ecuIdentList);
                                }
                                else if (err != null)
                                {
                                    // Only an error is handled: a unit without identity items has
                                    // nothing to read
                                    retry = TryHandleError(err);
                                }
                            }
                        else
                        {
                            // Failure to obtain this unit's system.
                            retry = TryHandleError(err);
                        }
                    }}
                    catch (Exception e)
                    {
                        retry = TryHandleError(err = new Error(e, ErrorLevel.NonCritical, ErrorNumberType.ThreeG_AppError, "ReadAllEcuIdentItems Unknown Exception", string.Empty));
                    }
                    finally
                    {
                        // Runs on every path, so the handler is removed from the current system
                        // after each unit's pass.
                        if (_ecuSystem != null)
                        {
                            _ecuSystem.Services.EcuIdentUpdateEvent -= Services_EcuIdentUpdateEvent;
                        }
                    }
                }
            }
            while (retry);

            return err;
        }

        protected virtual void DecodeIdentInfo()
		{
			// A fresh dictionary on each call; when _ecuIdentList is null it stays empty and no
			// fallback entry is added.
			_identDisplayDict = new Dictionary<string, string>();
			if (_ecuIdentList != null)
			{
				foreach (EcuIdentItem item in _ecuIdentList)
				{
					// Items without a response payload add nothing.
					if (item.RespPayload != null)
					{
						DecoderBase decoder = null;
                        string decodedString = "NA";
                        var assignmentList = new List<string>();
                        try
						{
							decoder = LookUpDecoder(item, decoder);
      
							// An exact type match: an assigned-string decoder fills assignmentList
							// and leaves decodedString at "NA", while every other decoder fills
							// decodedString.
							if (decoder.GetType() == typeof(AssignedStringDecoder))
							{
								((AssignedStringDecoder)decoder).Decode(out assignmentList);
							}
							else
							{
								decoder.Decode(out decodedString);
							}
						}
						catch
						{
						}

                        // Example: two items sharing a description, decoded "AB" with DataOrder 0
                        // and then "CD" with DataOrder 1, give "ABCD". A stored "NA" is never
                        // extended, and a later part with DataOrder 0 or that allows fail
                        // responses is dropped.
                        if (_identDisplayDict.ContainsKey(item.ShortDescription))
                        {
                            // this occurs with scalar based idents where some of the item are not separately supported.
                            if (_identDisplayDict[item.ShortDescription] != "NA" && item.DataOrder > 0 && !item.AllowIdentFailResponse)
                            {
                                _identDisplayDict[item.ShortDescription] = _identDisplayDict[item.ShortDescription] + decodedString;
                            }
						}
						else
						{
							// A failed lookup or decode leaves "NA" under the item's description
							if (decoder is AssignedStringDecoder && assignmentList.Count == 2)
							{
								// Exactly two strings become a label and value of their own; any
								// other count falls back to the description with decodedString,
								// which is "NA" for this decoder.
								_identDisplayDict.Add(assignmentList[0], assignmentList[1]);
							}
							else
							{
								_identDisplayDict.Add(item.ShortDescription, decodedString);
							}
						}
					}
				}

				// Fallback when no item added anything, for instance when every payload was null:
				// one entry is added so the display has something to show.
				if (_identDisplayDict.Count == 0)
				{
					if (!DisplaySystemName)
					{
						_identDisplayDict[_languageManager.GetString("NO_VALID_IDENT_READ")] = "NA";
					}
					else
					{
						if (!String.IsNullOrEmpty(_ecuSystemName))
						{
							// The label comes from the language manager, and the value is the name
							// found by ObtainEcuIdentList.
							_identDisplayDict[_languageManager.GetString("GENERIC_SYSTEM")] = _ecuSystemName;
						}
						else
						{
							_identDisplayDict[_languageManager.GetString("NO_VALID_IDENT_READ")] = "NA";
						}
					}
				}
			}
		}

		protected virtual DecoderBase LookUpDecoder(EcuIdentItem item, DecoderBase decoder)
		{
                // The incoming decoder argument is replaced in every branch; only the item decides
                // the result.
                byte[] tmpVal = item.RespPayload;

                // need to reverse the response if supplied as little endian
                if (item.IsLittleEndian)
                {
                    // A reversed copy, so the item's stored payload keeps its order for a later
                    // decode.
                    tmpVal = Enumerable.Reverse(tmpVal).ToArray();
                }

                // Matched after upper-casing, so "ascii" and "Ascii" pick the same decoder; a null
                // DataType throws, which DecodeIdentInfo catches. Unlisted types fall back to hex.
                switch (item.DataType.ToUpper())
                {
                    case "ASCII":
                       decoder = new AsciiDecoder(tmpVal);
                       break;
                    case "NUMERIC":
                       decoder = new NumericDecoder(tmpVal);
                       break;
                    case "HEX":
                       decoder = new HexDecoder(tmpVal);
                       break;
					case "ASSIGNEDSTRING":
					   // Built from the description only, without the payload bytes.
					   decoder = new AssignedStringDecoder(item.ShortDescription);
					   break;
                    default:
                       decoder = new HexDecoder(tmpVal);
                       break;
                }

		    return decoder;
		}

		public virtual Error ObtainEcuIdentList(out bool identItems)
		{
			Error err = null;

            // Stays -1 when the database lists no unit instances, so identItems is then false
            // unless DisplaySystemName is set.
            var lastCount = -1;

			var identDataList = new List<EcuIdentData>();
            
            try
            {
				// Rebuilt on each call, with the master name cleared, so nothing carries over from
				// the previous unit.
				_ecuIdentLists = new Dictionary<string, List<EcuIdentItem>>();
				_ecuMasterSystemName = "";
				// One pass per instance of the selected unit; _ecuIdentList is rebuilt for each,
				// so after the loop it holds the last instance's items until replaced below.
				foreach (Guid ecuGuid in _database.GetEcus(ECUID).Values)
				{
					var ecu = _database.GetECU(ecuGuid);
					// identDataList gathers the items of every instance for the count; each
					// instance's list holds only its own.
					var instanceDataList = _database.GetEcuIdentItems(ecuGuid);
					identDataList.AddRange(instanceDataList);
					_ecuSystemName = LanguageManager.Instance.GetString(ecu.NameText.Mnemonic);
					// When any instance's translated name equals this text, that name becomes
					// _ecuSystemName after the loop instead of the last instance's name.
					if (_ecuSystemName == "Condition Based Servicing")
					{
						_ecuMasterSystemName = LanguageManager.Instance.GetString(ecu.NameText.Mnemonic);
					}

					// A cumulative count over the instances seen so far, so two instances with 3
					// and 0 items give 3.
					lastCount = identDataList.Count;

	                _ecuIdentList = new List<EcuIdentItem>();
	                foreach (EcuIdentData data in instanceDataList)
	                {
	                    // translation of text and conversion to ident item
	                    data.ItemText.Text = LanguageManager.Instance.GetString(data.ItemText.Mnemonic);

	                    _ecuIdentList.Add(new EcuIdentItem(data.EcuIdentId, data.Request.Msg, data.Mnemonic, data.ItemText.Text, data.DataType, data.isLittleEndian, data.UseKeyBytes, data.isUnsolicited, (int)data.DataSize, (int)data.DataPos, (int)data.DataOrder, data.DataMask));
	                }
					// A copy is stored, so clearing _ecuIdentList below leaves the stored lists
					// intact.
					_ecuIdentLists.Add(ecu.Mnemonic, new List<EcuIdentItem>(_ecuIdentList));
				}

				if (_ecuMasterSystemName == "Condition Based Servicing")
				{
					_ecuSystemName = _ecuMasterSystemName;
					_ecuMasterSystemName = "";
				}
			}
            catch (Exception e)
            {
                err = new Error(e, ErrorLevel.Critical, ErrorNumberType.ThreeG_AppError, "Unknown exception getting ECU ident list", string.Empty);
            }

			if (err == null)
			{
				// The working list ends up holding the items stored under the database's default
				// instance mnemonic.
				_ecuIdentList.Clear();
				_ecuIdentList.AddRange(_ecuIdentLists[_database.DefaultEcuInstance]);
			}

			// Example: counts of 0 and 0 give false, so tabEnableTest disables the tab, unless
			// DisplaySystemName is true.
			identItems = ((lastCount > 0) || DisplaySystemName);
            return err;
		}

	    private Error ObtainLiveDataList()
        {
            Error err = null;
            var liveDataList = new List<LiveDataItem>();
            // Rebuilt on every call; a unit whose live items fail to load sets err while the
            // others are still gathered, and ReadEcuIdentLiveItems then reads none.
            _liveDataItemList = new Dictionary<int, LiveDataItem>();
            foreach (Guid ecuGuid in _database.GetEcus(ECUID).Values)
            {
                try
                {
                    liveDataList.AddRange(_database.GetEcuLiveItems(ecuGuid));
                }
                catch (Exception e)
                {
                    err = new Error(e, ErrorLevel.NonCritical, ErrorNumberType.ThreeG_AppError, "ObtainLiveDataList - Exception thrown in obtaining EcuLiveItems for ECUIdentificationModel", string.Empty);
                }
            }

            foreach (LiveDataItem liveDataItem in liveDataList)
            {
                // Keyed by the UID's hash; a later item with the same hash is skipped.
                int dictHash = liveDataItem.UID.GetHashCode();
                if (!_liveDataItemList.ContainsKey(dictHash))
                {
                    // Only items whose data type includes the identity flag are kept.
                    if (EnumUtil.HasFlag((ThreeGDataType)liveDataItem.ThreeGDataType, ThreeGDataType.IdentDataType))
                    {
                        _liveDataItemList.Add(dictHash, liveDataItem);
                    }
                }
            }

            return err;
        }

	    protected void ChangeModelState(EcuIdentModelState newState)
        {
            // The state is set before listeners run, so a handler sees the new CanReadEcuIdent
            // value.
            _modelState = newState;
            if (modelStateChanged != null)
            {
                modelStateChanged();
            }
        }

        /// <summary>
        /// Each id change re-runs the list load and the tab decision.
        /// </summary>
        protected override Error ManufacturerIdUpdated()
        {
            return tabEnableTest();
        }

        protected override Error ECUIdUpdated()
        {
            return tabEnableTest();
        }

        protected override Error VariantIdUpdated()
        {
            return tabEnableTest();
        }
		private Error tabEnableTest()
		{
			bool identItems = false;
			Error err = null;
			// With an empty ECU id nothing is loaded, identItems stays false, and the tab is
			// disabled with no error.
			if (_ecuId != Guid.Empty)
			{
				err = ObtainEcuIdentList(out identItems);
			}

			// The tab is enabled only when the load succeeded and reported items.
			if (identItems && err == null)
			{
				EnableAttachedFormTab(this);
			}
			else
			{
				DisableAttachedFormTab(this);
			}

			return err;
		}

      	private void DisposeEcuSystem()
		{
			// If ECUSystem is already created remove instance
			if (_ecuSystem != null)
			{
				_ecuSystem = null;
			}
		}

        protected virtual void Services_EcuIdentUpdateEvent(object obj, EcuIdentUpdateEventArgs e)
        {
			// A null item list is ignored; otherwise the event's list replaces the working list,
			// which a later ReadEcuIdentInfo then reads into.
			if (e.DataItems != null)
			{
				// Store and decode
				_ecuIdentList = e.DataItems;
				DecodeIdentInfo();

				// Unlike ReadEcuIdentInfo, this carries the unit name from the services' event and
				// includes no live item values.
				var eventArgs = new EcuIdentListEventArgs {DataItems = _identDisplayDict, Ecu = e.Ecu};
				if (ecuIdentReadEvent != null)
				{
					ecuIdentReadEvent(this, eventArgs);
				}
			}
		}

        private void _ehmInstance_ErrorEvent(object sender, ErrorEventArgs e)
        {
        }

        private void _ehmInstance_ErrorNotificationEvent(object sender, ErrorEventArgs e)
        {
        }

        #endregion
    }
#endregion

#region EcuIdentListEventArgs
	/// <summary>
	/// Carries the display dictionary by reference and, for updates raised by
	/// Services_EcuIdentUpdateEvent, the unit name; Ecu stays unset for ReadEcuIdentInfo.
	/// </summary>
	public class EcuIdentListEventArgs : EventArgs
	{
		private Dictionary<string, string> _dataItems;

		public EcuIdentListEventArgs()
		{
		}

		public Dictionary<string, string> DataItems
		{
			get { return _dataItems; }
			set { _dataItems = value; }
		}

		public string Ecu { get; set; }
	}
#endregion
}
