/*
 * Holds the limits, readings and outcomes of three idle phases, plus a test type, and
 * Newtonsoft.Json reads and writes it through its private fields. Limits and readings are stored
 * as strings exactly as given, with no parsing or range check. Each outcome and the test type are
 * enums, and their setters change them only when given an exact member name. The parameterless
 * constructor leaves the string fields null. ResetTestData blanks them and sets every outcome to
 * NONE, but keeps the test type. IsValidTestType and IsValidTestResult apply the same name check
 * as the setters, so callers can test a string first.
 */
using TorveDor.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel;
using System.Linq;

namespace TorveDor.Data
{
    public class SparkTestResult : ISparkTestResult
    {
        /// <summary>
        /// This field changes only through SetTestType. It starts as NONE, and ResetTestData does
        /// not clear it, so a record reused for a new run keeps its earlier type.
        /// </summary>
        [JsonProperty]
        private TestType testType = TestType.NONE;

        //
        // First fast idle test data
        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleMinRPMLimit;
        /// <summary>
        /// DefaultValue("") assigns nothing; it only informs Newtonsoft's default-value handling. A
        /// newly built object therefore returns null from this field's getter, as from every string
        /// field here, until a setter or ResetTestData runs.
        /// </summary>
        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleMaxRPMLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleRPMValue;
        /// <summary>
        /// As with the string fields, the attribute does not initialise anything. Until a setter or
        /// ResetTestData runs, this holds the enum's zero value.
        /// </summary>
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult fastIdleRPMTestResult;

        /// <summary>
        /// CO and HC carry only an upper limit, while RPM and lambda carry both a minimum and a
        /// maximum.
        /// </summary>
        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleMaxCOLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleCOValue;
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult fastIdleCOTestResult;

        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleMaxHCLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleHCValue;
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult fastIdleHCTestResult;
        
        /// <summary>
        /// Lambda limits, value and outcome exist for both fast-idle phases but not for the
        /// natural-idle phase.
        /// </summary>
        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleMinLambdaLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleMaxLambdaLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string fastIdleLambdaValue;
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult fastIdleLambdaTestResult;

        //
        // Second fast idle test data
        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleMinRPMLimit;
        /// <summary>
        /// The second fast-idle fields mirror the first set one for one, and each has its own
        /// getter, setter and line in ResetTestData.
        /// </summary>
        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleMaxRPMLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleRPMValue;
        /// <summary>
        /// No setter takes this enum directly. It changes only when SetSecondFastIdleRPMTestResult
        /// receives a matching name string.
        /// </summary>
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult secondFastIdleRPMTestResult;

        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleMaxCOLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleCOValue;
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult secondFastIdleCOTestResult;

        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleMaxHCLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleHCValue;
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult secondFastIdleHCTestResult;

        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleMinLambdaLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleMaxLambdaLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string secondFastIdleLambdaValue;
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult secondFastIdleLambdaTestResult;

        //
        // Natural idle test data
        [JsonProperty]
        [DefaultValue("")]
        private string naturalIdleMinRPMLimit;
        /// <summary>
        /// Natural-idle data has only RPM, CO and HC groups, so ResetTestData and the natural-idle
        /// setters cover eleven fields for this phase rather than fifteen.
        /// </summary>
        [JsonProperty]
        [DefaultValue("")]
        private string naturalIdleMaxRPMLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string naturalIdleRPMValue;
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult naturalIdleRPMTestResult;

        [JsonProperty]
        [DefaultValue("")]
        private string naturalIdleMaxCOLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string naturalIdleCOValue;
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult naturalIdleCOTestResult;

        [JsonProperty]
        [DefaultValue("")]
        private string naturalIdleMaxHCLimit;
        [JsonProperty]
        [DefaultValue("")]
        private string naturalIdleHCValue;
        [JsonProperty]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult naturalIdleHCTestResult;

        /// <summary>
        /// StringEnumConverter on this enum makes testType serialize as its name, such as "CAT",
        /// rather than its number (2 for CAT, counting NONE as 0).
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TestType
        {
            NONE,
            BET,
            CAT,
            NON_CAT
        }
        #region Constructors

