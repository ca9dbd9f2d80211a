/*
 * Converts work orders to and from JSON with Newtonsoft.Json and turns any exception into null or
 * an empty string, so callers must test the result rather than catch.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace TorveDor.Data
{
    public class JsonHelper : IJsonHelper
    {
        public IWorkOrder DeserializeJsonToWorkOrder(string json)
        {
            try
            {
                // Builds the concrete WorkOrder type behind the interface.
                return JsonConvert.DeserializeObject<WorkOrder>(json);
            }
            catch(Exception)
            {
                return null;
            }
        }

        public string SerializeWorkOrderToJson(IWorkOrder workOrder)
        {
            try
            {
                // Indented output with camel-case names; properties left at their default values
                // are omitted.
                return JsonConvert.SerializeObject(workOrder, Formatting.Indented, new JsonSerializerSettings
                {
                    DefaultValueHandling = DefaultValueHandling.Ignore,
                    ContractResolver = new CamelCasePropertyNamesContractResolver()
                });
            }
            catch(Exception)
            {
                return string.Empty;
            }
        }
    }
}
