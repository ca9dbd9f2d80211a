/*
 * Handles FREEZESNAP in Live mode by reading every item in the session's freeze data list, writing
 * one line per successful read straight to the client, and then answering DONE. Each line is also
 * kept in OutputList. The ecu parameter is only echoed in the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;


namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class FreezeSnapCommand : OBDPassThruCommand
	{
		private int _ecu;

		#region Properties

		public override string CommandString
		{
			get { return "FREEZESNAP"; }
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

			return GetReturnValues();
		}

		#endregion

		#region Helper Functions

		private string GetReturnValues()
		{
			if (this.SessionData.SupportedFreezeLiveDataItems == null || 
				this.SessionData.SupportedFreezeLiveDataItems.Count <= 0)
			{
				return "DONE";
			}

			OutputList = new List<string>();
			foreach (LiveDataItem liveDataItem in this.SessionData.SupportedFreezeLiveDataItems)
			{
				double value;
				// An item whose read fails is skipped without a line. After the loop, LastError
				// holds the result of the final item's read.
				LastError = Services.ReadDataItem(liveDataItem, out value);
				if (LastError == null)
				{
					// IDX comes from IndexOf, so if an equal item appears twice, both lines carry
					// the first position.
					string results = this.CommandString + " " + FormatReturnString(liveDataItem, value, this.SessionData.SupportedFreezeLiveDataItems.IndexOf(liveDataItem));
					OutputList.Add(results);
					_dataserverClient.WriteLine(results);

                    LastError = null;
				}
			}

			return "DONE";
		}

		private string FormatReturnString(LiveDataItem liveDataItem, double value, int count)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("DATA: TEXTID: 0 ");
			sb.Append("IDX: ");
			sb.Append(count);
			sb.Append(" CH: N ");
			sb.Append("PID: ");
			// Byte 1 of the request is written as two hex digits; e.g. 0x0C gives "0C".
			sb.Append(BitConverter.ToString(new byte[] { liveDataItem.Request[1] }));
			sb.Append(" ECU: ");
			sb.Append(_ecu);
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
				return;
			}

			_ecu = ecu;
		}
		#endregion
	}
}