        // Needed for JSON Deseriser
        public SparkTestResult()
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the member name, so an object whose type was never set gives "NONE".
        /// </summary>
        public string GetTestType()
        {
            return testType.ToString();
        }

        #region First Fast Idle Getters

        /// <summary>
        /// String getters return the stored value unchanged, with no conversion from null to empty.
        /// On an object that was never reset or set, callers get null.
        /// </summary>
        public string GetFastIdleMinRPMLimit()
        {
            return fastIdleMinRPMLimit;
        }

        public string GetFastIdleMaxRPMLimit()
        {
            return fastIdleMaxRPMLimit;
        }

        public string GetFastIdleRPMValue()
        {
            return fastIdleRPMValue;
        }

        /// <summary>
        /// Outcome getters return the enum member's name through ToString, for example "NONE" after
        /// ResetTestData. The string getters, by contrast, can return null.
        /// </summary>
        public string GetFastIdleRPMTestResult()
        {
            return fastIdleRPMTestResult.ToString();
        }

        public string GetFastIdleMaxCOLimit()
        {
            return fastIdleMaxCOLimit;
        }

        public string GetFastIdleCOValue()
        {
            return fastIdleCOValue;
        }

        public string GetFastIdleCOTestResult()
        {
            return fastIdleCOTestResult.ToString();
        }

        public string GetFastIdleMaxHCLimit()
        {
            return fastIdleMaxHCLimit;
        }

        public string GetFastIdleHCValue()
        {
            return fastIdleHCValue;
        }

        public string GetFastIdleHCTestResult()
        {
            return fastIdleHCTestResult.ToString();
        }

        public string GetFastIdleMinLambdaLimit()
        {
            return fastIdleMinLambdaLimit;
        }

        public string GetFastIdleMaxLambdaLimit()
        {
            return fastIdleMaxLambdaLimit;
        }

        public string GetFastIdleLambdaValue()
        {
            return fastIdleLambdaValue;
        }

        /// <summary>
        /// This is the last first-phase getter; the lambda outcome is read the same way as the RPM,
        /// CO and HC outcomes.
        /// </summary>
        public string GetFastIdleLambdaTestResult()
        {
            return fastIdleLambdaTestResult.ToString();
        }

        #endregion

        #region Second Fast Idle Getters

        /// <summary>
        /// Second-phase getters behave like the first-phase ones: strings pass through as stored
        /// and outcomes come back as names.
        /// </summary>
        public string GetSecondFastIdleMinRPMLimit()
        {
            return secondFastIdleMinRPMLimit;
        }

        public string GetSecondFastIdleMaxRPMLimit()
        {
            return secondFastIdleMaxRPMLimit;
        }

        public string GetSecondFastIdleRPMValue()
        {
            return secondFastIdleRPMValue;
        }

        public string GetSecondFastIdleRPMTestResult()
        {
            return secondFastIdleRPMTestResult.ToString();
        }

        public string GetSecondFastIdleMaxCOLimit()
        {
            return secondFastIdleMaxCOLimit;
        }

        public string GetSecondFastIdleCOValue()
        {
            return secondFastIdleCOValue;
        }

        public string GetSecondFastIdleCOTestResult()
        {
            return secondFastIdleCOTestResult.ToString();
        }

        public string GetSecondFastIdleMaxHCLimit()
        {
            return secondFastIdleMaxHCLimit;
        }

        public string GetSecondFastIdleHCValue()
        {
            return secondFastIdleHCValue;
        }

        public string GetSecondFastIdleHCTestResult()
        {
            return secondFastIdleHCTestResult.ToString();
        }

        public string GetSecondFastIdleMinLambdaLimit()
        {
            return secondFastIdleMinLambdaLimit;
        }

        public string GetSecondFastIdleMaxLambdaLimit()
        {
            return secondFastIdleMaxLambdaLimit;
        }

        public string GetSecondFastIdleLambdaValue()
        {
            return secondFastIdleLambdaValue;
        }

        public string GetSecondFastIdleLambdaTestResult()
        {
            return secondFastIdleLambdaTestResult.ToString();
        }

        #endregion
        
        #region Natural Idle Getters

