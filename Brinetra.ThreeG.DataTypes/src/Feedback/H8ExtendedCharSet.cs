/*
 * Names character codes, each fitting in one byte, from 0 to 255.
 */
namespace Brinetra.ThreeG.DataTypes.Feedback
{
    public enum H8ExtendedCharSet
    {
        GoBack_0 = 0,
        Tick,
        LeftRightArrow,
        UpArrow,
        GoBack,
        Exclamation,
        UpDown,
        MenuArrow,
        DownArrow,
        LineFeed = 16,
        Right = 126,
        /// <summary>
        /// Unnumbered, so it takes 127, one above Right.
        /// </summary>
        left,
        Degree = 223,
        Ohm = 244,
        BLANK = 255
    }
}
