/*
 * Records one FAS reading, a value and an RPM text, under a numbered slot of a work order's
 * compression test result. SetParameters reads the test number, the two readings and the FAS id,
 * which must parse to a whole number from 1 to 6. GetResponse finds the work order, creates the
 * compression result if it is absent, and adds the reading through AddFasCycleData.
 */
using System;
using TorveDor.Data;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class SmokeFasTestCommand : IXLARENCommand
    {
        public override string CommandString
        {
            get
            {
                return "SMOKEFASTEST";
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

                        if (testResult == null)
                        {
                            return "DATA: WORKORDERSTATUS: " + workOrder.GetState() + " RESULT: FAILED";
                        }

                        ICompressionTestResult compressionTestResult = testResult.GetCompressionTestResult();

                        // The compression result is created and attached on first use, so no
                        // separate setup command is needed before the first FAS reading. The
                        // emissions result itself must already exist.
                        if (compressionTestResult == null)
                        {
                            compressionTestResult = new CompressionTestResult();
                            testResult.SetCompressionTestResult(compressionTestResult);
                        }

                        // The value and RPM are passed on as text; only the slot number has been
                        // parsed.
                        compressionTestResult.AddFasCycleData(_fasId, _fasValue, _fasRPM);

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

        protected override void SetParameters()
        {
            if (!GetParameter("testnumber", ref _workOrderTestNumberString))
            {
                MissingParameters = true;
            }

            // Without a test number there is nothing to attach a reading to, so the other
            // parameters are not read at all.
            if (MissingParameters)
            {
                return;
            }

            if (!GetParameter("fasvalue", ref _fasValue))
            {
                MissingParameters = true;
            }
            if (!GetParameter("fasrpm", ref _fasRPM))
            {
                MissingParameters = true;
            }
            
            string fasId = string.Empty;
            if (!GetParameter("fasid", ref fasId))
            {
                MissingParameters = true;
            }

            // FasIds are [1..6], if we fail to parse it or are out of range 
            if (!MissingParameters && !string.IsNullOrEmpty(fasId))
            {
                // Example: fasid=3 stores 3 in _fasId, while fasid=7 or fasid=x sets
                // ParameterError and leaves _fasId at -1.
                if (int.TryParse(fasId, out int val))
                {
                    if (val >= 1 && val <= 6)
                    {
                        _fasId = val;
                        return;
                    }
                    else
                    {
                        ParameterError = true;
                    }
                }
                else
                {
                    ParameterError = true;
                }
            }
        }

        private string _workOrderTestNumberString = string.Empty;
        /// <summary>
        /// A value of -1 means no valid FAS id has been parsed.
        /// </summary>
        private int _fasId = -1;
        private string _fasRPM = string.Empty;
        private string _fasValue = string.Empty;
    }
}
