/*
 * Writes TestResult values by name, as StringEnumConverter does, except that NONE is first
 * replaced by null, so the JSON shows null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace TorveDor.Data
{
    public class TestResultConverter : StringEnumConverter
    {
        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            if (value.Equals(EmissionsTestResult.TestResult.NONE)) {
                value = null;
            }
            base.WriteJson(writer, value, serializer);
        }
    }
}
