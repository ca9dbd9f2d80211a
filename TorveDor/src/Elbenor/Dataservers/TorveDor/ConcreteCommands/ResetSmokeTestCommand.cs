/*
 * Clears the emissions test result of the work order named by the testnumber parameter.
 * SetParameters needs only that number. GetResponse looks up the work order, calls
 * ClearEmissionsTestResult and replies with the work order state and ACCEPTED, or with NOTFOUND or
 * EXCEPTION and FAILED.
 */
using System;
using TorveDor.Data;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class ResetSmokeTestCommand : IXLARENCommand
    {
        public override string CommandString
        {
            get
            {
                return "RESETSMOKETEST";
            }
        }

        public override string GetResponse()
        {

            if (_workOrderManager != null)
            {
                
                try
                {
                    // find the workorder by testnumber (guid is stored as string hence this is OK)
                    IWorkOrder workOrder = _workOrderManager.GetWorkOrder(_workOrderTestNumberString);

                    if (workOrder != null)
                    {
                        // No check for an existing result is made first, so the command is
                        // accepted whenever the work order itself is found.
                        workOrder.ClearEmissionsTestResult();

                        return "DATA: WORKORDERSTATUS: " + workOrder.GetState() + " RESULT: ACCEPTED";
                    }
                    else
                    {
                        //not found or wrong workorder type
                        return "DATA: WORKORDERSTATUS: " + "NOTFOUND" + " RESULT: FAILED";

                    }
                }
                catch (Exception)
                {
                    return "DATA: WORKORDERSTATUS: " + "EXCEPTION" + " RESULT: FAILED";
                }
            }
            // Reached only when no work order manager is set.
            return "DATA: WORKORDERSTATUS: NOTFOUND RESULT: FAILED";
        }

        protected override void SetParameters()
        {
            if (!GetParameter("testnumber", ref _workOrderTestNumberString))
            {
                MissingParameters = true;
            }
        }

        private string _workOrderTestNumberString = string.Empty;
    }
}
