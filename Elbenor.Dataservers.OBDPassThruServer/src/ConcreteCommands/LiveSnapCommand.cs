/*
 * Handles LIVESNAP in Live mode by reading every item in the session's live data list and writing
 * one line per successful read to the client, then answering DONE. Each line is also kept in
 * OutputList, and failed reads are skipped. The ecu parameter is only echoed in each line.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class LiveSnapCommand : OBDPassThruCommand
	{
		private int _ecuId;

		#region Properties

		public override string CommandString
		{
			get { return "LIVESNAP"; }
		}

		public List<string> OutputList { get; protected set; }

		#endregion

		#region Overridden Functions

		public override string GetResponse()
		{
			if (Mode != HostMode.Live || ParameterError || MissingParameters)
			{
				return "FAILED";
			}
			
            // A null list is answered with DONE by GetReturnValues, like an empty one.
            return GetReturnValues(this.SessionData.SupportedLiveDataItems);
		}

		#endregion

		#region Helper Functions

		private string GetReturnValues(List<LiveDataItem> liveDataItems)
		{
			if (liveDataItems == null || liveDataItems.Count <= 0)
			{
				return "DONE";
			}
			
            // A fresh list is made on each run that gets this far; a null or empty input leaves
            // the previous OutputList in place.
            OutputList = new List<string>();
			foreach (LiveDataItem liveDataItem in liveDataItems)
			{
				double value;
				LastError = Services.ReadDataItem(liveDataItem, out value);
				if (LastError == null)
				{
					// IndexOf returns the first position, so IDX matches the loop position unless
					// an equal item appears earlier in the list.
					string results = this.CommandString + " " + FormatReturnString(liveDataItems.IndexOf(liveDataItem), liveDataItem, value);
					OutputList.Add(results);
					_dataserverClient.WriteLine(results);
				}
			}
			return "DONE";
		}

		private string FormatReturnString(int count, LiveDataItem liveDataItem, double value)
		{
			StringBuilder sb = new StringBuilder("DATA: TEXTID: 0 ");
			sb.Append("IDX: ");
			sb.Append(count);
			sb.Append(" CH: N");
			sb.Append(" PID: ");
			sb.Append(BitConverter.ToString(new byte[] { liveDataItem.Request[1] }));
			sb.Append(" ECU: ");
			sb.Append(string.Format("{0:D2}", _ecuId));
			sb.Append(" RESP: ");
			sb.Append("01");
			sb.Append(" VALUE: ");
			sb.Append(value);
			if (!string.IsNullOrEmpty(liveDataItem.Units))
				sb.Append(liveDataItem.Units);
			sb.Append(" DESC: ");
			sb.Append(liveDataItem.ShortDescription);

			return sb.ToString();
		}

		#endregion

		#region Helper Overrides

		protected override void SetParameters()
		{
			int ecu = 0;

			if (GetParameter("ecu", ref ecu) == false)
			{
				MissingParameters = true;
			}

			// The ecu value is stored even when missing, in which case it stays 0;
			// MissingParameters already makes GetResponse answer FAILED.
			_ecuId = ecu;
		}
		#endregion
	}
}
