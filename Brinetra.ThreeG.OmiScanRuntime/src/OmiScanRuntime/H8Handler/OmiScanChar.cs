/*
 * Represents one screen character with its position, recording at construction whether its code
 * matches a value defined in OmiScanExtendedCharSet. The one-argument constructor places the
 * character at 0, 0.
 */
using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class OmiScanChar
    {
        private bool _isExtenededChar;
        private OmiScanExtendedCharSet _extendedChar;
        private int _x;
        private int _y;

        public char Value { get; set; }
        public bool IsExtended { get { return _isExtenededChar; } }
        public OmiScanExtendedCharSet ExtendedChar { get { return _extendedChar; } }
        public int X { get { return _x; } }
        public int Y { get { return _y; } }

        public OmiScanChar(char value)
            : this(value, 0, 0)
        {
        }
        public OmiScanChar(char p_value, int xPos, int yPos)
        {
            Value = p_value;
            _isExtenededChar = IsExtendedChar(p_value,out _extendedChar);
            _x = xPos;
            _y = yPos;
        }

        public static bool IsExtendedChar(char value, out OmiScanExtendedCharSet extChar)
        {
            bool result = false;
            try
            {
                if (Enum.IsDefined(typeof(OmiScanExtendedCharSet), Convert.ToInt32(value)))
                {
                    result =  true;
                }
            }
            catch
            {
                result = false;
            }

            // The cast runs even when the code is undefined, so extChar always holds the raw code
            // and callers must check the return value; IsExtended and ExtendedChar are fixed at
            // construction, so a later change to Value does not update them.
            extChar = (OmiScanExtendedCharSet)value;

            return result;
        }

    }
}
