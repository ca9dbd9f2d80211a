/*
 * Handles EMISSIONSTESTRESULT. SetParameters reads and validates the request parameters into the
 * string fields, and GetResponse uses them to fill the emissions test result held by the work
 * order named by testnumber. The submitted make, model and VRM act as a check against the stored
 * vehicle, and the result is written only when all three match. Validation of fuel type, test
 * results and limits is done by static checks on EmissionsTestResult. Failures are reported
 * through the base class flags MissingParameters and ParameterError. Every reply is a single DATA
 * line carrying a work order status and a result word.
 */
using System;
using TorveDor.Data;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class EmissionTestResultCommand : IXLARENCommand
    {
        /// <summary>
        /// These fields are filled from the request by SetParameters and written out by
        /// GetResponse. Each starts as an empty string except _engineSize, which starts null.
        /// </summary>
        private string _workOrderTestNumberString = string.Empty;
        private string _startDateTime = string.Empty;
        private string _vehicleFuelType = string.Empty;
        private string _engineTempMinLimit = string.Empty;
        private string _engineTempValue = string.Empty;
        private string _engineTempTestResult = string.Empty;
        private string _limitsUsed = string.Empty;
        private string _overallTestResult = string.Empty;
        private string _vehicleMake = string.Empty;
        private string _vehicleModel = string.Empty;
        private string _vrm = string.Empty;
        private string _odo = string.Empty;
        private string _engineSize;

        #region Overrides of IXLARENCommand

        public override string CommandString
        {
            get { return "EMISSIONSTESTRESULT"; }
        }

        public override string GetResponse()
        {
            // Without a manager there is nothing to look up, so the reply is the same
            // NOTFOUND/FAILED line as for an unknown test number.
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

                // All three vehicle fields must match the work order's values, ignoring case. For
                // example, make "ford" matches a stored "FORD". A mismatch in any one of them
                // rejects the whole result.
                if (string.Compare(_vehicleMake, workOrder.GetVehicleMake(), StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(_vehicleModel, workOrder.GetVehicleModel(), StringComparison.OrdinalIgnoreCase) == 0 && 
                    string.Compare(_vrm, workOrder.GetVehicleVRM(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The setters run in order against the work order's existing result object. If
                    // one throws, the values set before it are not undone here, and the catch
                    // below still reports FAILED.
                    IEmissionsTestResult testResult = workOrder.GetEmissionTestResult();

                    testResult.SetStartDateTime(_startDateTime);
                    testResult.SetVehicleOdometerReading(_odo);
                    testResult.SetVehicleMake(_vehicleMake);
                    testResult.SetVehicleModel(_vehicleModel);
                    testResult.SetVehicleVRM(_vrm);
                    testResult.SetVehicleEngineSize(_engineSize);
                    // Fuel type, engine temperature result, limits and overall result are stored
                    // upper-cased, so a request value such as "pass" is held as "PASS". The other
                    // fields are stored as sent.
                    testResult.SetFuelType(_vehicleFuelType.ToUpper());
                    testResult.SetEngineTempMinLimit(_engineTempMinLimit);
                    testResult.SetEngineTempValue(_engineTempValue);
                    testResult.SetEngineTempTestResult(_engineTempTestResult.ToUpper());
                    testResult.SetLimitsUsed(_limitsUsed.ToUpper());
                    testResult.SetOverallTestResult(_overallTestResult.ToUpper());

                    return string.Format("DATA: WORKORDERSTATUS: {0} RESULT: ACCEPTED", workOrder.GetState());
                }
                else
                {
                    // The status in this reply is always NEW, whatever the work order's actual
                    // state is.
                    return "DATA: WORKORDERSTATUS: NEW RESULT: INVALID";
                }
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
            // Without a test number no other parameter is read, so MissingParameters is the only
            // flag set.
            if (!GetParameter("testnumber", ref _workOrderTestNumberString))
            {
                MissingParameters = true;
            }

            if (!MissingParameters)
            {
                if (!GetParameter("fuelType", ref _vehicleFuelType))
                {
                    MissingParameters = true;
                }
                else
                {
                    // An invalid fuel type sets ParameterError and returns at once, so the
                    // parameters after it are never read and keep their starting values.
                    if (!EmissionsTestResult.IsValidFuelType(_vehicleFuelType))
                    {
                        ParameterError = true;
                        return;
                    }
                }

                // A missing start time is flagged but reading continues, unlike the validation
                // failures, which stop at once.
                if (!GetParameter("startdatetime", ref _startDateTime))
                {
                    MissingParameters = true;
                }

                GetParameter("engineTempTestResult", ref _engineTempTestResult);

                // The engine temperature result is optional. When the read leaves it null or
                // empty, it becomes the name of EmissionsTestResult.TestResult.NONE; otherwise it
                // must pass IsValidTestResult.
                if (String.IsNullOrEmpty(_engineTempTestResult))
                {
                    _engineTempTestResult = EmissionsTestResult.TestResult.NONE.ToString();
                }
                else
                {
                    if (!EmissionsTestResult.IsValidTestResult(_engineTempTestResult))
                    {
                        ParameterError = true;
                        return;
                    }
                }
                
                // The return values of these seven reads are ignored, so these parameters are
                // optional and a missing one does not set MissingParameters.
                GetParameter("engineTempMinLimit", ref _engineTempMinLimit);
                GetParameter("engineTempValue", ref _engineTempValue);
                GetParameter("make", ref _vehicleMake);
                GetParameter("model", ref _vehicleModel);
                GetParameter("vrm", ref _vrm);
                GetParameter("odoreading", ref _odo);
                GetParameter("enginesize", ref _engineSize);

                // limitsUsed and overallTestResult are both required, and each is validated only
                // when present. A missing overallTestResult returns before its validity check.
                if (!GetParameter("limitsUsed", ref _limitsUsed))
                {
                    MissingParameters = true;
                }
                else
                {
                    if (!EmissionsTestResult.IsValidLimitsUsed(_limitsUsed))
                    {
                        ParameterError = true;
                        return;
                    }
                }

                if (!GetParameter("overallTestResult", ref _overallTestResult))
                {
                    MissingParameters = true;
                    return;
                }

                if (!EmissionsTestResult.IsValidOverallResult(_overallTestResult))
                {
                    ParameterError = true;
                }
            }
        }

        #endregion
    }
}
