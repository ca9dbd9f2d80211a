/*
 * Carries a SystemConfigurationModel mail state, which the composite model re-raises through
 * _updateMailSending with itself as the sender.
 */
using System;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    public class MailStateEventArgs : EventArgs
    {
        private SystemConfigurationModel.MailState _mailState;

        public MailStateEventArgs(SystemConfigurationModel.MailState state)
        {
            _mailState = state;
        }

        public SystemConfigurationModel.MailState MailState
        {
            get { return _mailState; }
            set { _mailState = value; }
        }
    }
}