        /// <summary>
        /// Natural-idle getters expose only RPM, CO and HC. A caller expecting a natural-idle
        /// lambda reading has nothing to call here.
        /// </summary>
        public string GetNaturalIdleMinRPMLimit()
        {
            return naturalIdleMinRPMLimit;
        }

        public string GetNaturalIdleMaxRPMLimit()
        {
            return naturalIdleMaxRPMLimit;
        }

        public string GetNaturalIdleRPMValue()
        {
            return naturalIdleRPMValue;
        }

        public string GetNaturalIdleRPMTestResult()
        {
            return naturalIdleRPMTestResult.ToString();
        }

        public string GetNaturalIdleMaxCOLimit()
        {
            return naturalIdleMaxCOLimit;
        }

        public string GetNaturalIdleCOValue()
        {
            return naturalIdleCOValue;
        }

        public string GetNaturalIdleCOTestResult()
        {
            return naturalIdleCOTestResult.ToString();
        }

        public string GetNaturalIdleMaxHCLimit()
        {
            return naturalIdleMaxHCLimit;
        }

        public string GetNaturalIdleHCValue()
        {
            return naturalIdleHCValue;
        }

        public string GetNaturalIdleHCTestResult()
        {
            return naturalIdleHCTestResult.ToString();
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Uses the same exact, case-sensitive name match as SetTestType, so it tells a caller
        /// beforehand whether that setter will accept a value. "CAT" is valid; "cat", "Cat" and
        /// null are not, and null returns false rather than throwing.
        /// </summary>
        public static bool IsValidTestType(string testType)
        {
            return System.Enum.GetNames(typeof(TestType)).Contains(testType);
        }

        /// <summary>
        /// Matches against the EmissionsTestResult.TestResult names that every outcome field uses.
        /// A false result here means every outcome setter would ignore the same string.
        /// </summary>
        public static bool IsValidTestResult(string testResult)
        {
            return System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult);
        }

        #endregion
        #endregion


        #region Internal Methods

        /// <summary>
        /// Returns the record to a blank state: every limit and reading becomes an empty string,
        /// and each of the eleven outcomes becomes NONE. Afterwards the string getters return ""
        /// instead of null; testType is left as it was.
        /// </summary>
        public void ResetTestData()
        {
            fastIdleMinRPMLimit = string.Empty;
            fastIdleMaxRPMLimit = string.Empty;
            fastIdleRPMValue = string.Empty;
            fastIdleRPMTestResult = EmissionsTestResult.TestResult.NONE;

            fastIdleMaxCOLimit = string.Empty;
            fastIdleCOValue = string.Empty;
            fastIdleCOTestResult = EmissionsTestResult.TestResult.NONE;

            fastIdleMaxHCLimit = string.Empty;
            fastIdleHCValue = string.Empty;
            fastIdleHCTestResult = EmissionsTestResult.TestResult.NONE;
            
            fastIdleMinLambdaLimit = string.Empty;
            fastIdleMaxLambdaLimit = string.Empty;
            fastIdleLambdaValue = string.Empty;
            fastIdleLambdaTestResult = EmissionsTestResult.TestResult.NONE;

            secondFastIdleMinRPMLimit = string.Empty;
            secondFastIdleMaxRPMLimit = string.Empty;
            secondFastIdleRPMValue = string.Empty;
            secondFastIdleRPMTestResult = EmissionsTestResult.TestResult.NONE;

            secondFastIdleMaxCOLimit = string.Empty;
            secondFastIdleCOValue = string.Empty;
            secondFastIdleCOTestResult = EmissionsTestResult.TestResult.NONE;

            secondFastIdleMaxHCLimit = string.Empty;
            secondFastIdleHCValue = string.Empty;
            secondFastIdleHCTestResult = EmissionsTestResult.TestResult.NONE;

            secondFastIdleMinLambdaLimit = string.Empty;
            secondFastIdleMaxLambdaLimit = string.Empty;
            secondFastIdleLambdaValue = string.Empty;
            secondFastIdleLambdaTestResult = EmissionsTestResult.TestResult.NONE;

            // The natural-idle reset stops after HC because this phase has no lambda fields.
            naturalIdleMinRPMLimit = string.Empty;
            naturalIdleMaxRPMLimit = string.Empty;
            naturalIdleRPMValue = string.Empty;
            naturalIdleRPMTestResult = EmissionsTestResult.TestResult.NONE;

            naturalIdleMaxCOLimit = string.Empty;
            naturalIdleCOValue = string.Empty;
            naturalIdleCOTestResult = EmissionsTestResult.TestResult.NONE;

            naturalIdleMaxHCLimit = string.Empty;
            naturalIdleHCValue = string.Empty;
            naturalIdleHCTestResult = EmissionsTestResult.TestResult.NONE;
        }
        #region Setters

