/*
 * Handles PUBLISHWORKORDER by asking the work order manager to publish the work order for the
 * testnumber parameter, then blocking until the manager raises WorkOrderPublishResult. The event
 * handler records the outcome in _hasSucceeded and _responseReceived and sets the ManualResetEvent
 * that GetResponse waits on, so the handler and GetResponse share these three fields.
 * SetWorkOrderManager moves the subscription to a new manager. When the manager reports no
 * connection, no publish is attempted and the reply is FAILED with the current state.
 */
using System.Threading;
using TorveDor;
using TorveDor.Data;
using TorveDor.IoT;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class PublishWorkOrderCommand : IXLARENCommand
    {
        private bool _hasSucceeded;
        private bool _responseReceived;
        /// <summary>
        /// Signalled by the publish result handler to release the wait in GetResponse.
        /// </summary>
        private readonly ManualResetEvent _mre;

        private string _workOrderTestNumberString = string.Empty;

        public PublishWorkOrderCommand()
        : base()
        {
            _mre = new ManualResetEvent(false);
            _workOrderManager.WorkOrderPublishResult += _workOrderManager_WorkOrderPublishResult;
        }

        /// <summary>
        /// Unsubscribes from the previous manager first, so its results no longer reach this
        /// command and a repeated call with the same manager does not add the handler twice.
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
        /// Stores the outcome before calling Set, so both fields are written by the time the wait
        /// in GetResponse returns.
        /// </summary>
        private void _workOrderManager_WorkOrderPublishResult(object sender, WorkOrderPublishResultEventArgs e)
        {
            _responseReceived = true;
            _hasSucceeded = e.Result;
            _mre.Set();
        }

        #region Overrides of IXLARENCommand

        public override string CommandString
        {
            get { return "PUBLISHWORKORDER"; }
        }

        public override string GetResponse()
        {
            var workOrder = _workOrderManager.GetWorkOrder(_workOrderTestNumberString);

            if (workOrder == null)
            {
                return "DATA: WORKORDERSTATUS: NOTFOUND RESULT: FAILED";
            }

            if (_workOrderManager.IsConnected())
            {
                // The flag and the event are cleared before each publish, so only the result of
                // this publish is reported.
                _responseReceived = false;
                _mre.Reset();

                _workOrderManager.PublishWorkOrder(_workOrderTestNumberString);

                // If the manager raised the result event during PublishWorkOrder itself, the flag
                // is already true and the wait is skipped. Otherwise this blocks with no time
                // limit until the handler runs.
                if (!_responseReceived)
                {
                    _mre.WaitOne();
                }

                if (_hasSucceeded)
                {
                    return string.Format("DATA: WORKORDERSTATUS: {0} RESULT: ACCEPTED", workOrder.GetState());
                }
                else
                {
                    return string.Format("DATA: WORKORDERSTATUS: {0} RESULT: FAILED", workOrder.GetState());

                }
            }
            else
            {
                return string.Format("DATA: WORKORDERSTATUS: {0} RESULT: FAILED", workOrder.GetState());
            }
        }

        #endregion

        #region Overrides of IXLARENCommand

        protected override void SetParameters()
        {
            if (!GetParameter("testnumber", ref _workOrderTestNumberString))
            {
                MissingParameters = true;
            }
        }

        #endregion
    }
}
