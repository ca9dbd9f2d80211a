/*
 * Answers LIVECONFIG in Live mode with the counts of the session's live and freeze data items and
 * whether any freeze items exist; other modes get FAILED. A null list counts as zero, and the ECU
 * mode field is always written as M.
 */
using System;
using System.Text;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;


namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class LiveConfigCommand : OBDPassThruCommand
	{
		#region Overriddes
		public override string CommandString
		{
			get { return "LIVECONFIG"; }
		}

		public override string GetResponse()
		{
			if (Mode == HostMode.Live)
			{
				return GetResponseStr();
			}
			else
			{
				return "FAILED";
			}
		}
        #endregion

		#region Overrides
		private string GetResponseStr()
		{
			String liveItemCount;
			String freezeItemCount;
			String freezeFrame;

			if (this.SessionData.SupportedLiveDataItems == null ||
				this.SessionData.SupportedLiveDataItems.Count == 0)
			{
				liveItemCount = "0";
			}
			else
			{
				liveItemCount = this.SessionData.SupportedLiveDataItems.Count.ToString();
			}
			// FreezeFrame is Y exactly when the freeze list holds at least one item.
			if (this.SessionData.SupportedFreezeLiveDataItems == null ||
				this.SessionData.SupportedFreezeLiveDataItems.Count <= 0)
			{
				freezeItemCount = "0";
				freezeFrame = "N";
			}
			else
			{
				freezeItemCount = this.SessionData.SupportedFreezeLiveDataItems.Count.ToString();
				freezeFrame = "Y";
			}

			// Example: 12 live items and no freeze items give "LiveItems: 12 FreezeItems: 0
			// FreezeFrame: N ECUMode: M".
			return FormatResponseString(liveItemCount, freezeItemCount, freezeFrame);
		}

		private static string FormatResponseString(string liveItemCount, string freezeItemCount, string freezeFrame)
		{
			// This response has no "DATA: " prefix, unlike the other commands' data lines.
			StringBuilder sb = new StringBuilder("LiveItems: ");
			sb.Append(liveItemCount);
			sb.Append(" FreezeItems: ");
			sb.Append(freezeItemCount);
			sb.Append(" FreezeFrame: ");
			sb.Append(freezeFrame);
			sb.Append(" ECUMode: ");
			sb.Append("M");

			return sb.ToString();
		}

		#endregion Overrides
	}
}
