/*
 * Handles RESETHEADLAMPTEST by clearing the headlamp test result of the work order named by the
 * testnumber parameter, the only parameter it reads. It replies ACCEPTED with the work order state
 * afterwards. It replies FAILED with NOTFOUND when there is no manager or work order, and FAILED
 * with EXCEPTION when the lookup or the clear throws.
 */
using System;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class ResetHeadlampTestCommand : IXLARENCommand
    {
        private string _workOrderTestNumberString = string.Empty;

        #region Overrides of IXLARENCommand

        public override string CommandString
        {
            get { return "RESETHEADLAMPTEST"; }
        }

        public override string GetResponse()
        {
            if (_workOrderManager == null)
            {
                return "DATA: WORKORDERSTATUS: NOTFOUND RESULT: FAILED";
            }

            try
            {
                var workOrder = _workOrderManager.GetWorkOrder(_workOrderTestNumberString);

                if (workOrder == null)
                {
                    return "DATA: WORKORDERSTATUS: NOTFOUND RESULT: FAILED";
                }

                workOrder.ClearHeadlampTestResult();

                // The state is read after clearing, so the reply reflects any change the clear
                // makes to it.
                return string.Format("DATA: WORKORDERSTATUS: {0} RESULT: ACCEPTED", workOrder.GetState());
            }
            catch (Exception)
            {
                return "DATA: WORKORDERSTATUS: EXCEPTION RESULT: FAILED";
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
