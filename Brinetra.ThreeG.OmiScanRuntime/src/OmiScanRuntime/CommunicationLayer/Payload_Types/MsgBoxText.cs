/*
 * Holds message-box text with its string format. The parameterless constructor gives plain ASCII
 * text with LookUpId at int.MaxValue. The id constructor marks the text as LangId and keeps the
 * lookup id. Text starts empty either way.
 */
namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public class MsgBoxText
    {
        public MsgBoxText()
        {
            this.Text = string.Empty;
            this.StringFormat = SELLATIXInputBox.enuStringFormats.ASCII;
            this.LookUpId = int.MaxValue;
        }

        public MsgBoxText(int iLookUpId)
        {
            this.Text = string.Empty;
            this.StringFormat = SELLATIXInputBox.enuStringFormats.LangId;
            this.LookUpId = iLookUpId;
        }

        public SELLATIXInputBox.enuStringFormats StringFormat { get; set; }

        public int LookUpId { get; set; }

        public string Text { get; set; }
    }
}
