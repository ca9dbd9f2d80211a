/*
 * Byte-sized status values that track a mail send through its stages.
 */
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.SMTPMail
{
    public enum SendStatusType : byte
    {
        Idle = 0,
        /// <summary>
        /// Each stage's failure value is numbered one above its success value.
        /// </summary>
        Initialised = 1,
        InitialiseFailed = 2,
        Configured = 3,
        ConfigurationFailed = 4,
        Sent = 5,
        SendingFailed = 6,
    }
}
