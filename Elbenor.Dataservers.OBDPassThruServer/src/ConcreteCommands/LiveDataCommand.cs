/*
 * Handles LIVEDATA by reading one live data item, chosen by a zero-based id from the session list,
 * and returning its value in a DATA line. SetParameters checks the id against the list, and
 * GetResponse needs Live mode with clean parameters. A failed read still answers with a line
 * marked NOT AVAILABLE. Two listed error numbers are cleared from LastError while comms are
 * running.
 */
using System;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class LiveDataCommand : OBDPassThruCommand
	{
		private int _ecuId;
		private int _liveItemId;

		/// <summary>
		/// Compared against LastError.ErrorNumber after a failed read.
		/// </summary>
		private const uint UnableToConnectError = 268894216;
		private const uint FailedToConnectError = 268894212;

		#region Helper Overrides

		protected override void SetParameters()
		{
			int ecu = 0;
			int liveItemId = 0;
			
			// The id is used as given, not reduced by one as in the other commands, so id 0 is the
			// first item.
			if (GetParameter("ecu", ref ecu) == false
                || GetParameter("id", ref liveItemId) == false)
			{
				MissingParameters = true;
			}
            else if (this.SessionData.SupportedLiveDataItems != null)
			{
                // The range is checked only when the item list exists. If the list is null, the id
                // is not stored and the parameters are treated as invalid.
                if (liveItemId < 0 || liveItemId >= this.SessionData.SupportedLiveDataItems.Count)
                {
                    _liveItemId = 0;
                    ParameterError = true;
                }
                else
                {
                    _liveItemId = liveItemId;
                }
			}
			else
			{
				ParameterError = true;
			}
			// The ecu value is stored even when the parameters are missing or rejected.
			_ecuId = ecu;
		}
		#endregion

		#region Overrides

		public override string CommandString
		{
			get { return "LIVEDATA"; }
		}

		public override string GetResponse()
		{
			if (Mode != HostMode.Live || ParameterError || MissingParameters)
			{
				return "FAILED";
			}

			LiveDataItem liveItem = this.SessionData.SupportedLiveDataItems[_liveItemId];

			double value;
			LastError = Services.ReadDataItem(liveItem, out value);
			if (LastError != null)
			{
				// Clearing these two errors while comms run changes only LastError; the answer
				// still carries no data.
				if ((uint)LastError.ErrorNumber == UnableToConnectError || (uint)LastError.ErrorNumber == FailedToConnectError)
				{
					if (Services.IsCommsRunning)
					{
						LastError = null;  // Clear error as this is expected during comms search
					}
				}
				return GetResponseStringNoData(_liveItemId, liveItem);
			}

			return GetResponseString(_liveItemId, liveItem, value);
		}

		private string GetResponseString(int liveItemId, LiveDataItem liveItem, double value)
		{
			StringBuilder sb = new StringBuilder("DATA: TEXTID: 0 ");
			sb.Append("IDX: ");
			sb.Append(liveItemId);
			sb.Append(" CH: ");
			sb.Append("Y"); // As this is live data 
			sb.Append(" PID: ");
			sb.Append(BitConverter.ToString(new byte[] { liveItem.Request[1] }));
			sb.Append(" ECU: ");
			// D2 pads to at least two digits: ecu 1 gives "01", and ecu 123 stays "123".
			sb.Append(string.Format("{0:D2}", _ecuId));
			sb.Append(" RESP: ");
			sb.Append("01");
			sb.Append(" VALUE: ");
			// The value is appended with current-culture formatting, and the units follow with no
			// space.
			sb.Append(value);
			if (!string.IsNullOrEmpty(liveItem.Units))
				sb.Append(liveItem.Units);
			sb.Append(" DESC: ");
			sb.Append(liveItem.ShortDescription);

			return sb.ToString();
		}

		private string GetResponseStringNoData(int liveItemId, LiveDataItem liveItem)
		{
			// Only the index and the description are filled in; the other fields are left empty.
			StringBuilder sb = new StringBuilder("DATA: TEXTID: 0 ");
			sb.Append("IDX: ");
			sb.Append(liveItemId);
			sb.Append(" CH: ");
			sb.Append("Y"); // As this is live data 
			sb.Append(" PID: ");
			sb.Append("ECU: ");
			sb.Append("RESP: ");
			sb.Append("VALUE: ");
			sb.Append("NOT AVAILABLE");
			sb.Append(" DESC: ");
			sb.Append(liveItem.ShortDescription);

			return sb.ToString();
		}

		#endregion Overrides
	}
}
