/*
 * Declares the JSON conversion contract for work orders and two enums. Json.NET writes these enums
 * by member name through StringEnumConverter, so FuelType.DIESEL appears as "DIESEL" rather than
 * 2.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TorveDor.Data
{
    #region Serializable Data

    public interface IJsonHelper
    {
        IWorkOrder DeserializeJsonToWorkOrder(string json);
        string SerializeWorkOrderToJson(IWorkOrder workOrder);
    }

    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum FuelType
    {
        NONE,
        PETROL,
        DIESEL
    }

    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum HeadlampPassFailResult
    {
        NONE,
        PASS,
        FAIL
    }
    #endregion
}
