/*
 * Adapts the H8Model singleton's fault reading and clearing to IFaultCodeModel. A read is only a
 * request: ReadFaults drops the cached list and asks H8Model to read. The results come back
 * through the _dtcListReceived event, where each H8 fault is converted to a Fault, cached in
 * _faults and announced through FaultReadEvent. Clearing is allowed only after such an announced
 * read, and the indexer looks faults up in the cached list. The constructor also subscribes to
 * H8Model's ECU selection and re-raises it from this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    public class FaultCodeModelH8 : AppLayerModelBaseH8, IFaultCodeModel
    {
        /// <summary>
        /// Only ever set to true in this class, once FaultReadEvent has a handler; nothing here
        /// sets it back to false.
        /// </summary>
        private bool _hasReadFaults = false; //Used when reading faults after a clear is performed
        /// <summary>
        /// Cached result of the last delivered read. It is null before any read, after Reset, and
        /// between a read or clear request and the next delivered list.
        /// </summary>
        protected Fault[] _faults = null;

        public event EventHandler<FaultCodeEventsArgs> FaultsReceivedEvent;
        public event FaultCodesAllEventHandler FaultAllEvent;
        public event FaultCodeClearEventHandler FaultClearEvent;
        public event FaultCodeReadEventHandler FaultReadEvent;
	
        /// <summary>
        /// Declared new, hiding the base class event, so only handlers attached through this type
        /// receive the re-raised selection.
        /// </summary>
        public new event EventHandler<EventArgs> EcuSelected;

        public Fault[] Faults
        {
            get
            {
                return _faults;
            }
            set
            {
                _faults = value;
            }
        }

	    #region Constructors
        /// <summary>
        /// Hooks ECU selection at construction, separately from the Subscribe/Unsubscribe pair that
        /// manages the DTC list event.
        /// </summary>
        public FaultCodeModelH8()
        {
            H8Model.Instance._ecuSelected += new EventHandler<EventArgs>(Instance__ecuSelected);
        }
        #endregion

        #region IAppLayerModelBase

        /// <summary>
        /// Reads the base flag before calling the base method, so the DTC handler is attached only
        /// when the flag says no subscription is in place.
        /// </summary>
        protected override void SubscribeToModelEvents()
        {
            if (!_subscribedToEvents)
            {
                H8Model.Instance._dtcListReceived += new EventHandler<OmiScanFaultCodesEventArgs>(Instance__dtcListReceived);
            }

            base.SubscribeToModelEvents();
        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates compare equal when their
        /// target and method match, so this detaches the handler added above.
        /// </summary>
        protected override void UnsubscribeFromModelEvents()
        {
            if (_subscribedToEvents)
            {
                H8Model.Instance._dtcListReceived -= new EventHandler<OmiScanFaultCodesEventArgs>(Instance__dtcListReceived);
            }

            base.UnsubscribeFromModelEvents();
        }

        protected override Error Reset()
        {
            _faults = null;
            return base.Reset();
        }

        /// <summary>
        /// Deactivation does nothing here. Activation initialises H8 fault handling only when a
        /// read or clear menu is available.
        /// </summary>
        protected override void ActivateModel(bool activate)
        {
            if (activate && (CheckModelAvailable() == true))
            {                
                H8Model.Instance.FaultInitialise();
            }
        }

        protected override bool CheckModelAvailable()
        {
            return H8Model.Instance.FaultsReadMenuAvailable || H8Model.Instance.FaultsClearMenuAvailable;
        }

        void Instance__ecuSelected(object sender, EventArgs e)
        {
            if (EcuSelected != null)
            {
                EcuSelected(this, new EventArgs());
            }
        }

        /// <summary>
        /// Builds one Fault. The H8 fault codes are joined with ", ", so codes A, B and C give "A,
        /// B, C". A non-empty status text is appended after " - ". The DTC type picks the variant
        /// and a localised source label, and unknown types are treated like current faults.
        /// </summary>
        private Fault GetThreeGFaultFromH8Fault(FaultType omifault)
        {
            string faultCodes = string.Empty;
            for (int i = 0; i < omifault.FaultCodes.Count; i++)
            {
                faultCodes += omifault.FaultCodes[i];
                if (i < (omifault.FaultCodes.Count - 1))
                {
                    faultCodes += ", ";
                }
            }

            string faultText = omifault.FaultText;
            if (omifault.StatusText != null && omifault.StatusText.Length > 0)
            {
                faultText += " - " + omifault.StatusText;
            }

            DTCVariant faultSource;
            string faultSourceText = string.Empty;
            switch (omifault.FaultInfo.DTCType)
            {
                case OmiScanDTCType.DTC_FaultCode:
                    faultSource = DTCVariant.NORMAL;
                    faultSourceText = Utilities.Localisation.LanguageManager.Instance.GetString("GENERIC_CURRENT");
                    break;

                case OmiScanDTCType.DTC_FreezeFrame:
                    faultSource = DTCVariant.FREEZE;
                    faultSourceText = Utilities.Localisation.LanguageManager.Instance.GetString("GENERIC_FREEZE_FRAME");
                    break;

                case OmiScanDTCType.DTC_Pending:
                    faultSource = DTCVariant.PENDING;
                    faultSourceText = Utilities.Localisation.LanguageManager.Instance.GetString("GENERIC_PENDING");
                    break;

                default:
                    faultSource = DTCVariant.NORMAL;
                    faultSourceText = Utilities.Localisation.LanguageManager.Instance.GetString("GENERIC_CURRENT");
                    break;
            }

            Fault fault = new Fault(omifault.FaultInfo.TroubleCode, faultCodes, faultText, faultSource, faultSourceText, omifault.FaultInfo.CMid);
            return fault;
        }
        #endregion

        #region Fault H8 handling
        #region DTC received
        /// <summary>
        /// Each delivered list replaces the cache rather than adding to it, and a null list leaves
        /// an empty array rather than null. Feedback is cancelled before the conversion starts.
        /// </summary>
        void Instance__dtcListReceived(object sender, OmiScanFaultCodesEventArgs e)
        {
            CancelFeedback();

            List<Fault> newList = new List<Fault>();

            if (e.DTCList != null)
            {
                foreach (var item in e.DTCList)
                {
                    

                    Fault fault = GetThreeGFaultFromH8Fault(item);
                    newList.Add(fault);
                }
            }

            _faults = newList.ToArray();

            // _hasReadFaults is set only when a handler is attached, so a read with no listener
            // does not enable clearing.
            if (this.FaultReadEvent != null)
            {
                this.FaultReadEvent();
                _hasReadFaults = true;
            }
        }
        #endregion
        #endregion

        #region IFaultCodeModel

        public bool CanClearFaults
        {
            get
            {
                return H8Model.Instance.CanClearFaults & _hasReadFaults; //Should not be able to clear faults iff we have not done a read--
                                                                         //We need to have done a read so that the read an clear button are linked.
            }
        }

        public bool CanEndReadFaults
        {
            get { throw new NotImplementedException(); }
        }

        public bool CanReadFaults
        {
            get
            {
                return H8Model.Instance.CanReadFaults;
            }
        }

        public Error ClearAllFaults(string[] ecuMnemonics, out Dictionary<string, int> faultCountList)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The cache is dropped before the clear request, so the indexer returns null until the
        /// next read is delivered.
        /// </summary>
        public Error ClearFaults()
        {
            _faults = null;
            return H8Model.Instance.ClearFaults();
        }

        public Error ClearFaults(string ecuMnemonic, out int faultCount)
        {
            throw new NotImplementedException();
        }

        public int ReadAfterClearDelay
        {
            get { return 0; }
        }

        public DataTypes.Errors.Error EndReadFaults()
        {
            throw new NotImplementedException();
        }

        public bool LoadFaultInfo
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Defaults to true; this class only stores the value.
        /// </summary>
        private bool _readOnClear = true;
        public bool ReadAfterClear
        {
            get
            {
                return _readOnClear;
            }
            set
            {
                _readOnClear = value;
            }
        }

        public DataTypes.Errors.Error ReadAllFaults(string[] ecuMnemonics, out Dictionary<string, Fault[]> faultList)
        {
            throw new NotImplementedException();
        }

        public int ReadFaultInterval
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Always returns null, whether or not reading is allowed, and faultParams is not used.
        /// When reading is allowed, the results arrive later through the DTC list event.
        /// </summary>
        public Error ReadFaults(params object[] faultParams)  //On re read all faults should be cleared!
        {
            if (CanReadFaults == true)
            {
                _faults = null;
                H8Model.Instance.ReadFaults();
            }
            return null;
        }

        public RenderFaults RenderFaultsConfiguration
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public Error StartReadFaults()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Scans the cached list for the first fault whose RawCode equals Code. Returns null when
        /// nothing has been read yet or nothing matches.
        /// </summary>
        public Fault this[int Code]
        {
            get {
                if (_faults == null)
                {
                    return null;
                }
                foreach (var fault in _faults)
                {
                    if(fault.RawCode == Code)
                    {
                        return fault;
                    }
                }
                return null;
            }
        }

        #endregion IFaultCodeModel
    }
}
