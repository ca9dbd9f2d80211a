/*
 * Handles INFOCONFIG in Comm mode. It reads the ECU ident information, rebuilds the session's
 * ident response list from the display dictionary, and answers with the count as "DATA: n". INFO
 * later indexes this list by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Elbenor.Dataservers.OBDPassThruServer.Models;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class InfoConfigCommand : OBDPassThruCommand
   {
       #region Overriddes

		public override string CommandString
		{
			get { return "INFOCONFIG"; }
		}

		public override string GetResponse()
		{
			if (Mode != HostMode.Comm)
			{
				return "FAILED";
			}

			if (this.LastError != null)
			{
				return "FAILED";
			}

			bool isSupported;
			LastError = EcuIdentificationModel.ObtainEcuIdentList(out isSupported);

			// Only the result of this read decides between answering "DATA: 0" and continuing.
			LastError = EcuIdentificationModel.ReadEcuIdentInfo();
			if (LastError != null)
			{
				return "DATA: 0";
			}

			if (this.SessionData.identResponses == null)
			{
				this.SessionData.identResponses = new List<InfoItemData>();
			}
			// The list is cleared before refilling, so repeated runs replace the entries rather
			// than add to them.
			this.SessionData.identResponses.Clear();

			if (EcuIdentificationModel.IdentDisplayDict != null &&
				EcuIdentificationModel.IdentDisplayDict.Count > 0)
			{

				foreach (KeyValuePair<string, string> keyValuePair in EcuIdentificationModel.IdentDisplayDict)
				{
					InfoItemData infoItemData = new InfoItemData();
					infoItemData.Description = keyValuePair.Key;
					infoItemData.Value = keyValuePair.Value;

					foreach (EcuIdentItem identItem in EcuIdentificationModel.EcuIdentList)
					{
						// A mnemonic is attached only when a matching ident item's request starts
						// with bytes 0x09, 0x02; otherwise ItemMnemonic is not set here.
						if ((string.Compare(identItem.ShortDescription, keyValuePair.Key) == 0) &&
							(identItem.Request[0] == MODE_INT && identItem.Request[1] == VIN_REQUEST_INT))
						{
							infoItemData.ItemMnemonic = identItem.Mnemonic;
							break;
						}
					}
					this.SessionData.identResponses.Add(infoItemData);
				}

				if (this.SessionData.identResponses == null || this.SessionData.identResponses.Count <= 0)
				{
					return "DATA: 0";
				}
			}

			return "DATA: " + this.SessionData.identResponses.Count;
		}
		#endregion Overrides

		private const int MODE_INT = 0x09;
		private const int VIN_REQUEST_INT = 0x02;
	}
}
