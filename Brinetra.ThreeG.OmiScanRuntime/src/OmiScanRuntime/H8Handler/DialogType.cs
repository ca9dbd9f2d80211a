/*
 * Dialog kinds numbered 0 to 7 in sequence, from Standard through InputBox.
 */
using System;


namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public enum DialogType{
        Standard = 0x00,
        Progress = 0x01,
        DataTable = 0x02,
        Close = 0x03,
        Screen = 0x04,
		EOBDSystemControl = 0x05,
		MultiLanguage = 0x06,
		InputBox = 0x07
    };
}
