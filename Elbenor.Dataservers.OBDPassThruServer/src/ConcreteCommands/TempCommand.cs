/*
 * Answers TEMP with an engine temperature in Live mode, using either the oil temperature item or
 * the coolant temperature item, each found by a fixed UID. SetParameters reads an optional
 * "source" parameter (oil, coolant or any, case-insensitive) into EnumTempSource. On first use,
 * SetTemperatureLiveItem picks a matching item from SessionData.SupportedLiveDataItems and caches
 * it in SessionData.TempDataItem; GetResponse reads that item and appends its source name. An oil
 * reading of exactly -40 is treated as possibly unsupported: with "any" the cache switches to
 * coolant and is read again, otherwise the reply is "DATA: NOTSUPPORTED".
 */
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Comparison;
using System;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class TempCommand : OBDPassThruCommand
    {
        /// <summary>
        /// Both UIDs are matched against LiveDataItem.UID, both when an item is chosen and when its
        /// source label is built.
        /// </summary>
        private readonly Guid _engineCool05 = new Guid("c3f6eae7-0ee7-4f8e-a78a-a59800fc6e56");
        private readonly Guid _oilTemp5C = new Guid("3c97c414-2d0d-4d96-80d7-a59800fc6e5d");
        /// <summary>
        /// A general failure reply, kept separate from the unsupported reply below so a client can
        /// tell the two cases apart.
        /// </summary>
        private readonly string _defaultFailReturnStatus = "FAILED";
        private readonly string _defaultUnsupportedReturnStatus = "DATA: NOTSUPPORTED";

        public enum TempSource { Oil, Coolant, Any };
        /// <summary>
        /// Public field set by SetParameters; it starts at Any.
        /// </summary>
        public TempSource EnumTempSource = TempSource.Any;

        #region Constructor
        public TempCommand()
        {
        }
        #endregion Constructor

        #region Public properties

        /// <summary>
        /// get the string which references the command
        /// </summary>
        public override string CommandString
        {
            get
            {
                return "TEMP";
            }
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            if ((Mode != HostMode.Live)
            || ParameterError || MissingParameters || LastError != null)
            {
                return _defaultFailReturnStatus;
            }

            // The cache lives in SessionData and is not rebuilt when EnumTempSource changes, so a
            // later TEMP with a different source still reads the item already cached.
            if (SessionData.TempDataItem == null)
            {
                if (!SetTemperatureLiveItem())
                {
                    return _defaultUnsupportedReturnStatus;
                }
            }

            if (SessionData.TempDataItem != null)
            {
                double value;
                LastError = Services.ReadDataItem(SessionData.TempDataItem, out value);

                // Could return -40 - which is a valid value, we shouldn't return unsupported in this case
                if (LastError != null)
                {
                    if (_log != null)
                    {
                        _log.Debug("ReadDataItem returned error: returning " + _defaultFailReturnStatus);
                    }
                    return _defaultFailReturnStatus; // Although we don't expect this to happen.
                }

                // -40 counts as a possibly unsupported reading only for the oil item; the same
                // value from the coolant item is returned as normal data.
                if (value == -40)
                {
                    if (SessionData.TempDataItem.UID.Equals(_oilTemp5C))
                    {
                        if (_log != null)
                        {
                            _log.Debug("Dataserver Temp Command : Oil temperature 5C live item returned -40");
                        }
                        if (EnumTempSource == TempCommand.TempSource.Any)
                        {
                            // Then the oil temperature might be unsupported so we should use the coolant temperature if supported
                            LiveDataItem liveDataItem = SessionData.SupportedLiveDataItems.Find(delegate(LiveDataItem e) { return e.UID == _engineCool05; });
                            if (liveDataItem != null)
                            {
                                // The switch is written into the shared cache, so later TEMP calls
                                // read coolant directly and never try oil again.
                                SessionData.TempDataItem = liveDataItem;
                                if (_log != null)
                                {
                                    _log.Debug("Dataserver Temp Command : switched to coolant temp 05 and retrying");
                                }

                                LastError = Services.ReadDataItem(SessionData.TempDataItem, out value);
                                if (LastError != null)
                                {
                                    return _defaultFailReturnStatus;
                                }

                                // A coolant read of 87 returns "DATA: 87 SOURCE: COOLANT"; the
                                // double uses its default ToString, so a fraction prints in full
                                // under the current culture.
                                return "DATA: " + value + GetSourceString();
                            }
                            else
                            {
                                if (_log != null)
                                {
                                    _log.Debug("Dataserver Temp Command : coolant temp not found in supported items");
                                }
                                return _defaultUnsupportedReturnStatus;
                            }
                        }
                        else
                        {
                            // With source "oil" there is no fallback: -40 from oil is reported as
                            // unsupported, and the oil item stays cached.
                            return _defaultUnsupportedReturnStatus;
                        }
                    }
                }

                return "DATA: " + value + GetSourceString();
            }
            return _defaultUnsupportedReturnStatus;
        }

        /// <summary>
        /// The label comes from the cached item's UID, so it names the item actually read rather
        /// than the source that was requested.
        /// </summary>
        private string GetSourceString()
        {
            if (SessionData.TempDataItem != null)
            {
                if (SessionData.TempDataItem.UID.Equals(_oilTemp5C))
                {
                    return " SOURCE: OIL";
                }
                else if (SessionData.TempDataItem.UID.Equals(_engineCool05))
                {
                    return " SOURCE: COOLANT";
                }
                else
                {
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        private bool SetTemperatureLiveItem()
        {
            // Cleared first so that a failed search leaves no stale item in the cache.
            SessionData.TempDataItem = null;
            if ((SessionData.SupportedLiveDataItems == null) || (SessionData.SupportedLiveDataItems.Count == 0))
            {
                if (_log != null)
                {
                    _log.Debug("TempCommand: SetTemperatureLiveItem - No supported live items in session data");
                }
                return false; // FAILED
            }
            if (_log != null)
            {
                _log.Debug("TempCommand: SetTemperatureLiveItem permitted source=" + Enum.GetName(typeof(TempCommand.TempSource), EnumTempSource));
            }
            // With Any, oil is tried first.
            if (EnumTempSource == TempCommand.TempSource.Oil || EnumTempSource == TempCommand.TempSource.Any)
            {
                LiveDataItem liveDataItem = SessionData.SupportedLiveDataItems.Find(delegate (LiveDataItem sli) { return sli.UID.Equals(_oilTemp5C); });
                if (liveDataItem != null)
                {
                    if (_log != null)
                    {
                        _log.Debug("TempCommand: SetTemperatureLiveItem - found oil temp live item");
                    }
                    SessionData.TempDataItem = liveDataItem;
                    return true;
                }
            }

            // The null test is always true at this point because a found oil item returns early,
            // so with Any the code moves on to coolant whenever oil is missing.
            if (EnumTempSource == TempCommand.TempSource.Coolant || (SessionData.TempDataItem == null && EnumTempSource == TempCommand.TempSource.Any))
            {
                LiveDataItem liveDataItem = SessionData.SupportedLiveDataItems.Find(delegate (LiveDataItem sli) { return sli.UID.Equals(_engineCool05); });
                if (liveDataItem != null)
                {
                    if (_log != null)
                    {
                        _log.Debug("TempCommand: SetTemperatureLiveItem - found coolant temp live item");
                    }
                    SessionData.TempDataItem = liveDataItem;
                    return true;
                }
            }

            if (_log != null)
            {
                _log.Debug("TempCommand: SetTemperatureLiveItem - Unable to set a temperate data item");
            }
            return false;
        }


        /// <summary>
        /// Set the parameters for this command
        /// </summary>
        protected override void SetParameters()
        {
            try
            {
                string _paramValue = string.Empty;
                // A missing source selects Any; a present but empty value leaves EnumTempSource as
                // it was.
                if (!GetParameter("source", ref _paramValue))
                {
                    // default to old behaviour
                    EnumTempSource = TempCommand.TempSource.Any;
                }

                if (!string.IsNullOrEmpty(_paramValue))
                {
                    if (string.Compare(_paramValue, "oil", true) == 0)
                    {
                        EnumTempSource = TempCommand.TempSource.Oil;
                    }
                    else if (string.Compare(_paramValue, "coolant", true) == 0)
                    {
                        EnumTempSource = TempCommand.TempSource.Coolant;
                    }
                    else if (string.Compare(_paramValue, "any", true) == 0)
                    {
                        EnumTempSource = TempCommand.TempSource.Any;
                    }
                    else
                    {
                        // An unrecognised value such as "fuel" raises ParameterError, which
                        // GetResponse turns into "FAILED"; EnumTempSource keeps its previous
                        // value.
                        ParameterError = true;
                    }
                }
            }
            catch (Exception ex)
            {
                if (_log != null)
                {
                    _log.Debug("TempCommand: SetParamters - " + ex.Message);
                }
                // Default behaviour
                EnumTempSource = TempCommand.TempSource.Coolant;
            }
        }

        #endregion Public properties
    }
}