        #region First Fast Idle Setters

        /// <summary>
        /// Limit and reading setters store the string exactly as given: no trimming, no parsing and
        /// no check that the minimum is below the maximum. Null is accepted and stored.
        /// </summary>
        public void SetFastIdleMinRPMLimit(string fastIdleMinRPM)
        {
            fastIdleMinRPMLimit = fastIdleMinRPM;
        }

        public void SetFastIdleMaxRPMLimit(string fastIdleMaxRPM)
        {
            fastIdleMaxRPMLimit = fastIdleMaxRPM;
        }

        /// <summary>
        /// Readings stay text, so a reading of "850" is never compared with limits of "700" and
        /// "1000" here. The pass or fail outcome is set separately through the matching outcome
        /// setter.
        /// </summary>
        public void SetFastIdleRPMValue(string fastIdleRPM)
        {
            fastIdleRPMValue = fastIdleRPM;
        }

        public void SetFastIdleMaxCOLimit(string fastIdleMaxCO)
        {
            fastIdleMaxCOLimit = fastIdleMaxCO;
        }

        public void SetFastIdleCOValue(string fastIdleCO)
        {
            fastIdleCOValue = fastIdleCO;
        }

        public void SetFastIdleMaxHCLimit(string fastIdleMaxHC)
        {
            fastIdleMaxHCLimit = fastIdleMaxHC;
        }

        public void SetFastIdleHCValue(string fastIdleHC)
        {
            fastIdleHCValue = fastIdleHC;
        }

        public void SetFastIdleMinLambdaLimit(string fastIdleMinLambda)
        {
            fastIdleMinLambdaLimit = fastIdleMinLambda;
        }

        public void SetFastIdleMaxLambdaLimit(string fastIdleMaxLambda)
        {
            fastIdleMaxLambdaLimit = fastIdleMaxLambda;
        }

        public void SetFastIdleLambdaValue(string fastIdleLambda)
        {
            fastIdleLambdaValue = fastIdleLambda;
        }

        #endregion

        #region Second Fast Idle Setters

        /// <summary>
        /// Second-phase setters work like the first-phase ones and write only their own fields, so
        /// setting one phase never changes another.
        /// </summary>
        public void SetSecondFastIdleMinRPMLimit(string secondFastIdleMinRPM)
        {
            secondFastIdleMinRPMLimit = secondFastIdleMinRPM;
        }

        public void SetSecondFastIdleMaxRPMLimit(string secondFastIdleMaxRPM)
        {
            secondFastIdleMaxRPMLimit = secondFastIdleMaxRPM;
        }

        public void SetSecondFastIdleRPMValue(string secondFastIdleRPM)
        {
            secondFastIdleRPMValue = secondFastIdleRPM;
        }

        public void SetSecondFastIdleMaxCOLimit(string secondFastIdleMaxCO)
        {
            secondFastIdleMaxCOLimit = secondFastIdleMaxCO;
        }

        public void SetSecondFastIdleCOValue(string secondFastIdleCO)
        {
            secondFastIdleCOValue = secondFastIdleCO;
        }

        public void SetSecondFastIdleMaxHCLimit(string secondFastIdleMaxHC)
        {
            secondFastIdleMaxHCLimit = secondFastIdleMaxHC;
        }

        public void SetSecondFastIdleHCValue(string secondFastIdleHC)
        {
            secondFastIdleHCValue = secondFastIdleHC;
        }

        public void SetSecondFastIdleMinLambdaLimit(string secondFastIdleMinLambda)
        {
            secondFastIdleMinLambdaLimit = secondFastIdleMinLambda;
        }

