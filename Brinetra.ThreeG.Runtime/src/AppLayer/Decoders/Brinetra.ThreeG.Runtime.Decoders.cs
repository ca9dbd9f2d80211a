/*
 * Turns raw bytes, or one delimited string, into display text through four DecoderBase subclasses.
 * Each Decode first sets its output to empty, then returns null on success or an Error on failure,
 * catching its own exceptions. The byte decoders read the _data array passed to the base
 * constructor, and a null array yields an error with the output left empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Parse;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.Decoders
{
	#region Hex decoder

	public class HexDecoder : DecoderBase
	{
		#region constructor

		public HexDecoder(byte[] data)
			: base(data)
		{
		}

		#endregion

		#region Decoder overrides

		/// <summary>
		/// Writes every byte as two uppercase hex digits with no separators, so {0x0A, 0xFF}
		/// becomes "0AFF". An empty array gives an empty string and no error.
		/// </summary>
		public override Error Decode(out string decodedBytes)
		{
			Error error = null;

			decodedBytes = string.Empty;

			StringBuilder sb = new StringBuilder();

			try
			{
				if (_data == null)
				{
					error = new Error(null, ErrorLevel.Error, ErrorNumberType.ErrorApplicationLayerAsciiDecodingFailed,
						"Can't decode data as _data is null()", "");
				}
				else
				{
					for (int index = 0; index < _data.Length; index++)
					{
						sb.Append(String.Format("{0:X2}", _data[index]));
					}
				}

				decodedBytes = sb.ToString();
			}
			catch (Exception ex)
			{
				error = new Error(ex, ErrorLevel.Error, ErrorNumberType.ErrorApplicationLayerDecodingExceptionOccured,
				  "Exception decoding information in Decode()", "");
			}

			return error;
		}

		#endregion
	}

	#endregion

	#region ASCII decoder

	public class AsciiDecoder : DecoderBase
	{
		#region constructor

		public AsciiDecoder(byte[] data) : base(data) { }

		#endregion

		#region Decoder overrides

		/// <summary>
		/// The Decode method sets each byte in the _data array to be interpreted as an ASCII character.
		/// </summary>
		/// <param name="decodedBytes"></param>
		/// <returns></returns>
		public override Error Decode(out string decodedBytes)
		{
			Error error = null;

			decodedBytes = string.Empty;

			StringBuilder stringBuilder = new StringBuilder();

			try
			{
				if (_data == null)
				{
					error = new Error(null, ErrorLevel.Error, ErrorNumberType.ErrorApplicationLayerAsciiDecodingFailed,
						"Can't decode data as _data is null()", "");
				}
				else
				{
					for (int index = 0; index < _data.Length; index++)
					{
						// Casting a byte to char uses its value as a UTF-16 code unit, so 0x41
						// becomes 'A' and bytes above 0x7F become the Latin-1 characters of the
						// same value rather than failing.
						stringBuilder.Append(String.Format("{0}", (char)_data[index]));
					}
				}

				decodedBytes = stringBuilder.ToString();
			} 
			catch (Exception ex)
			{
				error = new Error(ex, ErrorLevel.Error, ErrorNumberType.ErrorApplicationLayerDecodingExceptionOccured,
				  "Exception decoding information in Decode()", "");
			}

			return error;
		}

		#endregion
	}

	#endregion

	#region Numeric decoder

	public class NumericDecoder : DecoderBase
	{
		#region constructor

		public NumericDecoder(byte[] data)
			: base(data)
		{
		}

		#endregion

		#region Decoder overrides

		/// <summary>
		/// Reads the bytes as one big-endian unsigned number and writes it in decimal. A two-byte
		/// array goes through a ushort and any other length goes through a uint.
		/// </summary>
		public override Error Decode(out string decodedBytes)
		{
			Error error = null;

			decodedBytes = string.Empty;

			ushort ushortValue = 0;
			uint uintValue = 0;

			try
			{
				if (_data == null)
				{
					error = new Error(null, ErrorLevel.Error, ErrorNumberType.ErrorApplicationLayerAsciiDecodingFailed,
						"Can't decode data as _data is null()", "");
				}
				else
				{
					// Example: {0x01, 0x02} gives 0x0102, which is written as "258".
					if (2 == _data.Length)
					{
						ushortValue = _data[0]; //Cast byte into ushort
						ushortValue <<= 8; //Shift bits to appropriate order
						ushortValue += _data[1];

						decodedBytes = String.Format("{0:d}", ushortValue);
					}
					else
					{
						// Each pass shifts the total left one byte and adds the next one, so
						// {0x01, 0x00, 0x00} gives 65536. An empty array gives "0", and with more
						// than four bytes the earlier ones are shifted out, so only the last four
						// count.
						for (int index = 0; index < _data.Length; index++)
						{
							uintValue <<= 8;                        //Shift current data 1 byte
							uintValue += _data[index];     //Add next byte to data
						}

						decodedBytes = String.Format("{0:d}", uintValue);
					}
				}
			}
			catch (Exception ex)
			{
				error = new Error(ex, ErrorLevel.Error, ErrorNumberType.ErrorApplicationLayerDecodingExceptionOccured,
				  "Exception decoding information in Decode()", "");
			}

			return error;
		}

		#endregion
	}

	#endregion

	#region Assigned String Decoder

	public class AssignedStringDecoder : DecoderBase
	{
		#region 

		string _dataString;
		
		#endregion

		#region constructor

		/// <summary>
		/// Keeps the string to split. No byte data goes to the base class, so _data plays no part
		/// here.
		/// </summary>
		public AssignedStringDecoder(string dataString)
		{
			_dataString = dataString;
		}

		#endregion

		#region Decoder overrides

		/// <summary>
		/// Decodes the original string which is delimited by a vertical bar "|" and splits them into a list
		/// of separated strings
		/// </summary>
		/// <param name="decodedStrings"></param>
		/// <returns></returns>
		public Error Decode(out List<string> decodedStrings)
		{
			Error error = null;

			decodedStrings = new List<string>();

			try
			{
				// Only a string with exactly one '|' passes: "A|B" gives ["A", "B"], while "A" or
				// "A|B|C" leaves the list empty and returns an error. A null string throws here
				// and comes back as an Error from the catch.
				string[] splitsStrings = _dataString.Split('|');
				if (splitsStrings.Length == 2)
				{
					decodedStrings.AddRange(splitsStrings);
				}
				else
				{
					error = new Error(new Exception("Error in AssignedStringDecoder: s.Length != 2"), ErrorLevel.Error, ErrorNumberType.ErrorApplicationLayerDecodingExceptionOccured,
						"Exception decoding information in Decode(out List<string> decodedStrings)", "s.Length needs to be 2");
				}
				
			}
			catch (Exception ex)
			{
				error = new Error(ex, ErrorLevel.Error, ErrorNumberType.ErrorApplicationLayerDecodingExceptionOccured,
				  "Exception decoding information in Decode()", "AssignedStringDecoder");
			}

			return error;
		}

		/// <summary>
		/// This decoder does not support the single-string form: it always returns an Error with
		/// empty output, so only the list overload yields results.
		/// </summary>
		public override Error Decode(out string decodedBytes)
		{

			decodedBytes = string.Empty;

			return new Error(new Exception("Method not implemented"), ErrorLevel.Error, ErrorNumberType.ErrorApplicationLayerDecodingExceptionOccured,
				  "Exception decoding information in Decode()", "");
		}

		#endregion
	}

	#endregion
}
