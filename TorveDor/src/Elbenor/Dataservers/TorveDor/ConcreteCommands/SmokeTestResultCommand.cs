/*
 * Stores the summary of a smoke opacity test, such as the limit, the mean and corrected values and
 * the result text, on a work order's compression test result. SetParameters reads and checks the
 * request values into fields. GetResponse finds the work order by test number, creates and
 * attaches the compression result if needed, and copies the fields into it. Replies use the same
 * DATA WORKORDERSTATUS format as the other work order commands, with ACCEPTED or FAILED.
 */
using System;
using TorveDor.Data;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class SmokeTestResultCommand : IXLARENCommand
    {
        /// <summary>
        /// Request values kept as text; these fields are null until SetParameters fills them.
        /// </summary>
        private string _testType;
        private string _opacityMaxLimit;
        private string _meanValue;
        private string _zeroDrift;
        private string _correctedValue;
        private string _testResult;

        public override string CommandString
        {
            get
            {
                return "SMOKETESTRESULT";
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
                        IEmissionsTestResult testResult = workOrder.GetEmissionTestResult();

                        // The parent emissions result must already exist; this command does not
                        // create it.
                        if (testResult == null)
                        {
                            return "DATA: WORKORDERSTATUS: " + workOrder.GetState() + " RESULT: FAILED";
                        }

                        ICompressionTestResult compressionTestResult = testResult.GetCompressionTestResult();

                        // Created and attached when absent, the same way the FAS command does it.
                        if (compressionTestResult == null)
                        {
                            compressionTestResult = new CompressionTestResult();
                            testResult.SetCompressionTestResult(compressionTestResult);
                        }

                        compressionTestResult.SetTestType(_testType);
                        compressionTestResult.SetOpacityMaxLimit(_opacityMaxLimit);
                        compressionTestResult.SetZeroDrift(_zeroDrift);
                        compressionTestResult.SetCorrectedValue(_correctedValue);
                        compressionTestResult.SetMeanValue(_meanValue);
                        // FAS slot readings are not touched here; only the summary values are set.
                        compressionTestResult.SetTestResult(_testResult);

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
            return "DATA: WORKORDERSTATUS: NOTFOUND RESULT: FAILED";
        }

        /// <summary>
        /// opacityMaxLimit, meanValue, zeroDrift, correctedValue and testType are required, while
        /// testResult is optional. A blank testResult becomes the text NONE. A non-blank testResult
        /// that CompressionTestResult.IsValidTestResult rejects sets ParameterError and returns
        /// before testType is read. A testType that is sent but rejected by IsValidTestType also
        /// sets ParameterError.
        /// </summary>
        protected override void SetParameters()
        {
            if (!GetParameter("testnumber", ref _workOrderTestNumberString))
            {
                MissingParameters = true;
            }
            if(!MissingParameters || !ParameterError)
            {
                if (!GetParameter("opacityMaxLimit", ref _opacityMaxLimit))
                {
                    MissingParameters = true;
                }
                if (!GetParameter("meanValue", ref _meanValue))
                {
                    MissingParameters = true;
                }
                if (!GetParameter("zeroDrift", ref _zeroDrift))
                {
                    MissingParameters = true;
                }
                if (!GetParameter("correctedValue", ref _correctedValue))
                {
                    MissingParameters = true;
                }
                GetParameter("testResult", ref _testResult);
                if (string.IsNullOrEmpty(_testResult))
                {
                    // Uses the NONE member of EmissionsTestResult.TestResult, the same default the
                    // petrol command uses.
                    _testResult = EmissionsTestResult.TestResult.NONE.ToString();
                }
                else if (!CompressionTestResult.IsValidTestResult(_testResult))
                {
                    ParameterError = true;
                    return;
                }
                if (GetParameter("testType", ref _testType))
                {
                    if (!CompressionTestResult.IsValidTestType(_testType))
                    {
                        ParameterError = true;
                    }
                }
                else
                {
                    MissingParameters = true;
                }
            }
        }

        private string _workOrderTestNumberString = string.Empty;
    }
}
