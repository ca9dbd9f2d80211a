/*
 * Answers MONITORSTATUS in Live mode with a DTC count, a MIL value and a hex value, each read from
 * the ECU. The first two come from session live items found by fixed UIDs and fall back to "0"
 * when the item is absent or its read fails. The third comes from a request item built here and
 * falls back to "0x0". ECU and RESP are fixed at 01.
 */
using System;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using System.Globalization;


namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class MonitorStatusCommand : OBDPassThruCommand
	{
		#region Overriddes

		public override string CommandString
		{
			get { return "MONITORSTATUS"; }
		}

		public override string GetResponse()
		{
			if (Mode != HostMode.Live)
			{
				return "FAILED";
			}

			if (this.LastError != null)
			{
				return "FAILED";
			}

			string mil = string.Empty;
			string dtcs = string.Empty;

			double value;
			string hexVal;

			if (PidSupported(DTC_Count_Pid))
			{
				double dtcNumVal;
				// The invariant culture keeps a dot as the decimal mark whatever the machine's
				// locale; e.g. 3 prints "3" and 2.5 prints "2.5".
				dtcs = GetLiveDataValue(DTC_Count_Pid, out dtcNumVal) ? dtcNumVal.ToString(CultureInfo.InvariantCulture) : "0";
			}
			else
			{
				dtcs = "0";
			}

			if (PidSupported(Mil_Status_Pid))
			{
				double milVal;
				mil = GetLiveDataValue(Mil_Status_Pid, out milVal) ? milVal.ToString(CultureInfo.InvariantCulture) : "0";
			}
			else
			{
				mil = "0";
			}

			// This read overwrites any error left by the reads above, and a failure is cleared, so
			// LastError is null whenever a response is built.
			LastError = Services.ReadDataItem(Pid_01_Bytes_2_3_4, out value);
			if (LastError != null)
			{
				hexVal = "0x0";
				LastError = null;
			}
			else
			{
				// The value is truncated to int and written in upper-case hex; e.g. 1234.0 gives
				// "0x4D2".
				hexVal = string.Format("0x{0:X}", (int)value);
			}

			return GetResponseStr(dtcs, mil, hexVal);
		}

		private string GetResponseStr(string dtcs, string mil, string value)
		{
			StringBuilder sb = new StringBuilder("DATA: ECU: ");
			sb.Append("01"); // Hard-coded according to spec
			sb.Append(" RESP: ");
			sb.Append("01");
			sb.Append(" DTC: ");
			sb.Append(dtcs);
			sb.Append(" MIL: ");
			sb.Append(mil);
			sb.Append(" VALUE: ");
			sb.Append(value);

			return sb.ToString();
		}

		private bool PidSupported(Guid pid)
		{
			if ((this.SessionData.SupportedLiveDataItems == null) ||
				(this.SessionData.SupportedLiveDataItems.Count <= 0))
			{
				return false;
			}

			return this.SessionData.SupportedLiveDataItems.Any(liveItem => liveItem.UID == pid);
		}

		private bool GetLiveDataValue(Guid pid, out double retValue)
		{
			retValue = 0;
			foreach (LiveDataItem liveItem in this.SessionData.SupportedLiveDataItems)
			{
				if (liveItem.UID == pid)
				{
					double value;
					LastError = Services.ReadDataItem(liveItem, out value);
					if (LastError != null)
					{
						return false;
					}
					retValue = value;
					return true;
				}
			}
			return false;
		}

		private readonly Guid Mil_Status_Pid = new Guid("d87a9b08-adb3-440b-8470-a59800fc6e55");
		private readonly Guid DTC_Count_Pid = new Guid("b8cdb932-5293-4a38-be13-a6fe0086c945");
		/// <summary>
		/// Built with each command object and read directly, so it does not need an entry in the
		/// session's live list.
		/// </summary>
		private readonly LiveDataItem Pid_01_Bytes_2_3_4 = new LiveDataItem(new Guid("0AF6F9BA-AA16-4DF7-B9BB-E47E7383EFC6"),
												   new Message("01 01"), "LIVE_ITEM_MONITOR_STATUS_BYTES_2_3_4", "Monitor Status", "", "", false, false, false, false, 0, 16777215, 3, 1, 16777215u, 1, 0, 0);

		
		#endregion Overrides
	}
}
