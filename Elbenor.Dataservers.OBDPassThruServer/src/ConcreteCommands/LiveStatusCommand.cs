/*
 * Answers LIVESTATUS in Live mode with status COMPLETE. The mode is ENHANCED when the session's
 * live data list holds the item with a fixed UID, and BASIC otherwise. An earlier LastError or a
 * null list gives FAILED, and an empty list gives BASIC.
 */
using System;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class LiveStatusCommand : OBDPassThruCommand
    {
        private int _ecuId;

        /// <summary>
        /// A fixed UID that CheckRpmSupported compares against each item's UID.
        /// </summary>
        private readonly Guid _engineRpm_0C = new Guid("d6b2ef44-5771-40f8-ab70-a59800fc6e56");

        #region Overriddes
        public override string CommandString
        {
            get { return "LIVESTATUS"; }
        }


        public override string GetResponse()
        {
            if (Mode != HostMode.Live)
            {
                return "FAILED";
            }

            if (this.LastError != null || this.SessionData.SupportedLiveDataItems == null)
            {
                return "FAILED";
            }

            if (this.SessionData.SupportedLiveDataItems.Count <= 0)
            {
                return "DATA: STATUS: COMPLETE MODE: BASIC";
            }

            StringBuilder sb = new StringBuilder("DATA: STATUS: COMPLETE ");
            sb.Append("MODE: ");
            // Check to see if Engine RPM is supported
            sb.Append(this.CheckRpmSupported() ? "ENHANCED" : "BASIC");

            return sb.ToString();
        }

        /// <summary>
        /// A linear scan that stops at the first match; a list without the UID gives false.
        /// </summary>
        private bool CheckRpmSupported()
        {
            foreach (LiveDataItem liveDataItem in this.SessionData.SupportedLiveDataItems)
            {
                if (liveDataItem.UID == _engineRpm_0C)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