        public void SetSecondFastIdleMaxLambdaLimit(string secondFastIdleMaxLambda)
        {
            secondFastIdleMaxLambdaLimit = secondFastIdleMaxLambda;
        }

        public void SetSecondFastIdleLambdaValue(string secondFastIdleLambda)
        {
            secondFastIdleLambdaValue = secondFastIdleLambda;
        }

        #endregion

        #region Natural Idle Setters

        /// <summary>
        /// Natural-idle setters cover RPM, CO and HC only, matching the fields this phase declares.
        /// </summary>
        public void SetNaturalIdleMinRPMLimit(string naturalIdleMinRPM)
        {
            naturalIdleMinRPMLimit = naturalIdleMinRPM;
        }

        public void SetNaturalIdleMaxRPMLimit(string naturalIdleMaxRPM)
        {
            naturalIdleMaxRPMLimit = naturalIdleMaxRPM;
        }

        public void SetNaturalIdleRPMValue(string naturalIdleRPM)
        {
            naturalIdleRPMValue = naturalIdleRPM;
        }

        public void SetNaturalIdleMaxCOLimit(string naturalIdleMaxCO)
        {
            naturalIdleMaxCOLimit = naturalIdleMaxCO;
        }

        public void SetNaturalIdleCOValue(string naturalIdleCO)
        {
            naturalIdleCOValue = naturalIdleCO;
        }

        public void SetNaturalIdleMaxHCLimit(string naturalIdleMaxHC)
        {
            naturalIdleMaxHCLimit = naturalIdleMaxHC;
        }

        public void SetNaturalIdleHCValue(string naturalIdleHC)
        {
            naturalIdleHCValue = naturalIdleHC;
        }

        #endregion

        /// <summary>
        /// The string is looked up among the TestType names before parsing. An unknown or
        /// wrong-case string such as "bet", or null, is ignored and the previous type stays; "BET"
        /// sets BET.
        /// </summary>
        public void SetTestType(string type)
        {
            if (System.Enum.GetNames(typeof(TestType)).Contains(type))
            {
                // Only exact names reach this call, so Parse cannot throw here and its ignore-case
                // flag does not change the outcome.
                testType = (TestType)System.Enum.Parse(typeof(TestType), type, true);
            }
        }


        #region First Fast Idle Test Result Setters

        /// <summary>
        /// Every outcome setter follows this pattern: an exact name check, then a parse. Passing
        /// "NONE" clears this outcome, while an unknown string leaves it unchanged and raises no
        /// error.
        /// </summary>
        public void SetFastIdleRPMTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                fastIdleRPMTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        public void SetFastIdleCOTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                fastIdleCOTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        public void SetFastIdleHCTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                fastIdleHCTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        /// <summary>
        /// The lambda outcome setter exists for the fast-idle phases only; the natural idle phase
        /// has none.
        /// </summary>
        public void SetFastIdleLambdaTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                fastIdleLambdaTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        #endregion

        #region Second Fast Idle Test Result Setters

        /// <summary>
        /// Second-phase outcome setters touch only their own fields. They drop unknown names
        /// without error, so a caller that needs feedback can call IsValidTestResult first.
        /// </summary>
        public void SetSecondFastIdleRPMTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                secondFastIdleRPMTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        public void SetSecondFastIdleCOTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                secondFastIdleCOTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        public void SetSecondFastIdleHCTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                secondFastIdleHCTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        public void SetSecondFastIdleLambdaTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                secondFastIdleLambdaTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        #endregion
        
        #region Natural Idle Test Result Setters

        /// <summary>
        /// Natural idle has three outcome setters, for RPM, CO and HC, matching its three
        /// measurement groups.
        /// </summary>
        public void SetNaturalIdleRPMTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                naturalIdleRPMTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        public void SetNaturalIdleCOTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                naturalIdleCOTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        public void SetNaturalIdleHCTestResult(string testResult)
        {
            if (System.Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult))
            {
                naturalIdleHCTestResult = (EmissionsTestResult.TestResult)System.Enum.Parse(typeof(EmissionsTestResult.TestResult), testResult, true);
            }
        }

        #endregion

        #endregion
        #endregion
    }
}
