/*
 * Answers the OBDSUP request by reading the live data item whose UID matches a fixed identifier
 * and turning its numeric value into a text label. SetParameters must first take the required
 * "ecu" parameter, which is only echoed in the reply. GetResponse finds the item once, caches it
 * in SessionData.ObdSupDataItem for later calls, reads it through Services, and builds "DATA: ECU:
 * nn RESP: 01 VALUE: label". Any failure along the way gives "FAILED".
 */
using System;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    /// <summary>
    /// Represents the OBD Support Command
    /// </summary>
    public class ObdSupCommand : OBDPassThruCommand
    {
        /// <summary>
        /// The ecu to support.
        /// </summary>
        private int _ecu;

        /// <summary>
        /// This is the PID which corresponds to OBD Designation.
        /// </summary>
        readonly Guid _obdDesignation1C = new Guid("995d2cb6-7f4c-4f36-8ef1-a59800fc6e5a");

        #region Abstract Command Members Implementation
        /// <summary>
        /// Gets the command string.
        /// </summary>
        /// <value>
        /// The command string.
        /// </value>
        public override string CommandString => "OBDSUP";
        #endregion

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            var response = "FAILED";
            // No read is tried outside live mode, after a missing or out-of-range parameter, or
            // while an error from an earlier read is still held in LastError.
            if (Mode != HostMode.Live || ParameterError || MissingParameters || LastError != null)
            {
                return response;
            }
            // get the dataitem if not done so yet
            if (SessionData.ObdSupDataItem == null)
            {
                // The search runs only while nothing is cached in SessionData. A null or empty
                // supported list means the item cannot be found, so the call fails here.
                if (SessionData.SupportedLiveDataItems == null || SessionData.SupportedLiveDataItems.Count <= 0)
                {
                    return response;
                }
                foreach (LiveDataItem liveItem in SessionData.SupportedLiveDataItems)
                {
                    if (liveItem.UID != _obdDesignation1C)
                    {
                        continue;
                    }
                    // The first item with a matching UID is cached, and the scan stops there.
                    SessionData.ObdSupDataItem = liveItem;
                    break;
                }
            }
            // The item is still null when no supported item had the identifier.
            if (SessionData.ObdSupDataItem == null)
            {
                return response;
            }
            // read the data item
            double value;
            // The error is kept in LastError, so the guard at the top also fails later calls on
            // this command for as long as it stays set.
            LastError = Services.ReadDataItem(SessionData.ObdSupDataItem, out value);
            if (LastError != null)
            {
                return response;
            }
            response = GetResponseString(value);
            return response;
        }

        /// <summary>
        /// Gets the response string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private string GetResponseString(double value)
        {
            StringBuilder response = new StringBuilder("DATA: ECU: ");
            // The "00" format pads to at least two digits: 3 gives "03", 12 gives "12" and 123
            // stays "123".
            response.Append(_ecu.ToString("00"));
            response.Append(" RESP: ");
            response.Append("01");
            response.Append(" VALUE: ");
            response.Append(GetObDstr(value));
            return response.ToString();
        }

        /// <summary>
        /// Gets the ob dstr.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static string GetObDstr(double value)
        {
            // Convert.ToByte rounds to the nearest integer, with halves going to the even one, so
            // 2.5 gives 2 and 3.5 gives 4. It throws OverflowException for a value outside 0 to
            // 255.
            byte val = Convert.ToByte(value);
            string response;
            switch (val)
            {
                case 1:
                    response = "OBD II";
                    break;
                case 2:
                    response = "OBD";
                    break;
                case 3:
                    response = "OBD and OBD II";
                    break;
                case 4:
                    response = "OBD I";
                    break;
                case 5:
                    response = "NO OBD";
                    break;
                case 6:
                    response = "EOBD";
                    break;
                case 7:
                    response = "EOBD and OBD II";
                    break;
                case 8:
                    response = "EOBD and OBD";
                    break;
                case 9:
                    response = "EOBD, OBD and OBD II";
                    break;
                case 10:
                    response = "JOBD II";
                    break;
                case 11:
                    response = "JOBD and OBD II";
                    break;
                case 12:
                    response = "JOBD and EOBD";
                    break;
                case 13:
                    response = "JOBD, EOBD and OBD II";
                    break;
                case 14:
                    response = "EURO IV B1";
                    break;
                case 15:
                    response = "EURO V B2";
                    break;
                case 16:
                    response = "EURO C";
                    break;
                case 17:
                    response = "EMD";
                    break;
                // Any byte outside 1 to 17, including 0, is reported as "UNKNOWN".
                default:
                    response = "UNKNOWN";
                    break;
            }
            return response;
        }

        /// <summary>
        /// Sets the command specific parameters.
        /// </summary>
        protected override void SetParameters()
        {
            int ecu = 0;
            // Without the parameter, MissingParameters makes GetResponse return "FAILED". The
            // value is not range-checked, since it is only formatted into the reply.
            if (!GetParameter("ecu", ref ecu))
            {
                MissingParameters = true;
                return;
            }
            _ecu = ecu;
        }
    }
}
