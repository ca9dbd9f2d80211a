/*
 * Handles the PUBLISHWORKORDER text command: it reads a test number, looks up that work order,
 * asks the work-order manager to publish it, and waits until the manager reports the result
 * through its WorkOrderPublishResult event. The event handler stores the outcome and signals a
 * ManualResetEvent that GetResponse is blocked on. SetParameters has to fill in the test number
 * before GetResponse runs.
 */
using System.Threading;
using TorveDor.Data;
using TorveDor.IoT;

namespace TorveDor.ConcreteCommands
{
    public class PublishWorkOrderCommand : global::Elbenor.Dataservers.TorveDor.IXLARENCommand
    {
        /// <summary>
        /// Outcome of the latest publish, written by the event handler and read by GetResponse once
        /// the wait ends.
        /// </summary>
        private bool _hasSucceeded = false;
        private bool _responseRecieved;
        private ManualResetEvent mre;
        private string _workOrderTestNumberString = string.Empty;
        public PublishWorkOrderCommand() : base()
        {
            mre = new ManualResetEvent(false);
            _workOrderManager.WorkOrderPublishResult += _workOrderManager_WorkOrderPublishResult;
        }

        /// <summary>
        /// Moves the result subscription from the old manager to the new one, so events from a
        /// replaced manager can no longer change the outcome or release a wait.
        /// </summary>
        public override void SetWorkOrderManager(IWorkOrderManager workOrderManager)
        {
            if (_workOrderManager != null)
            {
                _workOrderManager.WorkOrderPublishResult -= _workOrderManager_WorkOrderPublishResult;
            }
            _workOrderManager = workOrderManager;
            _workOrderManager.WorkOrderPublishResult += _workOrderManager_WorkOrderPublishResult;
        }

        /// <summary>
        /// Sets the flag before signalling, so GetResponse can skip the wait if the result arrives
        /// during the PublishWorkOrder call.
        /// </summary>
        private void _workOrderManager_WorkOrderPublishResult(object sender, WorkOrderPublishResultEventArgs e)
        {
            _responseRecieved = true;
            _hasSucceeded = e.Result;
            mre.Set();
        }

        public override string CommandString => "PUBLISHWORKORDER";

        public override string GetResponse()
        {
            var wo = _workOrderManager.GetWorkOrder(_workOrderTestNumberString);
            if (wo == null)
            {
                // An unknown test number is reported without attempting a publish.
                return "DATA: WORKORDERSTATUS: NOTFOUND RESULT: FAILED";
            }

            if (_workOrderManager.IsConnected())
            {
                // The flag is cleared before each publish, so the event is reset and waited on
                // and each publish reports its own outcome.
                _responseRecieved = false;
                if (!_responseRecieved)
                {
                    mre.Reset();
                }
                _workOrderManager.PublishWorkOrder(_workOrderTestNumberString);
                if (!_responseRecieved)
                {
                    // Blocks with no timeout until the manager raises the result event.
                    mre.WaitOne();
                }
                if (_hasSucceeded)
                {
                    return "DATA: WORKORDERSTATUS: " + wo.GetState() + " RESULT: ACCEPTED";
                }
                return "DATA: WORKORDERSTATUS: " + wo.GetState() + " RESULT: FAILED";
            }
            else
            {
                // When disconnected no publish is attempted, but the order's current state is
                // still reported.
                return "DATA: WORKORDERSTATUS: " + wo.GetState() + " RESULT: FAILED";
            }
        }

        protected override void SetParameters()
        {
            // If testnumber is absent, the field keeps its previous value and MissingParameters is
            // set.
            if (!GetParameter("testnumber", ref _workOrderTestNumberString))
            {
                MissingParameters = true;
            }
        }
    }
}
