/*
 * Answers RPM with the current engine speed while the host is in Live mode. On first use it
 * searches the session's supported live items for the one whose request bytes are 01 0C and caches
 * it in SessionData.RpmDataItem. Later calls skip that search, read the cached item through
 * Services and reply "DATA:" followed by a number of at least four digits. It returns "FAILED"
 * when RPM is unsupported, when the read fails, or in any other mode.
 */
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Comparison;
using System;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class RpmCommand : OBDPassThruCommand
    {
        private readonly Guid _engineRpm_0C = new Guid("d6b2ef44-5771-40f8-ab70-a59800fc6e56");
        /// <summary>
        /// Request bytes compared with each live item's request data: OBD service 01, PID 0C.
        /// </summary>
        private byte[] _engineRpmPid = new byte[] { 0x01, 0x0C };
        #region Constructor
        public RpmCommand()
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
                return "RPM";
            }
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            string rtnVal = "FAILED";
            if ((Mode == HostMode.Live)
            && ((ParameterError == false) && (MissingParameters == false) && (LastError == null))
            )
            {
                double value = 0;

                // The search runs only when nothing is cached and the live list is non-empty; the
                // first matching item is kept.
                if ((this.SessionData.RpmDataItem == null) &&
                    (this.SessionData.SupportedLiveDataItems != null) && (this.SessionData.SupportedLiveDataItems.Count > 0))
                {
                    foreach (LiveDataItem item in this.SessionData.SupportedLiveDataItems)
                    {
                        if (CompareUtil.ByteArray(item.Request.Data, _engineRpmPid))
                        {
                            this.SessionData.RpmDataItem = item;
                            break;
                        }
                    }
                }

                if (this.SessionData.RpmDataItem == null)
                {
                    // Engine RPM not supported return fail
                    return rtnVal;
                }

                // The read error is kept in LastError, and while it stays set this command's mode
                // check fails on later calls.
                LastError = Services.ReadDataItem(this.SessionData.RpmDataItem, out value);
                if (LastError != null)
                {
                    return rtnVal;
                }

                rtnVal = GetResponseString(value);
            }
            return rtnVal;
        }

        private string GetResponseString(double value)
        {
            StringBuilder sb = new StringBuilder("DATA: ");
            // The "0000" format pads to at least four digits and rounds off the fraction: 812.6
            // becomes "0813", and 12345 stays "12345".
            sb.Append(value.ToString("0000"));
            return sb.ToString();
        }
        private static object _padlock = new object();

        #endregion Public properties

    }
}
