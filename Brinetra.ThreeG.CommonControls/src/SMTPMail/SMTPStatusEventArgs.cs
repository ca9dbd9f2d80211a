/*
 * Carries one SendStatusType to SMTPEmailHandler status subscribers, with a new instance for each
 * stage.
 */
using System;

namespace Brinetra.ThreeG.CommonControls.SMTPMail
{
    public class SMTPStatusEventArgs: EventArgs
    {
        private SendStatusType _mailStatus;

        public SendStatusType MailStatus
        {
            get { return _mailStatus; }
            set { _mailStatus = value; }
        }
    }
}
