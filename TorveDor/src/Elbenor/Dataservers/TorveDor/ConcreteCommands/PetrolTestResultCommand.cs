/*
 * Receives a petrol test result for one work order and stores it on that work order's emissions
 * result. SetParameters, an override of the base command, copies request parameters into the
 * string fields and raises MissingParameters or ParameterError. GetResponse relies on the fields
 * that SetParameters filled: it finds the work order by test number and builds a new
 * SparkTestResult from them. Readings come in three phases (fast idle, second fast idle and
 * natural idle), each with limits, a measured value and a result text. Every reply is one DATA
 * line giving the work order state or a failure reason, followed by ACCEPTED or FAILED.
 */
using TorveDor.Data;
using System;

namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    /// <summary>
    /// Each instance holds one request's parameters in its fields, so those fields are the state
    /// shared between SetParameters and GetResponse.
    /// </summary>
    public class PetrolTestResultCommand : IXLARENCommand
    {
        public override string CommandString
        {
            get
            {
                return "PETROLTESTRESULT";

            }
        }

        /// <summary>
        /// Returns one of four reply shapes. NOTFOUND means there is no manager or no work order
        /// for the test number. The state with FAILED means the work order has no emissions result
        /// yet. The state with ACCEPTED means the spark result was attached. EXCEPTION means some
        /// call inside the try threw.
        /// </summary>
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
                        // The emissions result must already exist on the work order; this command
                        // only adds the spark part to it and never creates the parent.
                        IEmissionsTestResult testResult = workOrder.GetEmissionTestResult();

                        if (testResult == null)
                        {
                            return "DATA: WORKORDERSTATUS: " + workOrder.GetState() + " RESULT: FAILED";
                        }

                        // A fresh object is built on every call from the parsed fields, so it
                        // carries exactly this request's values, including empty strings for
                        // readings that were not sent.
                        SparkTestResult sparkTestResult = new SparkTestResult();

                        sparkTestResult.SetTestType(_testType);

                        sparkTestResult.SetFastIdleMinRPMLimit(_fastIdleMinRPMLimit);
                        sparkTestResult.SetFastIdleMaxRPMLimit(_fastIdleMaxRPMLimit);
                        sparkTestResult.SetFastIdleRPMValue(_fastIdleRPMValue);
                        sparkTestResult.SetFastIdleRPMTestResult(_fastIdleRPMTestResult);

                        sparkTestResult.SetFastIdleMaxCOLimit(_fastIdleMaxCOLimit);
                        sparkTestResult.SetFastIdleCOValue(_fastIdleCOValue);
                        sparkTestResult.SetFastIdleCOTestResult(_fastIdleCOTestResult);

                        sparkTestResult.SetFastIdleMaxHCLimit(_fastIdleMaxHCLimit);
                        sparkTestResult.SetFastIdleHCValue(_fastIdleHCValue);
                        sparkTestResult.SetFastIdleHCTestResult(_fastIdleHCTestResult);

                        sparkTestResult.SetFastIdleMinLambdaLimit(_fastIdleMinLambdaLimit);
                        sparkTestResult.SetFastIdleMaxLambdaLimit(_fastIdleMaxLambdaLimit);
                        sparkTestResult.SetFastIdleLambdaValue(_fastIdleLambdaValue);
                        sparkTestResult.SetFastIdleLambdaTestResult(_fastIdleLambdaTestResult);

                        // Second fast idle fields are optional in SetParameters for every test
                        // type, so they may be empty here; a result text that was blank holds
                        // NONE.
                        sparkTestResult.SetSecondFastIdleMinRPMLimit(_secondFastIdleMinRPMLimit);
                        sparkTestResult.SetSecondFastIdleMaxRPMLimit(_secondFastIdleMaxRPMLimit);
                        sparkTestResult.SetSecondFastIdleRPMValue(_secondFastIdleRPMValue);
                        sparkTestResult.SetSecondFastIdleRPMTestResult(_secondFastIdleRPMTestResult);

                        sparkTestResult.SetSecondFastIdleMaxCOLimit(_secondFastIdleMaxCOLimit);
                        sparkTestResult.SetSecondFastIdleCOValue(_secondFastIdleCOValue);
                        sparkTestResult.SetSecondFastIdleCOTestResult(_secondFastIdleCOTestResult);

                        sparkTestResult.SetSecondFastIdleMaxHCLimit(_secondFastIdleMaxHCLimit);
                        sparkTestResult.SetSecondFastIdleHCValue(_secondFastIdleHCValue);
                        sparkTestResult.SetSecondFastIdleHCTestResult(_secondFastIdleHCTestResult);

                        sparkTestResult.SetSecondFastIdleMinLambdaLimit(_secondFastIdleMinLambdaLimit);
                        sparkTestResult.SetSecondFastIdleMaxLambdaLimit(_secondFastIdleMaxLambdaLimit);
                        sparkTestResult.SetSecondFastIdleLambdaValue(_secondFastIdleLambdaValue);
                        sparkTestResult.SetSecondFastIdleLambdaTestResult(_secondFastIdleLambdaTestResult);

                        sparkTestResult.SetNaturalIdleMinRPMLimit(_naturalIdleMinRPMLimit);
                        sparkTestResult.SetNaturalIdleMaxRPMLimit(_naturalIdleMaxRPMLimit);
                        sparkTestResult.SetNaturalIdleRPMValue(_naturalIdleRPMValue);
                        sparkTestResult.SetNaturalIdleRPMTestResult(_naturalIdleRPMTestResult);

                        sparkTestResult.SetNaturalIdleMaxCOLimit(_naturalIdleMaxCOLimit);
                        sparkTestResult.SetNaturalIdleCOValue(_naturalIdleCOValue);
                        sparkTestResult.SetNaturalIdleCOTestResult(_naturalIdleCOTestResult);

                        sparkTestResult.SetNaturalIdleMaxHCLimit(_naturalIdleMaxHCLimit);
                        sparkTestResult.SetNaturalIdleHCValue(_naturalIdleHCValue);
                        sparkTestResult.SetNaturalIdleHCTestResult(_naturalIdleHCTestResult);

                        // Attaching happens only after every setter has run, so if a setter
                        // throws, nothing is attached and the catch returns EXCEPTION.
                        testResult.SetSparkTestResult(sparkTestResult);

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
                    // Any failure in the lookup or while building the result becomes a FAILED
                    // reply instead of reaching the caller.
                    return "DATA: WORKORDERSTATUS: " + "EXCEPTION" + " RESULT: FAILED";
                }
            }
            // Reached only when no work order manager is set; the reply is the same as for an
            // unknown test number.
            return "DATA: WORKORDERSTATUS: NOTFOUND RESULT: FAILED";
        }

        /// <summary>
        /// The test type decides which groups are mandatory. For BET or CAT, the fast idle and
        /// natural idle values must all be present and their result texts valid. For any other
        /// valid type, those groups may be missing or malformed without raising a flag.
        /// </summary>
        protected override void SetParameters()
        {
            // The test number is the key GetResponse uses to find the work order.
            if (!GetParameter("testnumber", ref _workOrderTestNumberString))
            {
                MissingParameters = true;
            }
            if (!GetParameter("testType", ref _testType))
            {
                MissingParameters = true;
            }

            // An unknown test type makes checking the other fields pointless.
            if (!string.IsNullOrEmpty(_testType) && !SparkTestResult.IsValidTestType(_testType))
            {
                // Returning here skips every field below, so only ParameterError and any flag
                // already set describe the request.
                ParameterError = true;
                return;
            }

            // A blank or absent test type counts as missing. Returning keeps the empty string away
            // from Enum.Parse, which throws on it.
            if (string.IsNullOrEmpty(_testType))
            {
                MissingParameters = true;
                return;
            }

            // Parsing ignores case, so testType=bet and testType=BET both give TestType.BET; the
            // text has already passed IsValidTestType.
            SparkTestResult.TestType tType = (SparkTestResult.TestType)Enum.Parse(
                typeof(SparkTestResult.TestType),
                _testType,
                ignoreCase: true);

            // For BET and CAT an absent fast idle value is a missing parameter; for any other type
            // the field just keeps its initial empty string.
            if (!GetParameter("FIMinRPMLimit", ref _fastIdleMinRPMLimit))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!GetParameter("FIMaxRPMLimit", ref _fastIdleMaxRPMLimit)) 
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!GetParameter("FIRPMValue", ref _fastIdleRPMValue))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            // Result texts go through the helper, which turns a blank value into NONE, so only a
            // non-blank text that fails validation is rejected, and only for BET or CAT. Example:
            // with CAT, leaving FIRPMTestResult out gives NONE and no flag, while a text
            // IsValidTestResult rejects sets ParameterError.
            if (!ValidateAndSetTestResultParameter("FIRPMTestResult", ref _fastIdleRPMTestResult))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    ParameterError = true;
                }
            }
            
            if (!GetParameter("FIMaxCOLimit", ref _fastIdleMaxCOLimit))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!GetParameter("FICOValue", ref _fastIdleCOValue))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!ValidateAndSetTestResultParameter("FICOTestResult", ref _fastIdleCOTestResult))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    ParameterError = true;
                }
            }

            if (!GetParameter("FIMaxHCLimit", ref _fastIdleMaxHCLimit))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!GetParameter("FIHCValue", ref _fastIdleHCValue))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!ValidateAndSetTestResultParameter("FIHCTestResult", ref _fastIdleHCTestResult))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    ParameterError = true;
                }
            }
            
            if (!GetParameter("FIMinLambdaLimit", ref _fastIdleMinLambdaLimit))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }

            if (!GetParameter("FIMaxLambdaLimit", ref _fastIdleMaxLambdaLimit))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!GetParameter("FILambdaValue", ref _fastIdleLambdaValue))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!ValidateAndSetTestResultParameter("FILambdaTestResult", ref _fastIdleLambdaTestResult))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    ParameterError = true;
                }
            }

            // Second fast idle readings are optional for every test type, so the lookup results
            // are ignored and absent values stay empty.
            GetParameter("SFIMinRPMLimit", ref _secondFastIdleMinRPMLimit);
            GetParameter("SFIMaxRPMLimit", ref _secondFastIdleMaxRPMLimit);
            GetParameter("SFIRPMValue", ref _secondFastIdleRPMValue);
            // Unlike the fast idle and natural idle groups, an invalid non-blank second fast idle
            // result text raises ParameterError whatever the test type; a blank one becomes NONE.
            if (!ValidateAndSetTestResultParameter("SFIRPMTestResult", ref _secondFastIdleRPMTestResult))
            {
                ParameterError = true;
            }
            GetParameter("SFIMaxCOLimit", ref _secondFastIdleMaxCOLimit);
            GetParameter("SFICOValue", ref _secondFastIdleCOValue);
            if (!ValidateAndSetTestResultParameter("SFICOTestResult", ref _secondFastIdleCOTestResult))
            {
                ParameterError = true;
            }
            GetParameter("SFIMaxHCLimit", ref _secondFastIdleMaxHCLimit);
            GetParameter("SFIHCValue", ref _secondFastIdleHCValue);
            if (!ValidateAndSetTestResultParameter("SFIHCTestResult", ref _secondFastIdleHCTestResult))
            {
                ParameterError = true;
            }
            GetParameter("SFIMinLambdaLimit", ref _secondFastIdleMinLambdaLimit);
            GetParameter("SFIMaxLambdaLimit", ref _secondFastIdleMaxLambdaLimit);
            GetParameter("SFILambdaValue", ref _secondFastIdleLambdaValue);
            if (!ValidateAndSetTestResultParameter("SFILambdaTestResult", ref _secondFastIdleLambdaTestResult))
            {
                ParameterError = true;
            }

            // Natural idle follows the fast idle rules: mandatory for BET and CAT, optional
            // otherwise. It has RPM, CO and HC groups but no lambda group.
            if (!GetParameter("NIMinRPMLimit", ref _naturalIdleMinRPMLimit))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!GetParameter("NIMaxRPMLimit", ref _naturalIdleMaxRPMLimit))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!GetParameter("NIRPMValue", ref _naturalIdleRPMValue))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!ValidateAndSetTestResultParameter("NIRPMTestResult", ref _naturalIdleRPMTestResult))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    ParameterError = true;
                }
            }
            
            if (!GetParameter("NIMaxCOLimit", ref _naturalIdleMaxCOLimit))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!GetParameter("NICOValue", ref _naturalIdleCOValue))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!ValidateAndSetTestResultParameter("NICOTestResult", ref _naturalIdleCOTestResult))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    ParameterError = true;
                }
            }
            
            if (!GetParameter("NIMaxHCLimit", ref _naturalIdleMaxHCLimit))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!GetParameter("NIHCValue", ref _naturalIdleHCValue))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    MissingParameters = true;
                }
            }
            
            if (!ValidateAndSetTestResultParameter("NIHCTestResult", ref _naturalIdleHCTestResult))
            {
                if (tType == SparkTestResult.TestType.BET ||
                    tType == SparkTestResult.TestType.CAT)
                {
                    ParameterError = true;
                }
            }
        }


        /// <summary>
        /// Reads a result text into paramToSet and reports whether it is acceptable. The lookup's
        /// own success flag is not used. A value that is null or empty afterwards is replaced by
        /// the name of TestResult.NONE and accepted, so an absent parameter never fails here. Any
        /// other text passes only if EmissionsTestResult.IsValidTestResult accepts it.
        /// </summary>
        private bool ValidateAndSetTestResultParameter(string commandParamName, ref string paramToSet)
        {
            GetParameter(commandParamName, ref paramToSet);
            if (string.IsNullOrEmpty(paramToSet))
            {
                // Stores the enum member's name, so the field then holds the text NONE rather than
                // staying empty.
                paramToSet = EmissionsTestResult.TestResult.NONE.ToString();
                return true;
            }
            
            return EmissionsTestResult.IsValidTestResult(paramToSet);
        }

        /// <summary>
        /// All request values are kept as text with no numeric parsing; GetResponse hands them to
        /// the SparkTestResult setters unchanged.
        /// </summary>
        private string _workOrderTestNumberString = string.Empty;
        private string _testType = string.Empty;
        /// <summary>
        /// Fast idle fields; BET and CAT need every one of them.
        /// </summary>
        private string _fastIdleMinRPMLimit = string.Empty;
        private string _fastIdleMaxRPMLimit = string.Empty;
        private string _fastIdleRPMValue = string.Empty;
        private string _fastIdleRPMTestResult = string.Empty;
        private string _fastIdleMaxCOLimit = string.Empty;
        private string _fastIdleCOValue = string.Empty;
        private string _fastIdleCOTestResult = string.Empty;
        private string _fastIdleMaxHCLimit = string.Empty;
        private string _fastIdleHCValue = string.Empty;
        private string _fastIdleHCTestResult = string.Empty;
        private string _fastIdleMinLambdaLimit = string.Empty;
        private string _fastIdleMaxLambdaLimit = string.Empty;
        private string _fastIdleLambdaValue = string.Empty;
        private string _fastIdleLambdaTestResult = string.Empty;
        /// <summary>
        /// Second fast idle fields, optional for every test type.
        /// </summary>
        private string _secondFastIdleMinRPMLimit = string.Empty;
        private string _secondFastIdleMaxRPMLimit = string.Empty;
        private string _secondFastIdleRPMValue = string.Empty;
        private string _secondFastIdleRPMTestResult = string.Empty;
        private string _secondFastIdleMaxCOLimit = string.Empty;
        private string _secondFastIdleCOValue = string.Empty;
        private string _secondFastIdleCOTestResult = string.Empty;
        private string _secondFastIdleMaxHCLimit = string.Empty;
        private string _secondFastIdleHCValue = string.Empty;
        private string _secondFastIdleHCTestResult = string.Empty;
        private string _secondFastIdleMinLambdaLimit = string.Empty;
        private string _secondFastIdleMaxLambdaLimit = string.Empty;
        private string _secondFastIdleLambdaValue = string.Empty;
        private string _secondFastIdleLambdaTestResult = string.Empty;
        /// <summary>
        /// Natural idle fields, with no lambda group.
        /// </summary>
        private string _naturalIdleMinRPMLimit = string.Empty;
        private string _naturalIdleMaxRPMLimit = string.Empty;
        private string _naturalIdleRPMValue = string.Empty;
        private string _naturalIdleRPMTestResult = string.Empty;
        private string _naturalIdleMaxCOLimit = string.Empty;
        private string _naturalIdleCOValue = string.Empty;
        private string _naturalIdleCOTestResult = string.Empty;
        private string _naturalIdleMaxHCLimit = string.Empty;
        private string _naturalIdleHCValue = string.Empty;
        private string _naturalIdleHCTestResult = string.Empty;

    }

}
