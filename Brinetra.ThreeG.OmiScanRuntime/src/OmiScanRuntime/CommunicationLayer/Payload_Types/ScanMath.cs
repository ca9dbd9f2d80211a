using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// Helper class for performing common math related operations
    /// </summary>
    public static class ScanMath
    {
        #region Properties
        /// <summary>
        /// Creates a map between characters that need to be translated for XML
        /// </summary>
        private static Dictionary<char, string> XMLFindValidCharacter
        {
            get { return _xmlReplacements; }
            set { _xmlReplacements = value; }
        }
        #endregion

        /// <summary>
        /// Given a list of bytes, return the 16bit variable contained.
        /// Lowest significant byte pass as parameter
        /// </summary>
        /// <param name="lstBytes">Source list</param>
        /// <param name="iLSBIndex">Lowest significant byte index</param>
        /// <returns>Resulting number</returns>
        public static int IntFrom2ScanBytes(List<byte> lstBytes, int iLSBIndex)
        {
            // Little-endian: bytes {0x34, 0x12} give 0x1234 = 4660.
            return (lstBytes[iLSBIndex] + (lstBytes[iLSBIndex + 1] * 256));
        }

        /// <summary>
        /// Extension method for list class. Given an index to a list of bytes, return a 16 bit number contined
        /// </summary>
        public static int GetInt16(this List<byte> p_lst, int p_iLSBIndex)
        {
            return (p_lst[p_iLSBIndex] + (p_lst[p_iLSBIndex + 1] * 256));
        }

        /// <summary>
        /// Given a list of bytes, return the 32bit variable contained.
        /// Lowest significant byte pass as parameter
        /// </summary>
        /// <param name="lstBytes">Source list</param>
        /// <param name="iLSBIndex">Lowest significant byte index</param>
        /// <returns>Resulting number</returns>
        public static UInt32 IntFrom4ScanBytes(List<byte> lstBytes, int iLSBIndex)
        {
            // A null list returns 0 and does not throw.
            UInt32 iReturnValue = 0;
            if (lstBytes != null)
            {
                iReturnValue = lstBytes[iLSBIndex];
                iReturnValue += (UInt32)(lstBytes[iLSBIndex + 1] * 256);
                iReturnValue += (UInt32)(lstBytes[iLSBIndex + 2] * (256 * 256));
                // The int product is cast to UInt32, so a top byte of 0x80 or more still gives the
                // right unsigned value, e.g. 0xFF gives 0xFF000000.
                iReturnValue += (UInt32)(lstBytes[iLSBIndex + 3] * (256 * 256 * 256));
            }
            
            return iReturnValue;
        }

        /// <summary>
        /// Using a list of bytes, return a string with all the
        /// characters up to the next null character (0x00 or '\0')
        /// found.
        /// </summary>
        /// <param name="lstBytes">The source list</param>
        /// <param name="iStartPos">The starting position of the string</param>
        /// <param name="iEndPos">the position of the first char after the zero termination is found</param>
        /// <returns>the string</returns>
        public static string stringFromZeroTermBytes(List<byte> lstBytes, int iStartPos, out int iEndPos)
        {
            StringBuilder sbReturnString = new StringBuilder();

            // iEndPos ends one past the zero byte. If no zero is found it equals Count, and an
            // empty range leaves it at iStartPos.
            iEndPos = iStartPos;

            for (int index = iStartPos; index < lstBytes.Count; index++)
            {
                iEndPos++;
                byte b = lstBytes[index];

                if (b == 0)
                {
                    break;
                }
                else
                {
                    // Each byte becomes the char with the same code (0 to 255); no text encoding
                    // is applied.
                    sbReturnString.Append(Convert.ToChar(b));
                }
            }

            return (sbReturnString.ToString());
        }

        /// <summary>
        /// Using a list of bytes, return a string with all the
        /// characters up to the next null character (0x00 or '\0')
        /// found.
        /// </summary>
        /// <param name="lstBytes">The source list</param>
        /// <param name="iStartPos">The starting position of the string</param>
        /// <param name="iEndPos">the position of the first char after the zero termination is found</param>
        /// <returns>the string</returns>
        public static string stringXMLSafeFromZeroTermBytes(List<byte> lstBytes, int iStartPos, out int iEndPos)
        {
            // Escaping happens after the read, so iEndPos still refers to raw byte positions.
            return EncodeXMLString(stringFromZeroTermBytes(lstBytes, iStartPos, out iEndPos));
        }

        public static string EncodeXMLString(string p_Str)
        {
            StringBuilder returnValue = new StringBuilder();

            foreach( char c in p_Str)
            {
                // Only the characters in _xmlReplacements are escaped; all others pass through
                // unchanged, control characters too.
                if (ScanMath.XMLFindValidCharacter.ContainsKey(c))
                {
                    returnValue.Append(ScanMath.XMLFindValidCharacter[c]);
                }
                else
                {
                    returnValue.Append(c);
                }
            }
            return returnValue.ToString();
        }

        /// <summary>
        /// Using a list of bytes, return a string with all the
        /// characters up to the next null character (0x00 or '\0')
        /// found.
        /// </summary>
        /// <param name="lstBytes">The source list</param>
        /// <param name="iStartPos">The starting position of the string</param>
        /// <param name="iEndPos">the position of the first char after the zero termination is found</param>
        /// <param name="bTrim">True if the returned string should be trimmed of whitespaces</param>
        /// <returns>the string</returns>
        public static string stringFromZeroTermBytes(List<byte> lstBytes, int iStartPos, out int iEndPos, bool bTrim)
        {
            string sTmp = stringFromZeroTermBytes(lstBytes, iStartPos, out iEndPos);
            // Empty results skip the trim; null never comes back from the overload above.
            if (bTrim && string.IsNullOrEmpty(sTmp) == false)
            {
                //remove leading and trailing white spaces
                sTmp = sTmp.Trim();
            }
            return sTmp;
        }

        public static void Int16IntoListByte(this List<byte> lstBytes, int i2Add)
        {
            lstBytes.Add((byte)(i2Add & 0xFF));
            // Only the low 16 bits are written, low byte first; higher bits are dropped.
            lstBytes.Add((byte)((i2Add & 0xFF00) >> 8));
         }

        public static void AddInt16(this List<byte> p_lst, int p_i2Add)
        {
            p_lst.Add((byte)(p_i2Add & 0xFF));
            p_lst.Add((byte)((p_i2Add & 0xFF00) >> 8));
        }

        /// <summary>
        /// Adds a 32 bit value into a List of bytes
        /// </summary>
        /// <param name="lstBytes">List of bytes to modify</param>
        /// <param name="i2Add">32 bit value to convert into bytes</param>
        public static void UInt32IntoListByte(List<byte> lstBytes, UInt32 i2Add)
        {
            // Splits the value into two 16-bit halves, low half first, so the four bytes come out
            // little-endian: 0x11223344 gives 44 33 22 11.
            int iTmp = (int)(i2Add & 0xFFFF);
            int iTmp2 = (int)((i2Add & 0xFFFF0000) >> 16);

            Int16IntoListByte(lstBytes, iTmp);
            Int16IntoListByte(lstBytes, iTmp2);
        }

        /// <summary>
        /// Converts a Uint32 to a list of 2 bytes
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>List of 2 bytes</returns>
        public static List<byte> Uint16ToListBytes(this uint value)
        {
            // Bits above 16 are dropped: 0x12345 gives {0x45, 0x23}.
            return new List<byte>() { (byte)(value & 0xFF), (byte)((value & 0xFF00) >> 8) };
        }

        //Convert int to Int packed BCD
        public static int IntToIntBCD(int decimalValue)
        {
            // Each decimal digit fills one nibble: 1234 gives 0x1234 = 4660. Zero and negative
            // input give 0.
            int BCD = 0;
            int shift = 1;

            while (decimalValue > 0)
            {
                BCD += (decimalValue % 10) * shift;
                decimalValue /= 10; 
                shift *= 0x10;
            }

            return BCD;
        }

        /// <summary>
        /// Converts a string to a list of bytes
        /// </summary>
        /// <param name="sInput">String to convert</param>
        /// <param name="bAddZero">True to add a zero at the end</param>
        /// <returns>List of bytes</returns>
        public static List<byte> StringToListOfBytes(string sInput, bool bAddZero)
        {
            List<byte> lstReturnValue = new List<byte>();
            if (string.IsNullOrEmpty(sInput) == false)
            {
                foreach (char c in sInput)
                {
                    // The cast keeps only the low 8 bits of each char, so chars above 0xFF lose
                    // their upper byte.
                    lstReturnValue.Add( (byte)c);
                }
            }

            if(bAddZero)
            {
                lstReturnValue.Add( (byte)0);

            }
            return lstReturnValue;
        }

        /// <summary>
        /// Takes a List of bytes and returns the equivalent hex representation
        /// </summary>
        /// <param name="lstBytes">List of bytes</param>
        /// <returns>The hex represetation of bytes and returns an empty string is the list was null.</returns>
        public static string BytesAsString(this List<byte> lstBytes)
        {
            if (null == lstBytes)
            {
                return string.Empty;    
            }

            return BytesAsString(lstBytes.ToArray());
        }

        /// <summary>
        /// Take an array of bytes and return the equivalent hex representation
        /// </summary>
        /// <param name="p_aBytes">Array of bytes</param>
        /// <returns>Hexa representation of bytes. Returns an empty string if the array was null or empty.</returns>
        public static string BytesAsString(byte[] p_aBytes)
        {
            string sHexaString = string.Empty;      //default, instead of null

            if (null != p_aBytes)
            {
                //ToString() with a dash separator over the bytes array, we get back the hex values.
                sHexaString = BitConverter.ToString(p_aBytes).Replace("-", " ");
            }

            return sHexaString;
        }

        /// <summary>
        /// Takes a List of bytes and returns the equivalent ASCII representation
        /// </summary>
        /// <param name="p_lstBytes">List of bytes</param>
        public static string BytesAsASCIIString(List<byte> p_lstBytes)
        {
            StringBuilder value = new StringBuilder();

            foreach (byte b in p_lstBytes)
            {
                value.Append((char)b);
            }

            return value.ToString();
        }

        /// <summary>
        /// Converts a string with hexadecimal values separated with space comma into a list of bytes
        /// </summary>
        /// <param name="p_sIn">String to convert</param>
        /// <returns>List of bytes</returns>
        public static List<byte> StringWithSpacesAsBytes(string p_sIn)
        {
            List<byte> lstReturn = new List<byte>();
            // The input must be single-space separated hex pairs; a double space or a trailing
            // space yields an empty token and byte.Parse throws.
            string[] split = p_sIn.Split(new char[] { ' ' });
            foreach (string strVal in split)
            {
                lstReturn.Add(byte.Parse(strVal, NumberStyles.HexNumber));
            }
            return lstReturn;
        }

        /// <summary>
        /// Extension method for List, converting it to a string
        /// </summary>
        public static string ToChars(this List<byte> p_lst)
        {
            StringBuilder _sb = new StringBuilder();
           
            foreach (byte b in p_lst)
            {
                _sb.Append(Convert.ToChar(b, CultureInfo.InvariantCulture));
            }

            return _sb.ToString();
        }

        /// <summary>
        /// Extension method for List, converting to a string from the particular start position to the end
        /// </summary>
        /// <param name="p_iStartPos">Index from which to start</param>
        public static string ToChars(this List<byte> p_lst, int p_iStartPos)
        {
            StringBuilder _sb = new StringBuilder();

                for (int i = p_iStartPos; i < p_lst.Count; i++)
                {
                    _sb.Append(Convert.ToChar(p_lst[i], CultureInfo.InvariantCulture));
                }
            
            return _sb.ToString();
        }

        public static string List2String(List<byte> p_lst)
        {
            StringBuilder _sb = new StringBuilder();
            
            foreach (byte b in p_lst)
            {
                _sb.Append(Convert.ToChar(b, CultureInfo.InvariantCulture));
            }

            return _sb.ToString();
        }

        public static string List2String(List<byte> p_lst, int p_iStartPos)
        {
            return List2String(p_lst, p_iStartPos, false);
        }

        public static string List2String(List<byte> p_lst, int p_iStartPos, bool trim)
        {
            StringBuilder _sb = new StringBuilder();

            for (int i = p_iStartPos; i < p_lst.Count; i++)
            {
                _sb.Append(Convert.ToChar(p_lst[i], CultureInfo.InvariantCulture));
            }

            if (trim)
            {
                return _sb.ToString().Trim();
            }
            else
            {
                return _sb.ToString();
            }
        }

        /// <summary>
        /// Given a string, removes all non-ascii characters.
        /// </summary>
        /// <param name="sIn">String to convert</param>
        /// <returns>
        /// The new string without the non-ascii characters
        /// </returns>
        public static string ConvertOrRemoveCharactersForXML(string sIn)
        {
            // Passing 0x20, which already falls in the printable range, means nothing extra is
            // allowed.
            return ConvertOrRemoveCharactersForXML(sIn, (byte)0x20);
        }

        public static string ConvertOrRemoveCharactersForXML(string sIn, byte allowedValue)
        {
            StringBuilder sb = new StringBuilder();

            foreach (char b in sIn)
            {
                // The cast keeps only the low byte, so a char above 0xFF is tested by that byte
                // alone.
                int iTmp = (byte)b;
                // Keeps printable ASCII 0x20 to 0x7E plus the one allowed value and drops
                // everything else; kept characters are XML-escaped.
                if (iTmp > 0x1F && iTmp < 0x7F || iTmp == allowedValue)
                {
                    if (ScanMath.XMLFindValidCharacter.ContainsKey(b))
                    {
                        sb.Append(ScanMath.XMLFindValidCharacter[b]);
                    }
                    else
                    {
                        sb.Append(b);
                    }
                }
            }

            return sb.ToString();
        }

        public static int Checksum(this List<byte> p_lst, int p_iLength)
        {
            int iCheckSum = 0;

            // A plain sum of the first p_iLength bytes with no wrap to a byte: {0xFF, 0x02} gives
            // 257.
            for (int i = 0; i < p_iLength; i++)
            {
                iCheckSum += p_lst[i];
            }

            return iCheckSum;
        }

        /// <summary>
        /// Given a char, is this really a number?
        /// </summary>
        /// <param name="p_chr">The char</param>
        /// <returns>True, if it is an integer</returns>
        public static bool IsNumeric(this char p_chr)
        {
            // Signs and a decimal point count as numeric, so '-', '+' and '.' return true on their
            // own.
            return (Char.IsNumber(p_chr) || p_chr == '-' || p_chr == '.' || p_chr == '+');
        }

        public static void AddByte_Pos(this List<byte> p_lst, byte p_Value, ref int r_iPos)
        {
            p_lst.Add(p_Value);
            // r_iPos counts the bytes added so callers can track the write offset.
            r_iPos++;
        }

        public static void AddInt16_Pos(this List<byte> p_lst, Int32 p_Value, ref int r_iPos)
        {
            p_lst.AddInt16(p_Value);
            r_iPos += 2;
        }

        public static void AddInt32_Pos(this List<byte> p_lst, UInt32 p_Value, ref int r_iPos)
        {
            UInt32IntoListByte(p_lst, p_Value);
            r_iPos += 4;
        }

        /// <summary>
        /// Besides the five standard XML entities, '/' and '$' are also escaped as numeric
        /// references.
        /// </summary>
        private static Dictionary<char, string> _xmlReplacements = new Dictionary<char, string>
        {
            {'&', "&amp;"},
            {'<', "&lt;"},
            {'>', "&gt;"},
            {'"', "&quot;"},
            {'\'', "&apos;"},
            {'/', "&#47;" },
            {'$', "&#36;" }
        };

    }

}
