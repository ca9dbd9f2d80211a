/*
 * Contract for the compression part of an emissions result, with all values held as text. It has
 * six FAS slots, each with a value and an RPM, plus summary values such as mean, zero drift,
 * corrected value and opacity limit. The smoke commands fill the slots through AddFasCycleData and
 * the summary through the setters.
 */
using Newtonsoft.Json;

namespace TorveDor.Data
{
    public interface ICompressionTestResult
    {
        void AddFasCycleData(int fasNum, string fasVal, string fasRrpm);

        string GetTestType();

        string GetTestResult();

        string GetFas1Value();

        string GetFas2Value();

        string GetFas3Value();

        string GetFas4Value();

        string GetFas5Value();

        string GetFas6Value();

        string GetFas1RPM();

        string GetFas2RPM();

        string GetFas3RPM();

        string GetFas4RPM();

        string GetFas5RPM();

        string GetFas6RPM();

        string GetMeanValue();

        string GetZeroDRift();

        string GetCorrectedValue();

        string GetOpacityMaxlimit();

        void ResetTestData();

        void SetTestType(string tType);

        void SetOpacityMaxLimit(string opacityMaxLimit);

        void SetZeroDrift(string _zeroDrift);

        void SetCorrectedValue(string correctedValue);
        void SetMeanValue(string meanValue);
        void SetTestResult(string result);
    }

}
