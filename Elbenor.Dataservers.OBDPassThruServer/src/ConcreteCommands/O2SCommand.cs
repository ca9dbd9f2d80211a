/*
 * Answers the O2S pass-through request with one oxygen-sensor reading for the bank and sensor
 * given as request parameters. SetParameters stores the bank and sensor. GetResponse checks the
 * mode and error state, then picks the _13_ or _1D_ GUID tables by looking for O2S_B1S1_Loc_13
 * among the session's supported live data items. It maps bank and sensor to a voltage GUID and a
 * short-term fuel trim GUID, reads both through Services, and formats them into one text line. Any
 * failed step yields the string "FAILED".
 */
using System;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	/// <summary>
	/// OBD Passthru protocol O2S command
	/// </summary>
	public class O2SCommand : OBDPassThruCommand
	{
		#region Private fields

		/// <summary>
		/// Bank and sensor numbers from the request, written only by SetParameters and left
		/// unchanged when a parameter is missing. GetPids accepts bank 1–2 with sensor 1–4 under
		/// the _13_ set, or bank 1–4 with sensor 1–2 otherwise.
		/// </summary>
		private int _bank;
		private int _sensor;
		/// <summary>
		/// Recomputed at the start of every GetResponse call and read by GetPids, so it must be set
		/// before GetPids runs.
		/// </summary>
		private bool _pid13Supported;

		/// <summary>
		/// Marker item: its presence in the supported list selects the _13_ tables in GetPids.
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

		/// <summary>
		/// The B1S1 and B1S2 entries here hold the same GUIDs as their _13_ counterparts, so those
		/// two positions read the same item whichever set is chosen.
		/// </summary>
		private readonly Guid O2S_B1S1_S_1D_14 = new Guid("579cb456-2916-4cbb-ac57-a59800fc6e5a");
		private readonly Guid O2S_B1S2_S_1D_15 = new Guid("930c54c2-e164-4181-8215-a59800fc6e5a");
		private readonly Guid O2S_B2S1_S_1D_16 = new Guid("17837b77-0ac7-4c08-952f-a59800fc6e5a");
		private readonly Guid O2S_B2S2_S_1D_17 = new Guid("85e1921e-0b6a-4473-88eb-a59800fc6e5a");
		private readonly Guid O2S_B3S1_S_1D_18 = new Guid("b2add6ad-b73d-4399-8265-a59800fc6e5a");
		private readonly Guid O2S_B3S2_S_1D_19 = new Guid("ae001901-c305-468e-ad92-a59800fc6e5a");
		private readonly Guid O2S_B4S1_S_1D_1A = new Guid("89700487-b655-4e11-a37a-a59800fc6e5a");
		private readonly Guid O2S_B4S2_S_1D_1B = new Guid("f9491f6c-ac80-473e-a461-a59800fc6e5a");

		private readonly Guid O2S_B1S1_STF_13_14 = new Guid("de132acb-481c-4a36-a9b3-a59800fc6e5a");
		private readonly Guid O2S_B1S2_STF_13_15 = new Guid("401e41a7-6c48-43ed-822e-a59800fc6e5a");
		private readonly Guid O2S_B1S3_STF_13_16 = new Guid("77be7bc6-1aab-485c-99b4-a59800fc6e5a");
		private readonly Guid O2S_B1S4_STF_13_17 = new Guid("734511e3-98c6-4662-a8e3-a59800fc6e5a");
		private readonly Guid O2S_B2S1_STF_13_18 = new Guid("e289ea36-e7d7-4d71-ae72-a59800fc6e5a");
		private readonly Guid O2S_B2S2_STF_13_19 = new Guid("d449abe3-5dc8-45d5-976b-a59800fc6e5a");
		private readonly Guid O2S_B2S3_STF_13_1A = new Guid("0a4ac51c-de2a-4343-8db4-a59800fc6e5a");
		private readonly Guid O2S_B2S4_STF_13_1B = new Guid("fa74580c-6c47-4810-a528-a59800fc6e5a");

		/// <summary>
		/// As with the voltage GUIDs, B1S1 and B1S2 share values with the _13_ fuel trim entries
		/// above.
		/// </summary>
		private readonly Guid O2S_B1S1_STF_1D_14 = new Guid("de132acb-481c-4a36-a9b3-a59800fc6e5a");
		private readonly Guid O2S_B1S2_STF_1D_15 = new Guid("401e41a7-6c48-43ed-822e-a59800fc6e5a");
		private readonly Guid O2S_B2S1_STF_1D_16 = new Guid("11fae90c-b61f-4ee0-93cd-a59800fc6e5a");
		private readonly Guid O2S_B2S2_STF_1D_17 = new Guid("7aa61317-5381-48f5-9ff0-a59800fc6e5a");
		private readonly Guid O2S_B3S1_STF_1D_18 = new Guid("04d15371-04cb-40f1-8e79-a59800fc6e5a");
		private readonly Guid O2S_B3S2_STF_1D_19 = new Guid("ecc72bf8-21e7-485a-9d3a-a59800fc6e5a");
		private readonly Guid O2S_B4S1_STF_1D_1A = new Guid("909b3aad-d7cf-44ff-aa0c-a59800fc6e5a");
		private readonly Guid O2S_B4S2_STF_1D_1B = new Guid("e199eafa-21fe-4732-a0ef-a59800fc6e5a");

		#endregion Private fields

		#region Public properties

		/// <summary>
		/// Command string
		/// </summary>
		public override string CommandString
		{
			// Request keyword this command answers to.
			get { return "O2S"; } 
		}

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Handles packet request
		/// </summary>
		/// <returns>Response</returns>
		public override string GetResponse()
		{
			// This command is only valid in live mode
			if (Mode != HostMode.Live || ParameterError || MissingParameters)
				return "FAILED";

			// Runs after the mode and parameter tests, so an error already recorded in LastError
			// makes the request fail before any lookup or read.
			if (LastError != null)
				return "FAILED";

			// Get supported PIDs
			_pid13Supported = PidSupported(O2S_B1S1_Loc_13);

			// Both stay Guid.Empty when the bank or sensor is outside the chosen set's range;
			// GetPids then returns false and no read is attempted.
			Guid voltPID;
			Guid stfPID;

			// Get the pids for specifed bank & sensor
			if (!GetPids(out voltPID, out stfPID))
				return "FAILED";

			// Get live data
			double volts;
			double stf;

			// Voltage is read first, and if it fails the fuel trim is not read. On failure
			// LastError holds the Services error, or is unchanged when the GUID is not among the
			// supported items.
			if (!GetLiveDataValue(voltPID, out volts))
				return "FAILED";

			if (!GetLiveDataValue(stfPID, out stf))
				return "FAILED";

			// Generate response
			return GetResponseStr(volts, stf);
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Example: bank 1, sensor 2, value 0.45, stf 3.1 gives "DATA: BANK: 1 SENSOR: 2 VALUE:
		/// 0.45V STF: 3.1%". The doubles go through StringBuilder.Append(double), which formats
		/// with the current culture, so the decimal separator follows the server's culture.
		/// </summary>
		private string GetResponseStr(double value, double stf)
		{
			var sb = new StringBuilder("DATA: BANK: ");
			sb.Append(_bank);
			sb.Append(" SENSOR: ");
			sb.Append(_sensor);
			sb.Append(" VALUE: ");
			sb.Append(value);
			sb.Append("V STF: ");
			sb.Append(stf);
			sb.Append("%");
	
			return sb.ToString();
		}

		/// <summary>
		/// Finds the first supported live data item whose UID matches pid and reads it with
		/// Services.ReadDataItem. Returns false with retValue 0.0 when the list is null or empty,
		/// when no item matches, or when the read reports an error.
		/// </summary>
		private bool GetLiveDataValue(Guid pid, out double retValue)
		{
			retValue = 0.0;

			if ((SessionData.SupportedLiveDataItems == null) ||
				(SessionData.SupportedLiveDataItems.Count <= 0))
				return false;

			foreach (LiveDataItem liveItem in SessionData.SupportedLiveDataItems)
			{
				if (liveItem.UID == pid)
				{
					double value;
					// LastError is overwritten on every read, so after a successful read it is
					// null.
					LastError = Services.ReadDataItem(liveItem, out value);

					if (LastError != null)
						return false;

					retValue = value;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the Pids that corresponds to the specified bank and sensor
		/// </summary>
		/// <param name="voltPid">Output pid</param>
		/// <param name="stfPid">Short term fuel trim pid</param>
		/// <returns>True if ok</returns>
		private bool GetPids(out Guid voltPid, out Guid stfPid)
		{
			// Outputs start as Guid.Empty so that every early return leaves them assigned.
			voltPid = Guid.Empty;
			stfPid = Guid.Empty;

			// Determine the set of pids used to read the data
			if (_pid13Supported)
			{
				// Under the _13_ set there are two banks of four sensors. Example: bank 2, sensor
				// 3 selects the _13_1A pair, while bank 3 returns false here.
				switch (_bank)
				{
					case 1:
						switch (_sensor)
						{
							case 1:
								voltPid = O2S_B1S1_S_13_14;
								stfPid = O2S_B1S1_STF_13_14;
								break;

							case 2:
								voltPid = O2S_B1S2_S_13_15;
								stfPid = O2S_B1S2_STF_13_15;
								break;

							case 3:
								voltPid = O2S_B1S3_S_13_16;
								stfPid = O2S_B1S3_STF_13_16;
								break;

							case 4:
								voltPid = O2S_B1S4_S_13_17;
								stfPid = O2S_B1S4_STF_13_17;
								break;

							default:
								return false;
						}
						break;

					case 2:
						switch (_sensor)
						{
							case 1:
								voltPid = O2S_B2S1_S_13_18;
								stfPid = O2S_B2S1_STF_13_18;
								break;

							case 2:
								voltPid = O2S_B2S2_S_13_19;
								stfPid = O2S_B2S2_STF_13_19;
								break;

							case 3:
								voltPid = O2S_B2S3_S_13_1A;
								stfPid = O2S_B2S3_STF_13_1A;
								break;

							case 4:
								voltPid = O2S_B2S4_S_13_1B;
								stfPid = O2S_B2S4_STF_13_1B;
								break;

							default:
								return false;
						}
						break;

					default:
						return false;
				}
			}
			else
			{
				// Without the marker there are four banks of two sensors each. Example: bank 3,
				// sensor 1 selects the _1D_18 pair, while sensor 3 on any bank returns false.
				switch (_bank)
				{
					case 1:
						switch (_sensor)
						{
							case 1:
								voltPid = O2S_B1S1_S_1D_14;
								stfPid = O2S_B1S1_STF_1D_14;
								break;
							case 2:
								voltPid = O2S_B1S2_S_1D_15;
								stfPid = O2S_B1S2_STF_1D_15;
								break;

							default:
								return false;
						}
						break;

					case 2:
						switch (_sensor)
						{
							case 1:
								voltPid = O2S_B2S1_S_1D_16;
								stfPid = O2S_B2S1_STF_1D_16;
								break;
							case 2:
								voltPid = O2S_B2S2_S_1D_17;
								stfPid = O2S_B2S2_STF_1D_17;
								break;

							default:
								return false;
						}
						break;

					case 3:
						switch (_sensor)
						{
							case 1:
								voltPid = O2S_B3S1_S_1D_18;
								stfPid = O2S_B3S1_STF_1D_18;
								break;
							case 2:
								voltPid = O2S_B3S2_S_1D_19;
								stfPid = O2S_B3S2_STF_1D_19;
								break;

							default:
								return false;
						}
						break;

					case 4:
						switch (_sensor)
						{
							case 1:
								voltPid = O2S_B4S1_S_1D_1A;
								stfPid = O2S_B4S1_STF_1D_1A;
								break;

							case 2:
								voltPid = O2S_B4S2_S_1D_1B;
								stfPid = O2S_B4S2_STF_1D_1B;
								break;

							default:
								return false;
						}
						break;

					default:
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A null or empty supported list counts as unsupported; otherwise Any returns true on the
		/// first UID match.
		/// </summary>
		private bool PidSupported(Guid pid)
		{
			if ((SessionData.SupportedLiveDataItems == null) ||
				(SessionData.SupportedLiveDataItems.Count <= 0))
				return false;

			return SessionData.SupportedLiveDataItems.Any(liveItem => liveItem.UID == pid);
		}

		/// <summary>
		/// Validates parameter input
		/// </summary>
		protected override void SetParameters()
		{
			int bank = 0;
			int sensor = 0;

			// Both parameters are required. The || short-circuits, so sensor is not read when bank
			// is missing. Nothing checks the range here; GetPids rejects values outside its
			// tables.
			if (!GetParameter("bank", ref  bank) ||
				(!GetParameter("sensor", ref sensor)))
			{
				// _bank and _sensor keep their earlier values, and GetResponse returns FAILED
				// because MissingParameters is set.
				MissingParameters = true;
				return;
			}

			_bank = bank;
			_sensor = sensor;
		}

		#endregion Private methods
	}
}
