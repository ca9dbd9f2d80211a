using System;

namespace Brinetra.ThreeG.DataTypes.Errors
{
    /// <summary>
    /// Carries an error to the handlers of an error event.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(ErrorEventData errorEventData)
        {
            ErrorEventData = errorEventData;
        }

        public ErrorEventData ErrorEventData { get; set; }
        public bool SMTPEmailEnabled { get; set; }
    }
}
