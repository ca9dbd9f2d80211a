using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.FreezeFrame
{
    /// <summary>
    /// Reads freeze-frame (EOBD Mode 02) data from the current ECU or from every responding ECU and
    /// publishes the result through _freezeFrameUpdateEvent.
    /// </summary>
    public class FreezeFrameModel : AppLayerModelBase
    {
        public delegate void FreezeFrameEventHandler(object obj, FreezeFrameEventArgs e);

        private List<LiveDataItem> _freezeFrameDataItems;

        private const string _fixedHeaderFreezeFrame = "FreezeFrame";

        public event  FreezeFrameEventHandler _freezeFrameUpdateEvent;

        private ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;

        #region constructor.
        public FreezeFrameModel()
            : base()
        {
            // ErrorHandlingModel is a shared instance and these handlers are never removed, so
            // each FreezeFrameModel stays subscribed for as long as that instance lives.
            _ehmInstance.ErrorEvent += new System.EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(_ehmInstance_ErrorEvent);
            _ehmInstance.ErrorNotificationEvent += new System.EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent);
        }

        #endregion constructor.

        /// <summary>
        /// Handles the ErrorEvent event of the _ehmInstance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs"/> instance containing the event data.</param>
        private void _ehmInstance_ErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
        }
        
        /// <summary>
        /// Handles the ErrorNotificationEvent event of the _ehmInstance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs"/> instance containing the event data.</param>
        private void _ehmInstance_ErrorNotificationEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
        }

        /// <summary>
        /// Reads the freeze frame.
        /// </summary>
        public virtual Error ReadFreezeFrame()
        {
            Error error = null;
            bool retry = false;

            // Each pass rebuilds the ECU system and the supported-item list from scratch, so a
            // retry starts again from a fresh channel.
            do
            {
                try
                {
                    // retry is cleared at the start of each pass, so the loop only repeats when a
                    // failure branch in the current pass sets it again.
                    retry = false;

                    // Create the communications channel
                    if ((error = ObtainECUSystem()) == null)
                    {
                        // Get the list of Mode 02 EOBD data items
                        Dictionary<int, EOBDDataItem> eobdDataItems = EOBDUIDContainer.GetEOBDDataItems((byte)EOBD.Mode02);
                        // _freezeFrameDataItems is passed by ref and filled with the Mode 02 items
                        // the ECU reports as supported. The later read fills in values on the same
                        // list.
                        if ((error = _ecuSystem.Services.ObtainSupportedLiveDataItems((byte)EOBD.Mode02, ref _freezeFrameDataItems, eobdDataItems, null)) == null)
                        {
                            // Read the data items
                            if ((error = _ecuSystem.Services.ReadFreezeFrameDataItems(ref _freezeFrameDataItems)) == null)
                            {
                                // Single-ECU results go in DataItems and AllECUDataItems stays
                                // null. Subscribers tell the two kinds of read apart by which
                                // property is set.
                                FreezeFrameEventArgs ffea = new FreezeFrameEventArgs();
                                ffea.DataItems = _freezeFrameDataItems;

                                _freezeFrameUpdateEvent(this, ffea);
                            }
                            else
                            {
                                // Freeze Frame reading failed
                                _sessionMgr.CloseAllComms();

                                if (ErrorHandlingModel.Instance.HandleError(error) == ErrorHandlingReturnStatus.RETRY)
                                {
                                    retry = true;
                                }
                            }
                        }
                        else
                        {
                            // Obtaining the supported data items for Freeze Frame failed
                            _sessionMgr.CloseAllComms();

                            if (ErrorHandlingModel.Instance.HandleError(error) == ErrorHandlingReturnStatus.RETRY)
                            {
                                retry = true;
                            }
                        }
                    }
                    else
                    {
                        // Starting communication failed
                        _sessionMgr.CloseAllComms();

                        if (ErrorHandlingModel.Instance.HandleError(error) == ErrorHandlingReturnStatus.RETRY)
                        {
                            retry = true;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception thrown while starting comms or reading becomes a FATAL generic
                    // error, and comms are closed first so the next attempt or the caller starts
                    // from a clean state.
                    _sessionMgr.CloseAllComms();
                    error = new DataTypes.Errors.Error(ex, ErrorLevel.FATAL, DataTypes.Errors.ErrorNumbers.ECUMODEL.GENERIC_ERROR, 
                        "Unable to start comms or read freeze frame data", string.Empty);

                    if (ErrorHandlingModel.Instance.HandleError(error) == ErrorHandlingReturnStatus.RETRY)
                    {
                        retry = true;
                    }
                }
            } while (retry);

            // Returns null on success, otherwise the last error from the final pass.
            return error;
        }

        /// <summary>
        /// Reads all the ECU freeze frame data items that are supported by the dll
        /// </summary>
        /// <returns> DataTypes.Errors.Error </returns>
        public Error ReadAllECUFreezeFrame()
        {
            Error error = null;
            bool retry = false;
            Dictionary<int, EOBDDataItem> eobdDataItems;
            // This dictionary is keyed by an int for each responding ECU and filled by ref. It is
            // created once, so a retry reuses the same instance.
            Dictionary<int, List<LiveDataItem>> allECUFreezeFrameDataItems = new Dictionary<int, List<LiveDataItem>>();

            do
            {
                retry = false;

                // Unlike ReadFreezeFrame, this method has no exception handler, so exceptions
                // reach the caller with comms left as they are. A failed ObtainECUSystem returns
                // its error straight away, without closing comms or a retry.
                if ((error = ObtainECUSystem()) == null)
                {
                    eobdDataItems = EOBDUIDContainer.GetEOBDDataItems((byte)EOBD.Mode02);
                    if ((error = _ecuSystem.Services.ObtainSupportedAllLiveDataItems((byte)EOBD.Mode02, eobdDataItems, null, ref allECUFreezeFrameDataItems)) == null)
                    {
                        //If obtaining list of freeze frame dataitems succeded, read all the 
                        //Freeze frame data for all ECU
                        if ((error = _ecuSystem.Services.ReadFreezeFrameDataItems(ref allECUFreezeFrameDataItems)) == null)
                        {
                            FreezeFrameEventArgs ffea = new FreezeFrameEventArgs();
                            // All-ECU results go in AllECUDataItems and DataItems stays null.
                            ffea.AllECUDataItems = allECUFreezeFrameDataItems;

                            _freezeFrameUpdateEvent(this, ffea);
                        }
                        else
                        {
                            // Freeze Frame reading failed
                            _sessionMgr.CloseAllComms();

                            if (ErrorHandlingModel.Instance.HandleError(error) == ErrorHandlingReturnStatus.RETRY)
                            {
                                retry = true;
                            }
                        }
                    }
                    else if (error.ErrorNumber == DataTypes.Errors.ErrorNumbers.DATA.FREEZE_FRAME_DATA_NOT_EXISTING)
                    {
                        error = new Error
                             (null, ErrorLevel.INFORMATIONAL, DataTypes.Errors.ErrorNumbers.ECUMODEL.NO_LIVE_DATA_AVAILABLE, "ReadAllECUFreezeFrame", string.Empty);
                    }
                    else
                    {
                        // Obtaining the supported dataitems for Freeze frame failed
                        _sessionMgr.CloseAllComms();
                        if (ErrorHandlingModel.Instance.HandleError(error) == ErrorHandlingReturnStatus.RETRY)
                        {
                            retry = true;
                        }
                    }
                }
            } while (retry);

            return error;
        }
    }

    /// <summary>
    /// Events of the FreezeFrame class
    /// </summary>
    public class FreezeFrameEventArgs : System.EventArgs
    {
        public FreezeFrameEventArgs()
        {

        }
        public System.Collections.Generic.List<LiveDataItem> DataItems { get; set; }
        /// <summary>
        /// Contains Freeze frame data items for all the ECU response
        /// </summary>
        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<LiveDataItem>> AllECUDataItems { get; set; }
    }
}
