using Brinetra.ThreeG.Utilities;
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public enum OmiScanListType
    {
        Menu = 0,
        ECUList = 1,
        List = 2
    };

    /// <summary>
    /// Character codes for display glyphs. GoBack appears twice, as 0 and 4.
    /// </summary>
    public enum OmiScanExtendedCharSet {
		GoBack_0=0,
		Tick=1,
		LeftRightArrow=2,
		UpArrow=3,
		GoBack=4,
		Exclamation=5,
		UpDown=6,
		MenuArrow=7,
		DownArrow=8,

		LineFeed=0x10,

		Right=126,
		left=127,
		Degree=223,
		Ohm=244,
		BLANK=0xff
	};

    /// <summary>
    /// Icon bit flags. Busy is 0x80, while ScanToolIcon uses 0x40 for BUSY.
    /// </summary>
    [Flags]
    internal enum OmiScanIconCode {
		NoIcon = 0x00,
		GoBack = 0x01,
		Accept = 0x02,
		LeftRight = 0x0004,
		Up = 0x08,
		Down = 0x10,
		Explination = 0x20,
		Busy = 0x80
    };

    // Icon Combinations
    //		1 byte identifier
    //		1 byte Standard ASCII number of character used to display icon
    //		1 byte Y co-ordinate of the multi click key icons
    //		no byte Bit map of icon to match with the StandardErrorScreen list
    //		1 byte X co-ordinate of the multi click key icons
    //		paramX = X co-ordinate of the multi click key icons
    //		paramY = Y co-ordinate of the multi click key icons
    //		paramICON = Icons to be displayed
    internal enum OmiScanIconCombinationCode {
		/// <summary>
		/// Same combination codes as the matching ScanToolIcon members; keep the two in step.
		/// </summary>
		AnyKey = 0x0F,
		LEUD_ICON = 0x7F,
		REUD_ICON = 0x7E,
		EUED_ICON = 0x7D,
		LL_ICON = 0x7C,
		RR_ICON = 0x7B,
		TickUpDownLeftRightEscape = 0x7A
    };
}
