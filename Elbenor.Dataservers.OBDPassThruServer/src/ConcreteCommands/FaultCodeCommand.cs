/*
 * Returns one fault for a 1-based id by treating three session fault lists as one run: the first
 * list, then the second, then the third, each marked with its own suffix. It needs Comm mode and
 * parameters accepted by SetParameters. Any exception while indexing produces FAILED.
 */
using System;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes;
using Elbenor.Dataservers.OBDPassThruServer.Models;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class FaultCodeCommand : OBDPassThruCommand
	{
		#region Overriddes

		public override string CommandString
		{
			get { return "FAULTCODE"; }
		}

		public override string GetResponse()
		{
			string retVal;

			if (Mode != HostMode.Comm || ParameterError || MissingParameters)
			{
				retVal = "FAILED";
			}
			else
			{
				try
				{
					int mode3Count = this.SessionData.FaultListMode3.Count;
					// Running totals mark where each list ends. Example: counts 2, 1 and 3 give
					// bounds 2, 3 and 6, so index 4 falls in the third list at position 4 - 3 = 1.
					int mode7Count = this.SessionData.FaultListMode3.Count + this.SessionData.FaultListMode7.Count;
					int mode10Count = this.SessionData.FaultListMode3.Count + this.SessionData.FaultListMode7.Count + this.SessionData.FaultListMode10.Count;

					if (this.SessionData.FaultListMode3 != null && _faultIndex >= 0 && _faultIndex < mode3Count)
					{
						Fault mode3Fault = this.SessionData.FaultListMode3[_faultIndex];
						retVal = GetFaultString(mode3Fault, "");
					}
					else if (this.SessionData.FaultListMode7 != null && _faultIndex >= mode3Count && _faultIndex < mode7Count)
					{
						int i = _faultIndex - mode3Count;
						Fault mode7Fault = this.SessionData.FaultListMode7[i];
						retVal = GetFaultString(mode7Fault, "+");
					}
					else if (this.SessionData.FaultListMode10 != null && _faultIndex >= mode7Count && _faultIndex < mode10Count)
					{
						int i = _faultIndex - mode7Count;
						Fault mode10Fault = this.SessionData.FaultListMode10[i];
						retVal = GetFaultString(mode10Fault, "#");
					}
					else
					{
						retVal = "FAILED";
					}
				}
				catch (Exception)
				{
					retVal = "FAILED";
				}
			}
			
			return retVal;
		}

		private string GetFaultString(Fault fault, string sfx)
		{
			StringBuilder sb = new StringBuilder("DATA: ECU: ");

			sb.Append(fault.EcuAddr);
			sb.Append(" CODE: ");
			// Clearing the top two bits leaves the code number; e.g. a RawCode of 0xC123 gives
			// 0x0123, written in decimal as 291. The first character of Code is sent separately as
			// PFX.
			sb.Append((fault.RawCode & ~0xC000).ToString());
			sb.Append(" PFX: ");
			sb.Append((fault.Code[0]).ToString());
			sb.Append(" SFX: ");
			sb.Append(sfx);
			// The extra space is written only when there is a suffix, so exactly one space comes
			// before FMT.
			if (!string.IsNullOrEmpty(sfx))
			{
				sb.Append(" ");
			}
			sb.Append("FMT: 1 AFS: 0 STS: 00 TEXTID: 0 DESC: ");
			sb.Append(fault.Description);

			return sb.ToString();
		}
		#endregion Overrides

		protected override void SetParameters()
		{
			int id = 0;

			if (GetParameter("id", ref id) == false)
			{
				MissingParameters = true;
				return;
			}
			// FaultCount bounds the id. An out-of-range id resets the index to 0 and flags a
			// parameter error, which makes GetResponse answer FAILED.
			if (id < 1 || id > this.SessionData.FaultCount)
			{
				_faultIndex = 0;
				ParameterError = true;
				return;
			}

			_faultIndex = id - 1;
		}

		private int _faultIndex;
	}
}
