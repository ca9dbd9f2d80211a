/*
 * Answers INFO for a 1-based id with an ident response that InfoConfigCommand stored in the
 * session. It answers DONE when not in Comm mode, when parameters or an earlier error block it,
 * when either list is null or empty, when the id is past the end, or when no ident item's short
 * description matches the stored description.
 */
using System;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes.Errors;
using Elbenor.Dataservers.OBDPassThruServer.Models;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class InfoCommand : OBDPassThruCommand
	{
		#region Overriddes

		public override string CommandString
		{
			get { return "INFO"; }
		}

		public string OutputString { get; protected set; }

		public override string GetResponse()
		{
			OutputString = string.Empty;

			if (Mode != HostMode.Comm)
			{
				return "DONE";
			}

			if (MissingParameters)
			{
				return "DONE";
			}

			if (this.LastError != null)
			{
				return "DONE";
			}

			if (this.SessionData.identResponses == null ||
				this.SessionData.identResponses.Count == 0 ||
				EcuIdentificationModel.EcuIdentList == null ||
				EcuIdentificationModel.EcuIdentList.Count < 1 ||
				_id >= this.SessionData.identResponses.Count)
			{
				return "DONE";
			}

			// _id is already zero-based here, because SetParameters subtracted one.
			InfoItemData infoItemData = this.SessionData.identResponses[_id];
			foreach (Brinetra.ThreeG.DataTypes.EcuIdentItem identItem in EcuIdentificationModel.EcuIdentList)
			{
				// Only the first match counts, and the response is built from the stored item, not
				// from the matched ident item.
				if (string.Compare(identItem.ShortDescription, infoItemData.Description) == 0)
				{
					string itemMnemonic = string.Empty;
					if (identItem.Request[0] == MODE_INT && identItem.Request[1] == VIN_REQUEST_INT)
					{
						itemMnemonic = identItem.Mnemonic;
					}
					string retVal = GetResponseString(infoItemData);
					OutputString = retVal;
					return retVal;
				}
			}

			return "DONE";
		}

		private string GetResponseString(InfoItemData infoItemData)
		{
			StringBuilder sb = new StringBuilder("DATA: ");
			sb.Append("TEXTID: ");
			sb.Append(infoItemData.ItemMnemonic);
			sb.Append(" ECU: 01");
			sb.Append(" VALUE: ");
			sb.Append(infoItemData.Value);
			sb.Append(" DESC: ");
			sb.Append(infoItemData.Description);

			return sb.ToString();
		}		
		#endregion Overrides

		protected override void SetParameters()
		{
		   int id = 0;

		   if (!GetParameter("id", ref id))
		   {
				MissingParameters = true;
				return;
		   }
		   if (this.SessionData.identResponses != null)
		   {
				if (id < 1 || id > this.SessionData.identResponses.Count)
				{
					 _id = 0;
					 ParameterError = true;
					 return;
				}
		   }
		   // Without a response list the id cannot be range-checked, so it is rejected.
		   if (this.SessionData.identResponses == null)
		   {
				_id = 0;
				ParameterError = true;
				return;
		   }
		   // Example: id 1 selects index 0; with three stored responses, id 4 was already rejected
		   // above.
		   _id = id - 1;
		}

		private int _id;
		private const int MODE_INT = 0x09;
		private const int VIN_REQUEST_INT = 0x02;
	}
}
