/*
 * Contract for a spark-ignition emissions test record with three phases: fast idle, second fast
 * idle and natural idle. Each measured quantity has one or two limits, a measured value and a
 * result, all typed as strings, so any numeric comparison or formatting is left to callers or
 * implementers. Getters come first, then ResetTestData, then setters in the same phase order.
 */
namespace TorveDor.Data
{
    public interface ISparkTestResult
    {
        /// <summary>
        /// There is no matching setter in this contract, so the test type can only come from the
        /// implementing class.
        /// </summary>
        string GetTestType();

        /// <summary>
        /// RPM is bounded on both sides, with a min and a max limit string, while CO and HC each
        /// expose only a max limit.
        /// </summary>
        string GetFastIdleMinRPMLimit();

        string GetFastIdleMaxRPMLimit();

        string GetFastIdleRPMValue();

        string GetFastIdleRPMTestResult();

        string GetFastIdleMaxCOLimit();

        string GetFastIdleCOValue();

        string GetFastIdleCOTestResult();

        string GetFastIdleMaxHCLimit();

        string GetFastIdleHCValue();

        string GetFastIdleHCTestResult();

        /// <summary>
        /// Lambda, like RPM, has both a min and a max limit, so it describes a band rather than a
        /// ceiling.
        /// </summary>
        string GetFastIdleMinLambdaLimit();

        string GetFastIdleMaxLambdaLimit();

        string GetFastIdleLambdaValue();

        string GetFastIdleLambdaTestResult();

        /// <summary>
        /// The second fast idle phase mirrors the fast idle members one for one: RPM, CO, HC and
        /// lambda, each with its limits, value and result.
        /// </summary>
        string GetSecondFastIdleMinRPMLimit();

        string GetSecondFastIdleMaxRPMLimit();

        string GetSecondFastIdleRPMValue();

        string GetSecondFastIdleRPMTestResult();

        string GetSecondFastIdleMaxCOLimit();

        string GetSecondFastIdleCOValue();

        string GetSecondFastIdleCOTestResult();

        string GetSecondFastIdleMaxHCLimit();

        string GetSecondFastIdleHCValue();

        string GetSecondFastIdleHCTestResult();

        string GetSecondFastIdleMinLambdaLimit();

        string GetSecondFastIdleMaxLambdaLimit();

        string GetSecondFastIdleLambdaValue();

        string GetSecondFastIdleLambdaTestResult();

        /// <summary>
        /// Natural idle covers RPM, CO and HC only and has no lambda members.
        /// </summary>
        string GetNaturalIdleMinRPMLimit();

        string GetNaturalIdleMaxRPMLimit();

        string GetNaturalIdleRPMValue();

        string GetNaturalIdleRPMTestResult();

        string GetNaturalIdleMaxCOLimit();

        string GetNaturalIdleCOValue();

        string GetNaturalIdleCOTestResult();

        string GetNaturalIdleMaxHCLimit();

        string GetNaturalIdleHCValue();

        string GetNaturalIdleHCTestResult();

        /// <summary>
        /// The contract does not say which fields a reset clears, and it offers no per-phase clear.
        /// </summary>
        void ResetTestData();

        /// <summary>
        /// Setters accept plain strings, and nothing in the contract requires their content to be
        /// numeric.
        /// </summary>
        void SetFastIdleMinRPMLimit(string fastIdleMinRPMLimit);

        void SetFastIdleMaxRPMLimit(string fastIdleMaxRPMLimit);

        void SetFastIdleRPMValue(string fastIdleRPMValue);

        void SetFastIdleRPMTestResult(string fastIdleRPMTestResult);

        void SetFastIdleMaxCOLimit(string fastIdleMaxCOLimit);

        void SetFastIdleCOValue(string fastIdleCOValue);

        void SetFastIdleCOTestResult(string fastIdleCOTestResult);

        void SetFastIdleMaxHCLimit(string fastIdleMaxHCLimit);

        void SetFastIdleHCValue(string fastIdleHCValue);

        void SetFastIdleHCTestResult(string fastIdleHCTestResult);

        void SetFastIdleMinLambdaLimit(string fastIdleMinLambdaLimit);

        void SetFastIdleMaxLambdaLimit(string fastIdleMaxLambdaLimit);

        void SetFastIdleLambdaValue(string fastIdleLambdaValue);

        void SetFastIdleLambdaTestResult(string fastIdleLambdaTestResult);

        void SetSecondFastIdleMinRPMLimit(string secondFastIdleMinRPMLimit);

        void SetSecondFastIdleMaxRPMLimit(string secondFastIdleMaxRPMLimit);

        void SetSecondFastIdleRPMValue(string secondFastIdleRPMValue);

        void SetSecondFastIdleRPMTestResult(string secondFastIdleRPMTestResult);

        void SetSecondFastIdleMaxCOLimit(string secondFastIdleMaxCOLimit);

        void SetSecondFastIdleCOValue(string secondFastIdleCOValue);

        void SetSecondFastIdleCOTestResult(string secondFastIdleCOTestResult);

        void SetSecondFastIdleMaxHCLimit(string secondFastIdleMaxHCLimit);

        void SetSecondFastIdleHCValue(string secondFastIdleHCValue);

        void SetSecondFastIdleHCTestResult(string secondFastIdleHCTestResult);

        void SetSecondFastIdleMinLambdaLimit(string secondFastIdleMinLambdaLimit);

        void SetSecondFastIdleMaxLambdaLimit(string secondFastIdleMaxLambdaLimit);

        void SetSecondFastIdleLambdaValue(string secondFastIdleLambdaValue);

        void SetSecondFastIdleLambdaTestResult(string secondFastIdleLambdaTestResult);

        void SetNaturalIdleMinRPMLimit(string naturalIdleMinRPMLimit);

        void SetNaturalIdleMaxRPMLimit(string naturalIdleMaxRPMLimit);

        void SetNaturalIdleRPMValue(string naturalIdleRPMValue);

        void SetNaturalIdleRPMTestResult(string naturalIdleRPMTestResult);

        void SetNaturalIdleMaxCOLimit(string naturalIdleMaxCOLimit);

        void SetNaturalIdleCOValue(string naturalIdleCOValue);

        void SetNaturalIdleCOTestResult(string naturalIdleCOTestResult);

        void SetNaturalIdleMaxHCLimit(string naturalIdleMaxHCLimit);

        void SetNaturalIdleHCValue(string naturalIdleHCValue);
    }
}
