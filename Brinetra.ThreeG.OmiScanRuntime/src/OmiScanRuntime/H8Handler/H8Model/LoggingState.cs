/*
 * Handles log upload. The session is initialised first, then the code jumps to the LoggingAppId
 * menu entry with an end point of 100. Entering the state sets the position to InLogging, and
 * leaving it does nothing.
 */
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    [SupportedOperations(H8Operations.LogsUpload)]
    class LoggingState : H8StateBase, IH8State
    {
        public LoggingState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
            H8CurrentPosition = H8Position.InLogging;
        }

        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.LogsUpload:
                    _omiScanSession.InitialiseSession();
                    // A LoggingAppId of zero or less skips the jump, so only the session
                    // initialisation happens.
                    int uploadMenuOptionIndex = LoggingAppId;
                    if (uploadMenuOptionIndex > 0)
                    {
                        MenuJump(uploadMenuOptionIndex, 100);
                    }
                    break;
            }
        }

        private void MenuJump(int appId, int endPoint)
        {
            _omiScanSession.MenuJump(appId, endPoint);
        }

        protected override void ExitState()
        {

        }

        public void InitialiseSession()
        {
            _omiScanSession.InitialiseSession();
        }
    }
}
