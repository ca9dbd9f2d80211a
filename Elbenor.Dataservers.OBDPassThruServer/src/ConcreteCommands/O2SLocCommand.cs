/*
 * Answers the O2SLOC request with a map of which oxygen-sensor positions the session supports in
 * each bank. GetResponse requires live mode and picks the _13_ or _1D_ GUID tables by looking for
 * O2S_B1S1_Loc_13 among the session's supported live data items. GetLocations then walks banks 1
 * to 4, and GetBank writes four position letters per bank, each chosen by GetPositionValue from
 * that position's I, V and S GUIDs. No value is read from the vehicle; only the supported-item
 * list is searched.
 */
using System;
using System.Text;
using Brinetra.ThreeG.DataTypes;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	/// <summary>
	/// OBD Passthru protocol O2SLOC command
	/// </summary>
	public class O2SLocCommand : OBDPassThruCommand
	{
		#region Private fields

		/// <summary>
		/// Set at the start of every GetResponse and read by GetBank. Under the _13_ set, banks 1–2
		/// have four positions and banks 3–4 have none; otherwise banks 1–4 have two positions
		/// each.
		/// </summary>
		private bool _pid13Supported;

		/// <summary>
		/// Marker item whose presence in the supported list selects the _13_ tables.
		/// </summary>
		private readonly Guid O2S_B1S1_Loc_13 = new Guid("1ec8bbb1-703e-4ef9-a0b4-a59800fc6e5a");

		private readonly Guid O2S_B1S1_S_13_14 = new Guid("579cb456-2916-4cbb-ac57-a59800fc6e5a");
		private readonly Guid O2S_B1S2_S_13_15 = new Guid("930c54c2-e164-4181-8215-a59800fc6e5a");
		private readonly Guid O2S_B1S3_S_13_16 = new Guid("6aef4ca9-75dc-42d7-ae8d-a59800fc6e5a");
		private readonly Guid O2S_B1S4_S_13_17 = new Guid("6ecd1a66-580f-483a-b964-a59800fc6e5a");
		private readonly Guid O2S_B2S1_S_13_18 = new Guid("543fc747-da71-4326-9179-a59800fc6e5a");
		private readonly Guid O2S_B2S2_S_13_19 = new Guid("fb2fb525-1f70-4723-9dd5-a59800fc6e5a");
		private readonly Guid O2S_B2S3_S_13_1A = new Guid("3d71fc0c-ee6b-4cc0-9ef4-a59800fc6e5a");
		private readonly Guid O2S_B2S4_S_13_1B = new Guid("c2491b7b-bfd7-4965-b167-a59800fc6e5a");

		private readonly Guid O2S_B1S1_S_1D_14 = new Guid("579cb456-2916-4cbb-ac57-a59800fc6e5a");
		private readonly Guid O2S_B1S2_S_1D_15 = new Guid("930c54c2-e164-4181-8215-a59800fc6e5a");
		private readonly Guid O2S_B2S1_S_1D_16 = new Guid("17837b77-0ac7-4c08-952f-a59800fc6e5a");
		private readonly Guid O2S_B2S2_S_1D_17 = new Guid("85e1921e-0b6a-4473-88eb-a59800fc6e5a");
		private readonly Guid O2S_B3S1_S_1D_18 = new Guid("b2add6ad-b73d-4399-8265-a59800fc6e5a");
		private readonly Guid O2S_B3S2_S_1D_19 = new Guid("ae001901-c305-468e-ad92-a59800fc6e5a");
		private readonly Guid O2S_B4S1_S_1D_1A = new Guid("89700487-b655-4e11-a37a-a59800fc6e5a");
		private readonly Guid O2S_B4S2_S_1D_1B = new Guid("f9491f6c-ac80-473e-a461-a59800fc6e5a");

		private readonly Guid O2S_B1S1_V_13_24 = new Guid("d1677e6d-a726-4416-8b60-a59800fc6e5b");
		private readonly Guid O2S_B1S2_V_13_25 = new Guid("437410fd-3c05-403e-af42-a59800fc6e5b");
		private readonly Guid O2S_B1S3_V_13_26 = new Guid("15e7dd1b-0838-40fb-a7a9-a59800fc6e5b");
		private readonly Guid O2S_B1S4_V_13_27 = new Guid("ced5bda9-da81-4d26-ade5-a59800fc6e5b");
		private readonly Guid O2S_B2S1_V_13_28 = new Guid("20f9f4d8-ee5f-44f5-ab65-a59800fc6e5b");
		private readonly Guid O2S_B2S2_V_13_29 = new Guid("dc8e07fe-1d5f-40c1-a22a-a59800fc6e5b");
		private readonly Guid O2S_B2S3_V_13_2A = new Guid("a4c58201-f7ad-451a-a31a-a59800fc6e5b");
		private readonly Guid O2S_B2S4_V_13_2B = new Guid("da632aa0-babf-49df-9b61-a59800fc6e5b");

		private readonly Guid O2S_B1S1_V_1D_24 = new Guid("d1677e6d-a726-4416-8b60-a59800fc6e5b");
		private readonly Guid O2S_B1S2_V_1D_25 = new Guid("437410fd-3c05-403e-af42-a59800fc6e5b");
		private readonly Guid O2S_B2S1_V_1D_26 = new Guid("7473bc1e-d642-4aac-bfae-a59800fc6e5b");
		private readonly Guid O2S_B2S2_V_1D_27 = new Guid("ffb2f2b3-8773-460d-b240-a59800fc6e5b");
		private readonly Guid O2S_B3S1_V_1D_28 = new Guid("0d39b7cb-eefe-4e7a-ae23-a59800fc6e5b");
		private readonly Guid O2S_B3S2_V_1D_29 = new Guid("e226b29d-2e72-4b3f-80b4-a59800fc6e5b");
		private readonly Guid O2S_B4S1_V_1D_2A = new Guid("3081b78f-1ae8-438e-b8dc-a59800fc6e5b");
		private readonly Guid O2S_B4S2_V_1D_2B = new Guid("9901144a-091a-4eba-bdbb-a59800fc6e5b");

		private readonly Guid O2S_B1S1_I_13_34 = new Guid("5d6254ce-c15b-4912-8f33-a59800fc6e5c");
		private readonly Guid O2S_B1S2_I_13_35 = new Guid("36db84c6-57a6-446a-a11d-a59800fc6e5c");
		private readonly Guid O2S_B1S3_I_13_36 = new Guid("43c4a6aa-a7f7-4e97-a303-a59800fc6e5c");
		private readonly Guid O2S_B1S4_I_13_37 = new Guid("830cf1f5-7301-49c0-a431-a59800fc6e5c");
		private readonly Guid O2S_B2S1_I_13_38 = new Guid("040fcaf6-6219-4f41-a3ea-a59800fc6e5c");
		private readonly Guid O2S_B2S2_I_13_39 = new Guid("475cc983-b75b-441f-b1d5-a59800fc6e5c");
		private readonly Guid O2S_B2S3_I_13_3A = new Guid("bbf94ec4-0fc6-4c0c-b22b-a59800fc6e5c");
		private readonly Guid O2S_B2S4_I_13_3B = new Guid("1d9dbbb5-fa32-4d31-ac0e-a59800fc6e5c");

		private readonly Guid O2S_B1S1_I_1D_34 = new Guid("5d6254ce-c15b-4912-8f33-a59800fc6e5c");
		private readonly Guid O2S_B1S2_I_1D_35 = new Guid("36db84c6-57a6-446a-a11d-a59800fc6e5c");
		private readonly Guid O2S_B2S1_I_1D_36 = new Guid("ffd205ed-3c18-46d0-a66b-a59800fc6e5c");
		private readonly Guid O2S_B2S2_I_1D_37 = new Guid("b8cc5f2c-0f1a-43cb-a0aa-a59800fc6e5c");
		private readonly Guid O2S_B3S1_I_1D_38 = new Guid("4441e029-6c9c-44c6-ae18-a59800fc6e5c");
		private readonly Guid O2S_B3S2_I_1D_39 = new Guid("6cab37c5-333d-48eb-b652-a59800fc6e5c");
		private readonly Guid O2S_B4S1_I_1D_3A = new Guid("55bc19ea-e8a5-4e15-86ca-a59800fc6e5c");
		private readonly Guid O2S_B4S2_I_1D_3B = new Guid("122b5be6-0c6f-453e-a9ae-a59800fc6e5c");

		#endregion Private fields

		#region Public properties

		/// <summary>
		/// Command request string
		/// </summary>
		public override string CommandString
		{
			// Request keyword this command answers to.
			get { return "O2SLOC"; } 
		}

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Handles packet request
		/// </summary>
		/// <returns>Response</returns>
		public override string GetResponse()
		{
			// Only the mode and LastError are checked. No bank or sensor is taken from the
			// request.
			if (Mode != HostMode.Live)
				return "FAILED";

			_pid13Supported = PidSupported(O2S_B1S1_Loc_13);

			// PidSupported never assigns LastError, so this test only catches an error recorded
			// before this call.
			if (LastError != null)
				return "FAILED";

			// Send response
			return GetLocations();
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Returns locations as string
		/// </summary>
		/// <returns>Locations</returns>
		private string GetLocations()
		{
			// Each bank adds a space, "B", its number, ": " and four characters. Example: with
			// only the S items for bank 1 sensors 1 and 2 supported, the result is "DATA: B1: SS--
			// B2: ---- B3: ---- B4: ----".
			var sb = new StringBuilder("DATA:");

			// Add each bank
			sb.Append(GetBank(1));
			sb.Append(GetBank(2));
			sb.Append(GetBank(3));
			sb.Append(GetBank(4));

			return sb.ToString();
		}

		/// <summary>
		/// Under the _13_ set, banks other than 1 and 2 get four dashes. In the other set,
		/// positions 3 and 4 are always "-", and any bank other than 1–3 uses the bank 4 GUIDs.
		/// </summary>
		private string GetBank(int bank)
		{
			var sb = new StringBuilder(" B");
			
			sb.Append(bank);
			sb.Append(": ");

			string s1;
			string s2;
			string s3;
			string s4;

			if (_pid13Supported)
			{
				if (bank == 1)
				{
					s1 = GetPositionValue(O2S_B1S1_I_13_34, O2S_B1S1_V_13_24, O2S_B1S1_S_13_14);
					s2 = GetPositionValue(O2S_B1S2_I_13_35, O2S_B1S2_V_13_25, O2S_B1S2_S_13_15);
					s3 = GetPositionValue(O2S_B1S3_I_13_36, O2S_B1S3_V_13_26, O2S_B1S3_S_13_16);
					s4 = GetPositionValue(O2S_B1S4_I_13_37, O2S_B1S4_V_13_27, O2S_B1S4_S_13_17);
				}
				else if (bank == 2)
				{
					s1 = GetPositionValue(O2S_B2S1_I_13_38, O2S_B2S1_V_13_28, O2S_B2S1_S_13_18);
					s2 = GetPositionValue(O2S_B2S2_I_13_39, O2S_B2S2_V_13_29, O2S_B2S2_S_13_19);
					s3 = GetPositionValue(O2S_B2S3_I_13_3A, O2S_B2S3_V_13_2A, O2S_B2S3_S_13_1A);
					s4 = GetPositionValue(O2S_B2S4_I_13_3B, O2S_B2S4_V_13_2B, O2S_B2S4_S_13_1B);
				}
				else
				{
					s1 = "-";
					s2 = "-";
					s3 = "-";
					s4 = "-";
				}
			}
			else
			{
				if (bank == 1)
				{
					s1 = GetPositionValue(O2S_B1S1_I_1D_34, O2S_B1S1_V_1D_24, O2S_B1S1_S_1D_14);
					s2 = GetPositionValue(O2S_B1S2_I_1D_35, O2S_B1S2_V_1D_25, O2S_B1S2_S_1D_15);
					s3 = "-";
					s4 = "-";
				}
				else if (bank == 2)
				{
					s1 = GetPositionValue(O2S_B2S1_I_1D_36, O2S_B2S1_V_1D_26, O2S_B2S1_S_1D_16);
					s2 = GetPositionValue(O2S_B2S2_I_1D_37, O2S_B2S2_V_1D_27, O2S_B2S2_S_1D_17);
					s3 = "-";
					s4 = "-";
				}
				else if (bank == 3)
				{
					s1 = GetPositionValue(O2S_B3S1_I_1D_38, O2S_B3S1_V_1D_28, O2S_B3S1_S_1D_18);
					s2 = GetPositionValue(O2S_B3S2_I_1D_39, O2S_B3S2_V_1D_29, O2S_B3S2_S_1D_19);
					s3 = "-";
					s4 = "-";
				}
				else
				{
					s1 = GetPositionValue(O2S_B4S1_I_1D_3A, O2S_B4S1_V_1D_2A, O2S_B4S1_S_1D_1A);
					s2 = GetPositionValue(O2S_B4S2_I_1D_3B, O2S_B4S2_V_1D_2B, O2S_B4S2_S_1D_1B);
					s3 = "-";
					s4 = "-";
				}
			}

			sb.Append(s1);
			sb.Append(s2);
			sb.Append(s3);
			sb.Append(s4);

			return sb.ToString();
		}

		/// <summary>
		/// The order of checks sets precedence: pid1 (I) wins over pid2 (V), which wins over pid3
		/// (S). The result is "-" only when none of the three is supported. Each check rescans the
		/// supported list, so one position can cost three scans.
		/// </summary>
		private string GetPositionValue(Guid pid1, Guid pid2, Guid pid3)
		{
			if (PidSupported(pid1))
				return "I";

			if (PidSupported(pid2))
				return "V";

			return PidSupported(pid3) ? "S" : "-";
		}

		/// <summary>
		/// Returns at the first matching UID; a null or empty list means unsupported.
		/// </summary>
		private bool PidSupported(Guid pid)
		{
			if ((SessionData.SupportedLiveDataItems == null) ||
				(SessionData.SupportedLiveDataItems.Count <= 0))
				return false;

			foreach (LiveDataItem liveItem in SessionData.SupportedLiveDataItems)
			{
				if (liveItem.UID == pid)
					return true;
			}

			return false;
		}

		#endregion Private methods
	}
}
