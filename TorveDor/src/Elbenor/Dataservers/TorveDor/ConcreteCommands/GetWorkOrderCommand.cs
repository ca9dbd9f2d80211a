/*
 * Handles GETWORKORDER by looking up the work order for the testnumber parameter, its only
 * parameter. It replies with one DATA line of labelled fields: status, site number, vehicle make,
 * model, VRM, VIN, fuel type, first registration date, class and test number. When there is no
 * manager, no matching work order, or an exception, AppendEmptyResponse writes the labels with no
 * values after a NOTFOUND or EXCEPTION status.
 */
using System;
using System.Text;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class GetWorkOrderCommand : IXLARENCommand
    {
        private string _workOrderTestNumberString = string.Empty;

        #region Overrides of IXLARENCommand

        public override string CommandString
        {
            get { return "GETWORKORDER"; }
        }

        public override string GetResponse()
        {
            // Every reply starts with the "DATA: " prefix, and all field appends and the helper
            // add to this one builder.
            StringBuilder str = new StringBuilder("DATA: ");

            if (_workOrderManager == null)
            {
                AppendEmptyResponse(str, "NOTFOUND");
                return str.ToString();
            }

            try
            {
                var workOrder = _workOrderManager.GetWorkOrder(_workOrderTestNumberString);

                if (workOrder == null)
                {
                    AppendEmptyResponse(str, "NOTFOUND");
                    return str.ToString();
                }

                // Fields go in a fixed order, with each later label preceded by a space. The
                // vehicle is fetched from the work order again for each of its fields.
                str.Append(string.Format("WORKORDERSTATUS: {0}", workOrder.GetState()));
                str.Append(" SITENUMBER: " + workOrder.GetSiteNumber());
                str.Append(" MAKE: " + workOrder.GetVehicle().GetMake());
                str.Append(" MODEL: " + workOrder.GetVehicle().GetModel());
                str.Append(" VRM: " + workOrder.GetVehicle().GetVRM());
                str.Append(" VIN: " + workOrder.GetVehicle().GetVIN());
                str.Append(string.Format(" FUELTYPE: {0}", workOrder.GetVehicle().GetFuelType()));
                str.Append(" FIRSTREGISTRATIONDATE: " + workOrder.GetVehicle().GetFirstRegistrationDate());
                str.Append(" CLASS: " + workOrder.GetVehicle().GetVehicleClass());
                str.Append(" TESTNUMBER: " + workOrder.GetTestNumber());
                return str.ToString();
            }
            catch (Exception)
            {
                AppendEmptyResponse(str, "EXCEPTION");
                return str.ToString();
            }
        }

        /// <summary>
        /// Writes the status followed by every label with no value. For example, status NOTFOUND
        /// gives "WORKORDERSTATUS: NOTFOUND SITENUMBER: MAKE: MODEL: VRM: VIN: FUELTYPE:
        /// FIRSTREGISTRATIONDATE: CLASS: TESTNUMBER: " after the prefix. The labels keep the order
        /// of the full reply.
        /// </summary>
        private void AppendEmptyResponse(StringBuilder str, string status)
        {
            str.Append("WORKORDERSTATUS: ");
            str.Append(status);
            str.Append(" SITENUMBER: ");
            str.Append("MAKE: ");
            str.Append("MODEL: ");
            str.Append("VRM: ");
            str.Append("VIN: ");
            str.Append("FUELTYPE: ");
            str.Append("FIRSTREGISTRATIONDATE: ");
            str.Append("CLASS: ");
            str.Append("TESTNUMBER: ");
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
