/*
 * Lists the test numbers of available work orders as one DATA line, with the numbers joined by a
 * pipe. SetParameters checks the optional workordertype filter, and GetResponse uses the filtered
 * query only when that filter is not empty.
 */
using TorveDor.Data;
using System;
using System.Collections.Generic;
using System.Text;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class WorkOrderConfigCommand : IXLARENCommand
    {
        public override string CommandString
        {
            get
            {
                return "WORKORDERCONFIG";
            }
        }

        public override string GetResponse()
        {
            StringBuilder response = new StringBuilder();
            response.Append("DATA: ");
            
            try
            {
                List<IWorkOrder> workorders;

                if(string.IsNullOrEmpty(_workorderType))
                {
                    workorders = _workOrderManager.GetAvailableWorkOrders();
                }
                else
                {
                    workorders = _workOrderManager.GetAvailableWorkOrdersByFuelType(_workorderType);
                }
                
                
                // Example: three orders with test numbers A, B and C give DATA: A|B|C, while no
                // orders or a null list give DATA: alone.
                if (workorders != null && workorders.Count > 0)
                {
                    for (int i = 0; i < workorders.Count; i++)
                    {
                        response.Append(workorders[i].GetTestNumber());
                        if (i < workorders.Count - 1)
                        {
                            response.Append("|");
                        }
                    }                 
                }
            }
            catch (Exception)
            {
            }                

            // Exceptions are swallowed, so the reply holds whatever was appended before the
            // failure, at least DATA: .
            return response.ToString();
        }

        protected override void SetParameters()
        {
            // WorkOrder type param is not mandatory
            if (GetParameter("workordertype", ref _workorderType))
            {
                // A workordertype that is sent but empty or rejected by IsValidWorkOrderType is an
                // error; leaving it out means no filter is applied.
                if (string.IsNullOrEmpty(_workorderType) || !WorkOrderManager.IsValidWorkOrderType(_workorderType))
                {
                    ParameterError = true;
                }
            }
        }

        private string _workorderType = string.Empty;
    }
}
