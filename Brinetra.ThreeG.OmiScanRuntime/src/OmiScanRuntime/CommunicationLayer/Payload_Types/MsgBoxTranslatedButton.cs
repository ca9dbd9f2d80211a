/*
 * Pairs a button type, fixed at construction, with its display text, which stays null until set.
 */
namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public class MsgBoxTranslatedButton
    {
        public MsgBoxTranslatedButton(ButtonType butType)
        {
            this.Type = butType;
        }

        public ButtonType Type { get; set; }

        public string Text { get; set; }
    }
}
