/*
 * Handles HEADLAMPTESTRESULT. SetParameters reads the test number and nine pass/fail results: the
 * overall one, plus high, low, left and right for the nearside and the offside lamp. GetResponse
 * stores them on the headlamp test result of the matching work order. Each result is parsed by the
 * local GetParameter overload, which turns the text into a HeadlampPassFailResult and sets
 * MissingParameters or ParameterError on failure. Replies are single DATA lines: the work order
 * state with ACCEPTED, or NOTFOUND or EXCEPTION with FAILED.
 */
using System;
using TorveDor.Data;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class HeadlampTestResultCommand : IXLARENCommand
    {
        /// <summary>
        /// Starts null. The nine result fields hold the enum's default value until SetParameters
        /// parses them.
        /// </summary>
        private string _workOrderTestNumberString;
        private HeadlampPassFailResult _overallResult;
        private HeadlampPassFailResult _nearsideHighResult;
        private HeadlampPassFailResult _nearsideLowResult;
        private HeadlampPassFailResult _nearsideLeftResult;
        private HeadlampPassFailResult _nearsideRightResult;
        private HeadlampPassFailResult _offsideHighResult;
        private HeadlampPassFailResult _offsideLowResult;
        private HeadlampPassFailResult _offsideLeftResult;
        private HeadlampPassFailResult _offsideRightResult;

        #region Overrides of IXLARENCommand

        public override string CommandString
        {
            get { return "HEADLAMPTESTRESULT"; }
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

                HeadlampTestResult testResult = workOrder.GetHeadlampTestResult();
                testResult.OverallTestResult = _overallResult;
                // Both sides get new HeadlampResult objects that replace any earlier ones, so a
                // repeated submission overwrites all four values per side rather than merging.
                testResult.Nearside = new HeadlampResult{High = _nearsideHighResult, Low = _nearsideLowResult, Left = _nearsideLeftResult, Right = _nearsideRightResult};
                testResult.Offside = new HeadlampResult{High = _offsideHighResult, Low = _offsideLowResult, Left = _offsideLeftResult, Right = _offsideRightResult};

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

            // All nine results are required through the overload below, and all are read even
            // after one fails, so both MissingParameters and ParameterError can end up set.
            if (!MissingParameters)
            {
                GetParameter("overallTestResult", ref _overallResult);
                GetParameter("nsHighResult", ref _nearsideHighResult);
                GetParameter("nsLowResult", ref _nearsideLowResult);
                GetParameter("nsLeftResult", ref _nearsideLeftResult);
                GetParameter("nsRightResult", ref _nearsideRightResult);
                GetParameter("osHighResult", ref _offsideHighResult);
                GetParameter("osLowResult", ref _offsideLowResult);
                GetParameter("osLeftResult", ref _offsideLeftResult);
                GetParameter("osRightResult", ref _offsideRightResult);
            }
        }

        #endregion

        #region Protected member functions

        /// <summary>
        /// Reads the named parameter as text with the string overload, then parses it
        /// case-insensitively against the enum's member names. As with any Enum.TryParse, a numeric
        /// string also parses, even one matching no defined member. A missing value sets
        /// MissingParameters, and text that does not parse sets ParameterError; in either case the
        /// method returns false.
        /// </summary>
        protected bool GetParameter(string name, ref HeadlampPassFailResult value)
        {
            string stringValue = null;

            if (!GetParameter(name, ref stringValue))
            {
                MissingParameters = true;
                return false;
            }

            // On failure TryParse still assigns the out value, setting the field to the enum's
            // default.
            if (!Enum.TryParse(stringValue, true, out value))
            {
                ParameterError = true;
                return false;
            }

            return true;
        }

        #endregion
    }
}
