/*
 * Answers STARTLIVE by preparing live data and moving the host from Comm to Live mode, which RPM
 * and TEMP check for. It builds the real-time model's live list and stores its available items in
 * SessionData.SupportedLiveDataItems. It then asks the services for the Mode 2 freeze-frame items
 * and stores them in SessionData.SupportedFreezeLiveDataItems. Either failure returns "FAILED" and
 * leaves the mode at Comm.
 */
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Elbenor.Dataservers.OBDPassThruServer;
using System.Collections.Generic;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class StartLiveCommand : OBDPassThruCommand
    {
        #region Constructor
        #endregion Constructor

        #region Public properties

        /// <summary>
        /// get the string which references the command
        /// </summary>
        public override string CommandString
        {
            get
            {
                return "STARTLIVE";
            }
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            if (Mode != HostMode.Comm)
            {
                return "FAILED";
            }
            LastError = Models.RealTimeModel.CreateLiveDataList();
            if (LastError != null)
            {
                return "FAILED";
            }
            // This is stored before the freeze-frame request, so if that request fails the live
            // list has already been replaced while the mode stays Comm.
            SessionData.SupportedLiveDataItems = Models.RealTimeModel.AvailableDataItems;
            List<LiveDataItem> availableEOBDFreezeFrameDataItems = new List<LiveDataItem>();

            // The list is passed by ref for the call to fill; the expected item set comes from
            // EOBDUIDContainer for Mode 2, and the last argument is null.
            LastError = Services.ObtainSupportedLiveDataItems((byte)OBDPassThruServer.Mode2, ref availableEOBDFreezeFrameDataItems, EOBDUIDContainer.GetEOBDDataItems((byte)OBDPassThruServer.Mode2), null);
            if (LastError != null)
            {
                return "FAILED";
            }
            // Replaced only after a successful request, so a failure above keeps whatever
            // freeze-frame list the session already had.
            SessionData.SupportedFreezeLiveDataItems = availableEOBDFreezeFrameDataItems;
            Mode = HostMode.Live;
            return "ACCEPTED";
        }
        #endregion Public properties
    }
}
