/*
 * Holds one compression test record as strings and enums, serialized by Newtonsoft JSON in the
 * fixed order 1 to 18 set by the JsonProperty attributes. Callers fill it through the setters and
 * AddFasCycleData, which stores each of up to six FAS cycles as a value and RPM string pair.
 * Getters return the stored strings or the enum names. The enum setters accept only exact enum
 * names, so any other input leaves the field unchanged. ResetTestData, which the constructor runs,
 * empties every string and clears the result but keeps the test type.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using System.ComponentModel;
using Newtonsoft.Json.Converters;

namespace TorveDor.Data
{
    public class CompressionTestResult : ICompressionTestResult
    {
        /// <summary>
        /// StringEnumConverter serializes this enum by name rather than by number, so the JSON
        /// carries values such as "TURBO".
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TestType
        {
            NONE,
            FAST_PASS,
            TURBO,
            NON_TURBO
        };

        /// <summary>
        /// These are the bounds of the FAS cycle numbers that AddFasCycleData stores; numbers
        /// outside 1 to 6 fall to its default case and change nothing.
        /// </summary>
        public const int MinFasNumber = 1;
        public const int MaxFasNumber = 6;

        [JsonProperty(Order = 1)]
        [DefaultValue(TestType.NONE)]
        private TestType testType;
        [JsonProperty(Order = 2)]
        [DefaultValue("")]
        private String opacityMaxLimit;
        [JsonProperty(Order = 3)]
        [DefaultValue("")]
        private String fas1Value;
        [JsonProperty(Order = 4)]
        [DefaultValue("")]
        private String fas1RPM;
        [JsonProperty(Order = 5)]
        [DefaultValue("")]
        private String fas2Value;
        [JsonProperty(Order = 6)]
        [DefaultValue("")]
        private String fas2RPM;
        [JsonProperty(Order = 7)]
        [DefaultValue("")]
        private String fas3Value;
        [JsonProperty(Order = 8)]
        [DefaultValue("")]
        private String fas3RPM;
        [JsonProperty(Order = 9)]
        [DefaultValue("")]
        private String fas4Value;
        [JsonProperty(Order = 10)]
        [DefaultValue("")]
        private String fas4RPM;
        [JsonProperty(Order = 11)]
        [DefaultValue("")]
        private String fas5Value;
        [JsonProperty(Order = 12)]
        [DefaultValue("")]
        private String fas5RPM;
        [JsonProperty(Order = 13)]
        [DefaultValue("")]
        private String fas6Value;
        [JsonProperty(Order = 14)]
        [DefaultValue("")]
        private String fas6RPM;
        [JsonProperty(Order = 15)]
        private String meanValue;
        [JsonProperty(Order = 16)]
        private String zeroDrift;
        [JsonProperty(Order = 17)]
        private String correctedValue;
        /// <summary>
        /// The result enum carries TestResultConverter, so a NONE result is written to JSON as null
        /// rather than "NONE".
        /// </summary>
        [JsonProperty(Order = 18)]
        [DefaultValue(EmissionsTestResult.TestResult.NONE)]
        private EmissionsTestResult.TestResult testResult;

        /// <summary>
        /// The exact-name check runs first, so the case-insensitive parse never sees a differently
        /// cased string: "TURBO" sets TURBO, while "turbo" or null leaves the previous type in
        /// place.
        /// </summary>
        public void SetTestType(String type)
        {
            if(IsValidTestType(type))
            {
                testType = (TestType)Enum.Parse(typeof(TestType), type, true);
            }
        }

        /// <summary>
        /// Starting from ResetTestData makes every string field empty instead of null, and the test
        /// type stays at its default NONE.
        /// </summary>
        public CompressionTestResult()
        {
            ResetTestData();
        }

        /// <summary>
        /// Each number from 1 to 6 overwrites that cycle's pair, so repeating a number keeps only
        /// the last call. For example, (3, v, r) sets fas3Value and fas3RPM, while 0 or 7 changes
        /// nothing.
        /// </summary>
        public void AddFasCycleData(int fasNum, String fasVal, String fasRrpm)
        {
            switch (fasNum)
            {
                case 1:
                    fas1Value = fasVal;
                    fas1RPM = fasRrpm;
                    break;
                case 2:
                    fas2Value = fasVal;
                    fas2RPM = fasRrpm;
                    break;
                case 3:
                    fas3Value = fasVal;
                    fas3RPM = fasRrpm;
                    break;
                case 4:
                    fas4Value = fasVal;
                    fas4RPM = fasRrpm;
                    break;
                case 5:
                    fas5Value = fasVal;
                    fas5RPM = fasRrpm;
                    break;
                case 6:
                    fas6Value = fasVal;
                    fas6RPM = fasRrpm;
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Returns the enum name, for example "NON_TURBO", or "NONE" when the type was never set.
        /// </summary>
        public String GetTestType()
        {
            return testType.ToString();
        }

        public String GetTestResult()
        {
            return testResult.ToString();
        }

        public String GetFas1Value()
        {
            return fas1Value;
        }
        public String GetFas2Value()
        {
            return fas2Value;
        }
        public String GetFas3Value()
        {
            return fas3Value;
        }
        public String GetFas4Value()
        {
            return fas4Value;
        }
        public String GetFas5Value()
        {
            return fas5Value;
        }
        public String GetFas6Value()
        {
            return fas6Value;
        }

        public String GetFas1RPM()
        {
            return fas1RPM;
        }
        public String GetFas2RPM()
        {
            return fas2RPM;
        }
        public String GetFas3RPM()
        {
            return fas3RPM;
        }
        public String GetFas4RPM()
        {
            return fas4RPM;
        }
        public String GetFas5RPM()
        {
            return fas5RPM;
        }
        public String GetFas6RPM()
        {
            return fas6RPM;
        }

        public String GetMeanValue()
        {
            return meanValue;
        }

        public String GetZeroDRift()
        {
            return zeroDrift;
        }
        public String GetCorrectedValue()
        {
            return correctedValue;
        }
        

        public String GetOpacityMaxlimit()
        {
            return opacityMaxLimit;
        }

        /// <summary>
        /// Membership uses ordinal, case-sensitive string equality, so "FAST_PASS" is valid and
        /// "Fast_Pass" is not.
        /// </summary>
        public static bool IsValidTestType(String testTye)
        {
            return Enum.GetNames(typeof(TestType)).Contains(testTye);
        }

        public static bool IsValidTestResult(String testResult)
        {
            return Enum.GetNames(typeof(EmissionsTestResult.TestResult)).Contains(testResult);
        }

        /// <summary>
        /// testType is not touched here, so a reset record keeps its test type while all readings
        /// return to empty and the result returns to NONE.
        /// </summary>
        public void ResetTestData()
        {
            opacityMaxLimit = String.Empty; ;
            fas1Value = String.Empty;
            fas1RPM = String.Empty;
            fas2Value = String.Empty;
            fas2RPM = String.Empty;
            fas3Value = String.Empty;
            fas3RPM = String.Empty;
            fas4Value = String.Empty;
            fas4RPM = String.Empty;
            fas5Value = String.Empty;
            fas5RPM = String.Empty;
            fas6Value = String.Empty;
            fas6RPM = String.Empty;
            meanValue = String.Empty;
            zeroDrift = String.Empty;
            correctedValue = String.Empty;
            testResult = EmissionsTestResult.TestResult.NONE;
        }

        public void SetOpacityMaxLimit(string opacityLimit)
        {
            opacityMaxLimit = opacityLimit;
        }

        public void SetZeroDrift(string zDrift)
        {
            zeroDrift = zDrift;
        }

        public void SetCorrectedValue(string correctedVal)
        {
            correctedValue = correctedVal;
        }

        public void SetMeanValue(string meanVal)
        {
            meanValue = meanVal;
        }

        /// <summary>
        /// This uses the same gate as SetTestType: only PASS, FAIL or NONE, spelled exactly as the
        /// enum names, change the result.
        /// </summary>
        public void SetTestResult(string testRes)
        {
            if (IsValidTestResult(testRes))
            {
                testResult = (EmissionsTestResult.TestResult)Enum.Parse(typeof(EmissionsTestResult.TestResult), testRes, true);
            }
        }
    }
}
